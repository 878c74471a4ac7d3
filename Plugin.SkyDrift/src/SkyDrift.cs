/*
 * Reads and writes a single float in the SkyDrift process by following a pointer chain: the module
 * base plus offsetStep0 holds a pointer, that pointer plus offsetStep1 holds another, and that one
 * plus offsetStep2 is the float's address. UpdateOffsets fills the three offset fields, and
 * UpdateValues, Enable and Disable each call it first, since the fields start at zero.
 * UpdateValues reports the current float and the base address, Enable writes a ratio taken from
 * the display or the saved settings, and Disable writes defaultAspectRatio back. Each of these
 * acts only when a process named by ExeName is found, and closes the handle it opened.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Library.Forms;
using Library.Plugin.Attributes;
using Library.Plugin;
using Library.Math;
using Library.Process;

namespace Plugin.SkyDrift
{
    [FixerPlugin("SkyDrift")]
    public class SkyDrift : Library.Plugin.BasePlugin, Library.Plugin.Interfaces.IFixer
    {
        /// <summary>
        /// The value Disable writes back, sent as its four float bytes.
        /// </summary>
        readonly float defaultAspectRatio = 1.0f; // Default aspect ratio
        
        /// <summary>
        /// Offsets for the three links of the pointer chain; they stay zero until UpdateOffsets
        /// runs.
        /// </summary>
        int offsetStep0;
        int offsetStep1;
        int offsetStep2;

        public SkyDrift()
        {
            this.Name = "SkyDrift";

            // These three titles line up with the three slots UpdateValues puts in Values, so the
            // third slot is empty in both.
            this.ValuesTitles = new string[] { "Aspect-Ratio", "Base Address", string.Empty };

            this.Icon = Properties.Resources.Icon;

            this.ConfigurationForm = new Configuration();
            
            this.ExeName = "SkyDrift";
        }

        public override void UpdateOffsets()
        {
            // Only a default case exists, so every GameVersion value yields the same offsets.
            switch (Properties.Settings.Default.GameVersion)
            {
                default:
                    offsetStep0 = 0x0054547C;
                    offsetStep1 = 0x0040;
                    offsetStep2 = 0x00C8;
                    break;
            }
        }

        public override void UpdateValues()
        {
            UpdateOffsets();

            var processID = ProcessFunctions.GetProcessID(ExeName);
            if (processID > 0)
            {
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VM_READ | ProcessFunctions.ProcessAccess.VM_WRITE | ProcessFunctions.ProcessAccess.VM_OPERATION, false, processID);
                var baseAddress = ProcessFunctions.GetBaseAddress(processID);

                // Each link is read as four bytes and turned into a 32-bit int, so the chain
                // relies on 32-bit pointers; only the last four bytes are read as a float.
                var buffer0 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetStep0), 4);
                var buffer1 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(buffer0, 0) + offsetStep1), 4);
                var buffer2 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(buffer1, 0) + offsetStep2), 4);

                var aspectRatio = BitConverter.ToSingle(buffer2, 0);

                // A base address of 4194304 shows as "0x400000"; zero or less gives an empty
                // string.
                var baseAddressHex = (baseAddress > 0) ? string.Format("0x{0:X}", baseAddress) :
                                                    string.Empty;

                // The format shows up to eight decimals with no trailing zeros, so 1.5f shows as
                // "1.5".
                Values = new string[] { string.Format("{0:0.########}", aspectRatio), baseAddressHex, string.Empty };

                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        public override void Enable()
        {
            UpdateOffsets();
            
            var processID = ProcessFunctions.GetProcessID(ExeName);
            if (processID > 0)
            {
                // Enabled is set as soon as the process is found, before any memory is touched.
                Enabled = true;

                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VM_READ | ProcessFunctions.ProcessAccess.VM_WRITE | ProcessFunctions.ProcessAccess.VM_OPERATION, false, processID);
                var baseAddress = ProcessFunctions.GetBaseAddress(processID);

                float aspectRatio;
                // The cast makes this a float division: 1920 and 1080 give 1.7777778, where
                // integer division would give 1.
                if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
                {
                    // Auto Detect Screen Resolution
                    var detectDisplay = new Library.DetectDisplays.DetectDisplays();

                    // Aspect Ratio based on Screen Resolution
                    aspectRatio = (float)detectDisplay.HorizontalResolution / detectDisplay.VerticalResolution;
                }
                else
                {
                    aspectRatio = MathFunctions.GetAspectRatio(Properties.Settings.Default.AspectRatio, Properties.Settings.Default.AspectX, Properties.Settings.Default.AspectY);
                }

                var aspectRatioBytes = BitConverter.GetBytes(aspectRatio);

                // Only the first two links are read here; the address they lead to receives the
                // four new bytes.
                var buffer0 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetStep0), 4);
                var buffer1 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(buffer0, 0) + offsetStep1), 4);

                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(buffer1, 0) + offsetStep2), aspectRatioBytes, aspectRatioBytes.Length);

                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        public override void Disable()
        {
            UpdateOffsets();

            var processID = ProcessFunctions.GetProcessID(ExeName);
            if (processID > 0)
            {
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VM_READ | ProcessFunctions.ProcessAccess.VM_WRITE | ProcessFunctions.ProcessAccess.VM_OPERATION, false, processID);
                var baseAddress = ProcessFunctions.GetBaseAddress(processID);

                var aspectRatioBytes = BitConverter.GetBytes(defaultAspectRatio);

                var buffer0 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetStep0), 4);
                var buffer1 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(buffer0, 0) + offsetStep1), 4);

                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(buffer1, 0) + offsetStep2), aspectRatioBytes, aspectRatioBytes.Length);

                ProcessFunctions.CloseMemory(processHandle);

                // Reset runs only when a process was found; with no process, Disable changes
                // nothing.
                Reset();
            }
        }
    }
}
