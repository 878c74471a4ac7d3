/*
 * Reads and writes one 4-byte float, the field-of-view, in a running "darkestofdays" process, at a
 * fixed offset from the process's base address. UpdateValues, Enable and Disable each first call
 * UpdateOffsets to pick the offset from the stored game version. They then open the process, read
 * or write, and close the handle. Enable writes the user's track bar value divided by ten. Disable
 * writes 45 back and calls Reset.
 */
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using System;
using System.Windows.Forms;
namespace Plugin.Darkest_of_Days
{
    [FixerPlugin("Darkest of Days")]
    public class Darkest_of_Days : BasePlugin, IFixer
    {
        /// <summary>
        /// Offset relative to the base address; it stays 0 until UpdateOffsets first runs.
        /// </summary>
        private int offsetFieldOfView;

        /// <summary>
        /// Written back on Disable; it equals the lowest track bar position, 450 / 10.
        /// </summary>
        private readonly float defaultFov = 45.0f;

        public Darkest_of_Days()
        {
            Name = "Darkest of Days";
            // The three titles line up with the three entries UpdateValues puts in Values; the
            // third is empty in both.
            ValuesTitles = new string[] { "Field-of-View", "Base Address", string.Empty };

            Icon = Properties.Resources.Icon;
            ConfigurationForm = new Configuration();
            ExeName = "darkestofdays";
        }

        public override void UpdateOffsets()
        {
            // Only the Demo version (index 0) exists, and any other stored index also falls to the
            // default branch with the same offset.
            switch (Properties.Settings.Default.GameVersion)
            {
                case 0:
                default:
                    {
                        offsetFieldOfView = 0x3DF1E8;
                        break;
                    }
            }
        }

        public override void UpdateValues()
        {
            UpdateOffsets();

            int processID = ProcessFunctions.GetProcessID(ExeName);
            // When no process is found nothing is read, and Values keeps its previous contents.
            if (processID > 0)
            {
                IntPtr processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processID);

                int baseAddress = ProcessFunctions.GetBaseAddress(processID);
                // The 4 bytes are decoded as a float in this machine's byte order, the same order
                // BitConverter.GetBytes uses when Enable writes.
                byte[] fieldOfViewBytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetFieldOfView), 4);
                float fieldOfView = BitConverter.ToSingle(fieldOfViewBytes, 0);

                // A base address of 0 or less is shown as empty text.
                string baseAddressHex = baseAddress > 0 ? string.Format("0x{0:X}", baseAddress) : string.Empty;
                // Prints up to eight decimals without trailing zeros: 45 shows as "45", 62.3 as
                // "62.3".
                Values = new string[] { string.Format("{0:0.########}", fieldOfView), baseAddressHex, string.Empty };

                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        public override void Enable()
        {
            UpdateOffsets();

            int processID = ProcessFunctions.GetProcessID(ExeName);
            if (processID > 0)
            {
                // Enabled is set only when the process exists; otherwise it keeps its old value.
                Enabled = true;
                IntPtr processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processID);
                int baseAddress = ProcessFunctions.GetBaseAddress(processID);

                // Example: a stored 900 becomes 90.0f.
                float fieldOfView = Properties.Settings.Default.TrackBarValue / 10.0f;
                byte[] fieldOfViewBytes = BitConverter.GetBytes(fieldOfView);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetFieldOfView), fieldOfViewBytes, 4);

                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        public override void Disable()
        {
            UpdateOffsets();

            int processID = ProcessFunctions.GetProcessID(ExeName);
            if (processID > 0)
            {
                IntPtr processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processID);
                int baseAddress = ProcessFunctions.GetBaseAddress(processID);

                byte[] fieldOfViewBytes = BitConverter.GetBytes(defaultFov);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetFieldOfView), fieldOfViewBytes, 4);

                ProcessFunctions.CloseMemory(processHandle);

                // Reset runs only when the process was found, after the handle is closed.
                Reset();
            }
        }

    }
}
