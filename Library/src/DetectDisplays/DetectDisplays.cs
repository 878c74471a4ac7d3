using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Library.DetectDisplays
{
    /// <summary>
    /// The displays as they are when the instance is made: the whole desktop they span, how many
    /// stand side by side, and the one screen the HUD belongs on.
    /// </summary>
    public class DetectDisplays
    {
        public DetectDisplays()
        {
            Screen[] screens = Screen.AllScreens.OrderBy(screen => screen.Bounds.Left).ToArray();
            Rectangle desktop = screens.Select(screen => screen.Bounds).Aggregate(Rectangle.Union);

            HorizontalResolution = desktop.Width;
            VerticalResolution = desktop.Height;
            DisplayCount = screens.Select(screen => screen.Bounds.Left).Distinct().Count();
            HUDWidth = Screen.PrimaryScreen.Bounds.Width;
            HUDHeight = Screen.PrimaryScreen.Bounds.Height;
            // With three or more screens the HUD belongs on the middle one.
            HUDLeft = DisplayCount >= 3 ? screens[screens.Length / 2].Bounds.Left - desktop.Left : 0;
        }

        /// <summary>
        /// Width of the whole desktop, across every display.
        /// </summary>
        public int HorizontalResolution { get; }

        /// <summary>
        /// Height of the whole desktop.
        /// </summary>
        public int VerticalResolution { get; }

        /// <summary>
        /// How many displays stand side by side.
        /// </summary>
        public int DisplayCount { get; }

        public int HUDWidth { get; }

        public int HUDHeight { get; }

        public int HUDLeft { get; }

        public float AspectRatio => (float)HorizontalResolution / VerticalResolution;
    }
}
