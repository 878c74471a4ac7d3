/*
 * Changes the render and background resolution of a running Diablo III process by writing through
 * two pointer chains in its memory. UpdateOffsets uses the saved game version to pick three
 * offsets for each chain: one from the module base to a slot holding a block address, and one each
 * for the width and height fields inside that block. UpdateValues follows both chains to read the
 * current sizes for display, and Enable follows them again to write the chosen resolution. Both
 * depend on the offset fields, so UpdateOffsets must run for the current version before either
 * reads or writes, or every offset stays at zero.
 */
using System;
using System.Windows.Forms;
using Library.DetectDisplays;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using Plugin.Diablo_III.Properties;

namespace Plugin.Diablo_III
{
    [FixerPlugin("Diablo III")]
    public class Diablo_III : BasePlugin, IFixer
    {
        /// <summary>
        /// Render chain: offsetRenderSize is added to BaseAddress to reach the slot holding the
        /// render block's address, and the X and Y offsets point into that block. In every table
        /// entry Y is four bytes past X, so the height int sits right after the width int.
        /// </summary>
        private int offsetRenderSize;
        private int offsetRenderSizeX;
        private int offsetRenderSizeY;
        /// <summary>
        /// The background chain works the same way: a base offset to its pointer slot, then width
        /// and height offsets four bytes apart.
        /// </summary>
        private int offsetBackgroundRenderSize;
        private int offsetBackgroundRenderSizeX;
        private int offsetBackgroundRenderSizeY;

        public Diablo_III()
        {
            GameName = "Diablo III";
            // Five titles, the last two blank. The first three line up, in order, with what
            // UpdateValues puts into Value1 to Value3.
            ValuesTitles = new[] { "Base Address", "Screen Resolution", "Background Resolution", String.Empty, String.Empty };
            GameIcon = Properties.Resources.Icon;
            ConfigurationForm = new Configuration();
            ExeName = "Diablo III";
            WindowClass = "D3 Main Window Class";
            WindowTitle = "Diablo III";
        }

        /// <summary>
        /// Maps Settings.Default.GameVersion to a full set of six offsets, and the string must
        /// match a case label exactly, including the leading v. Several builds share numbers. Two
        /// builds share one case label, and the v1.0.3.10057 and v1.0.3.10485 entries hold
        /// identical values. The field offsets moved only once, from 1264/1268 to 1268/1272.
        /// </summary>
        public override void UpdateOffsets()
        {
            switch (Settings.Default.GameVersion)
            {
                case "v1.0.1.9558":
                    offsetRenderSize = 14819048;
                    offsetRenderSizeX = 1264;
                    offsetRenderSizeY = 1268;
                    offsetBackgroundRenderSize = 14614196;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.2.9749":
                    offsetRenderSize = 14872696;
                    offsetRenderSizeX = 1264;
                    offsetRenderSizeY = 1268;
                    offsetBackgroundRenderSize = 14667844;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.2.9858":
                    offsetRenderSize = 14874792;
                    offsetRenderSizeX = 1264;
                    offsetRenderSizeY = 1268;
                    offsetBackgroundRenderSize = 14669940;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.2.9950":
                    offsetRenderSize = 14878936;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 14674084;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.2.9991":
                    offsetRenderSize = 14903520;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 14698668;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.3.10057":
                    offsetRenderSize = 15035176;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 14830332;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.3.10235":
                    offsetRenderSize = 15039280;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 14834436;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.3.10485":
                    offsetRenderSize = 15035176;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 14830332;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.4.11327":
                    offsetRenderSize = 14657576;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 14452036;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.5.12480":
                case "v1.0.5.12811":
                    offsetRenderSize = 15404920;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 15396420;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.6.13644":
                    offsetRenderSize = 15417256;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 15408756;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.7.14633":
                    offsetRenderSize = 15531968;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 15523468;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.7.15295":
                    offsetRenderSize = 15544256;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 15535756;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                case "v1.0.8.16603":
                    offsetRenderSize = 15770440;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 15761900;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
                // Any version string not listed, including null or empty, falls back to the same
                // values as the last listed build. An unlisted build is therefore treated like
                // that build rather than rejected.
                default:
                    offsetRenderSize = 15770440;
                    offsetRenderSizeX = 1268;
                    offsetRenderSizeY = 1272;
                    offsetBackgroundRenderSize = 15761900;
                    offsetBackgroundRenderSizeX = 536;
                    offsetBackgroundRenderSizeY = 540;
                    break;
            }
        }

