/*
 * Aspect-ratio dialog bound to this plugin's settings, offering the single version label "1.0".
 */
using Library.Forms;

namespace Plugin.Rainbow_Six_Vegas_2
{
    /// <summary>
    /// Configuration Window
    /// </summary>
    public class Configuration : AspectRatioConfiguration
    {
        public Configuration()
            : base(Properties.Settings.Default, "1.0")
        {
        }
    }
}
