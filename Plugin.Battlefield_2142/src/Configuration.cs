/*
 * Configuration window built on AspectRatioConfiguration, given this plugin's saved settings and
 * labels for five game versions.
 */
using Library.Forms;

namespace Plugin.Battlefield_2142
{
    /// <summary>
    /// Configuration Window
    /// </summary>
    public class Configuration : AspectRatioConfiguration
    {
        public Configuration()
            : base(Properties.Settings.Default, "Game Version 1", "Game Version 2", "Game Version 3", "Game Version 4", "Game Version 5")
        {
        }
    }
}
