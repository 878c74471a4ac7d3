/*
 * Display configuration form over this plugin's saved settings, listing the versions v1.3.0 then
 * v1.2.0.
 */
using Library.Forms;

namespace Plugin.Warhammer_40000_Space_Marine
{
    /// <summary>
    /// Configuration Window
    /// </summary>
    public class Configuration : DisplayConfiguration
    {
        public Configuration()
            : base(Properties.Settings.Default, "v1.3.0", "v1.2.0")
        {
        }
    }
}
