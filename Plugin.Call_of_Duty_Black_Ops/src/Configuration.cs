/*
 * Configuration window for this plugin built on DisplayConfiguration, passing its saved settings
 * and the game version labels.
 */
using Library.Forms;

namespace Plugin.Call_of_Duty_Black_Ops
{
    /// <summary>
    /// Configuration Window. Versions 0-14 are Multi-Player (BlackOpsMP), 15-25 Single-Player
    /// (BlackOps).
    /// </summary>
    public class Configuration : DisplayConfiguration
    {
        /// <summary>
        /// Twenty-six labels in order, fifteen multi-player then eleven single-player; how they are
        /// shown and stored is up to DisplayConfiguration.
        /// </summary>
        public Configuration()
            : base(Properties.Settings.Default,
                "Multi-Player 1", "Multi-Player 2", "Multi-Player 3", "Multi-Player 4", "Multi-Player 5", "Multi-Player 6", "Multi-Player 7", "Multi-Player 8", "Multi-Player 9", "Multi-Player 10", "Multi-Player 11", "Multi-Player 12", "Multi-Player 13", "Multi-Player 14", "Multi-Player 15", "Single-Player 1", "Single-Player 2", "Single-Player 3", "Single-Player 4", "Single-Player 5", "Single-Player 6", "Single-Player 7", "Single-Player 8", "Single-Player 9", "Single-Player 10", "Single-Player 11")
        {
        }
    }
}
