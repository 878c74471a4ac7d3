/*
 * Aspect-ratio dialog bound to this plugin's settings, offering one game version label.
 */
using Library.Forms;

namespace Plugin.SEGA_Rally_Revo
{
    /// <summary>
    /// Configuration Window
    /// </summary>
    public class Configuration : AspectRatioConfiguration
    {
        public Configuration()
            : base(Properties.Settings.Default, "Game Version 1")
        {
        }
    }
}