        /// <summary>
        /// Reads six ints. For each chain, one read at BaseAddress plus the base offset gives the
        /// block address, then two reads at that address plus the field offsets give width and
        /// height. The block address is read as a 32-bit int and widened to IntPtr before the field
        /// offset is added.
        /// </summary>
        public override void UpdateValues()
        {
            base.UpdateValues();

            int renderSizePointer = ProcessFunctions.ReadMemory<int>(ProcessHandle, (IntPtr)BaseAddress + offsetRenderSize);
            int renderWidth = ProcessFunctions.ReadMemory<int>(ProcessHandle, (IntPtr)renderSizePointer + offsetRenderSizeX);
            int renderHeight = ProcessFunctions.ReadMemory<int>(ProcessHandle, (IntPtr)renderSizePointer + offsetRenderSizeY);
            int backgroundSizePointer = ProcessFunctions.ReadMemory<int>(ProcessHandle, (IntPtr)BaseAddress + offsetBackgroundRenderSize);
            int backgroundWidth = ProcessFunctions.ReadMemory<int>(ProcessHandle, (IntPtr)backgroundSizePointer + offsetBackgroundRenderSizeX);
            int backgroundHeight = ProcessFunctions.ReadMemory<int>(ProcessHandle, (IntPtr)backgroundSizePointer + offsetBackgroundRenderSizeY);

            // Shows the base address in hex: 4194304 becomes 0x400000, and zero or a negative
            // value shows N/A.
            Value1 = BaseAddress > 0 ? $"0x{BaseAddress:X}" : "N/A";
            // A size is shown only when both dimensions are positive, so 1920 by 0 gives N/A while
            // 1920 by 1080 gives 1920x1080. The background size on the next line follows the same
            // rule.
            Value2 = renderWidth > 0 && renderHeight > 0 ? string.Format("{0}x{1}", renderWidth, renderHeight) : "N/A";
            Value3 = backgroundWidth > 0 && backgroundHeight > 0 ? string.Format("{0}x{1}", backgroundWidth, backgroundHeight) : "N/A";
        }

        /// <summary>
        /// Writes one resolution into both blocks, so the render and background sizes end up equal.
        /// </summary>
        public override void Enable()
        {
            base.Enable();

            int horizontalResolution;
            int verticalResolution;

            // Only Checked selects auto-detection. Unchecked and Indeterminate both use the saved
            // width and height.
            if (Settings.Default.AutoDetectResolution == CheckState.Checked)
            {
                horizontalResolution = DetectDisplays.HorizontalResolution;
                verticalResolution = DetectDisplays.VerticalResolution;
            }
            else
            {
                horizontalResolution = Settings.Default.HorizontalResolution;
                verticalResolution = Settings.Default.VerticalResolution;
            }

            // The block addresses are read again here instead of reused from UpdateValues, so the
            // writes go to the addresses that are current when Enable runs.
            int renderSizePointer = ProcessFunctions.ReadMemory<int>(ProcessHandle, (IntPtr)BaseAddress + offsetRenderSize);
            int backgroundSizePointer = ProcessFunctions.ReadMemory<int>(ProcessHandle, (IntPtr)BaseAddress + offsetBackgroundRenderSize);

            // Width goes to the X offset and height to the Y offset of each block. Nothing is read
            // back, so within this class the displayed sizes change only when UpdateValues next
            // runs.
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)renderSizePointer + offsetRenderSizeX, horizontalResolution);
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)renderSizePointer + offsetRenderSizeY, verticalResolution);
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)backgroundSizePointer + offsetBackgroundRenderSizeX, horizontalResolution);
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)backgroundSizePointer + offsetBackgroundRenderSizeY, verticalResolution);
        }
    }
}
