/*
 * Configuration window built on AspectRatioConfiguration, given this plugin's saved settings and
 * two game version labels.
 */
using Library.Forms;

namespace Plugin.Battlefield_2
{
    /// <summary>
    /// Configuration Window
    /// </summary>
    public class Configuration : AspectRatioConfiguration
    {
        public Configuration()
            : base(Properties.Settings.Default, "Game Version 1", "Game Version 2")
        {
        }
    }
}
