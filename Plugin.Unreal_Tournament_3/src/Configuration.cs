/*
 * Aspect-ratio configuration form over Unreal Tournament 3's saved settings, offering two game
 * version labels.
 */
using Library.Forms;

namespace Plugin.Unreal_Tournament_3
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
