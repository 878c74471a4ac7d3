/*
 * Aspect-ratio configuration form over Wolfenstein's saved settings, offering a single game
 * version label.
 */
using Library.Forms;

namespace Plugin.Wolfenstein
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
