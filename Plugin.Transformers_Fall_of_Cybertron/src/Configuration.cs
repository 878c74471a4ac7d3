using Library.Forms;

namespace Plugin.Transformers_Fall_of_Cybertron
{
    /// <summary>
    /// Configuration Window
    /// </summary>
    public class Configuration : DisplayConfiguration, IConfiguration
    {
        public Configuration()
            : base(Properties.Settings.Default, "1.0-1.02")
        {
        }

        /// <summary>
        /// The saved game version.
        /// </summary>
        public int GameVersion => Properties.Settings.Default.GameVersion;
    }
}
