/*
 * Finds the running Call of Duty 2 executable, reads or overwrites one 4-byte float at a fixed
 * offset from its module base address, and shows the value it read. Each public method first calls
 * UpdateOffsets, so the saved game version picks both the executable name and the offset before
 * any lookup. Enable writes either a ratio computed from the current display resolution or a
 * configured ratio. Disable writes the stored constant back and then calls Reset. Each of the
 * three opens a process handle and closes it after one read or write.
 */
using System.Windows.Forms;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using Library.DetectDisplays;
using Library.Math;

namespace Plugin.Call_of_Duty_2
{
    [FixerPlugin("Call of Duty 2")]
    public class Call_of_Duty_2 : BasePlugin, IFixer
    {
        /// <summary>
        /// Set by UpdateOffsets and added to the process base address to locate the float; it is
        /// zero until UpdateOffsets first runs.
        /// </summary>
        private int offsetAspectRatio;

        /// <summary>
        /// Written back by Disable. The value is 16/9 rounded to float precision.
        /// </summary>
        readonly float defaultAspectRatio = 1.7777778f;

        public Call_of_Duty_2()
        {
            Name = "Call of Duty 2";

            // The three titles pair by index with the three strings UpdateValues puts in Values;
            // the third is blank in both arrays.
            ValuesTitles = new string[]
            {
                "Aspect-Ratio",
                "Base Address",
                string.Empty
            };

            Icon = Properties.Resources.Icon;
            ConfigurationForm = new Configuration();
        }

        public override void UpdateOffsets()
        {
            // Versions 1 and 2 use the same executable with different offsets, while 0 and any
            // unlisted value share one executable and offset.
            switch (Properties.Settings.Default.GameVersion)
            {
                // Singleplayer
                case 2:
                {
                    ExeName = "cod2sp_s";
                    
                    offsetAspectRatio = 0xB54110;
                    
                    break;
                }
                case 1:
                {
                    ExeName = "cod2sp_s";
                    
                    offsetAspectRatio = 0xB56A90;
                    
                    break;
                }
                // Multiplayer
                case 0:
                {
                    ExeName = "cod2mp_s";
                    
                    offsetAspectRatio = 0x10E5714;
                    
                    break;
                }
                default:
                {
                    ExeName = "cod2mp_s";
                    
                    offsetAspectRatio = 0x10E5714;
                    
                    break;
                }
            }
        }

        public override void UpdateValues()
        {
            // Recomputed on every call so a changed version setting applies to the next read.
            UpdateOffsets();
            
            int processId = ProcessFunctions.GetProcessID(ExeName);

            // When the game is not running, Values keeps whatever it held before.
            if (processId > 0)
            {
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, processId);
                var baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // Reads four bytes, the size of the float, which BitConverter decodes in machine
                // byte order.
                var memory = ProcessFunctions.ReadMemory(processHandle, (System.IntPtr)(baseAddress + offsetAspectRatio), 4);
                float aspectRatio = System.BitConverter.ToSingle(memory, 0);

                // A zero base address shows as an empty string rather than "0x0".
                var baseAddressHex = baseAddress > 0 ? $"0x{baseAddress:X}" : string.Empty;

                // The format shows up to eight decimals with trailing zeros dropped, for example
                // 1.7777778.
                Values = new[]
                {
                    string.Format("{0:0.########}", aspectRatio),
                    baseAddressHex,
                    string.Empty
                };
                
                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        public override void Enable()
        {
            UpdateOffsets();
            
            int processId = ProcessFunctions.GetProcessID(ExeName);

            if (processId > 0)
            {
                // Set before the write happens, so it does not depend on whether the write
                // succeeds.
                Enabled = true;
                
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, processId);
                var baseAddress = ProcessFunctions.GetBaseAddress(processId);

                float aspectRatio;

                // For a 1366x768 display this gives 1366 / 768, which is about 1.77865.
                if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
                {	
                    var displays = new DetectDisplays();

                    // Odd resolutions (e.g. 1366x768) give ugly ratios such as 683:384,
                    // so the raw resolution is used to calculate the aspect ratio.

                    aspectRatio = (float)displays.HorizontalResolution / displays.VerticalResolution;
                }
                else
                {
                    // Combines the chosen preset with the custom X and Y settings through the math
                    // library.
                    aspectRatio = MathFunctions.GetAspectRatio(Properties.Settings.Default.AspectRatio,
                        Properties.Settings.Default.AspectX, Properties.Settings.Default.AspectY);
                }

                // Four bytes, matching the size that UpdateValues reads.
                var data = System.BitConverter.GetBytes(aspectRatio);

                ProcessFunctions.WriteMemory(processHandle, (System.IntPtr)(baseAddress + offsetAspectRatio), data, data.Length);

                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        public override void Disable()
        {
            UpdateOffsets();
            
            int processId = ProcessFunctions.GetProcessID(ExeName);

            if (processId > 0)
            {
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, processId);
                var baseAddress = ProcessFunctions.GetBaseAddress(processId);
                
                var data = System.BitConverter.GetBytes(defaultAspectRatio);

                ProcessFunctions.WriteMemory(processHandle, (System.IntPtr)(baseAddress + offsetAspectRatio), data, data.Length);

                ProcessFunctions.CloseMemory(processHandle);
                
                // Runs only when the process was found; if the game is not running, neither the
                // restore nor Reset happens.
                Reset();
            }
        }
    }
}
