/*
 * Adjusts the field of view in a running game process by following a pointer chain in its memory
 * and rewriting a float there. UpdateValues, Enable and Disable each first call UpdateOffsets,
 * which picks the static offset from the saved GameVersion setting, then GuessProcessID, which
 * finds the process. They then walk the chain: base address plus offsetAspectRatio0, then plus
 * offsetAspectRatio1, reaching a structure whose slot at offsetAspectRatio2a holds the FOV. Enable
 * rescales a stock FOV for the target aspect ratio, Disable restores 1.0, and UpdateValues only
 * reads the value for display.
 */
using Library.DetectDisplays;
using Library.Math;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using System;
using System.Windows.Forms;
using Settings = Plugin.Battlefield_2142.Properties.Settings;

namespace Plugin.Battlefield_2142
{
    [FixerPlugin("Battlefield 2142")]
    public class Battlefield_2142 : BasePlugin, IFixer
    {
        /// <summary>
        /// Process names tried in order by GuessProcessID; the first one found running wins.
        /// </summary>
        private string exeNameA;
        private string exeNameB;

        /// <summary>
        /// Static offset from the module base. It stays zero until UpdateOffsets runs, which is why
        /// every public method calls that first.
        /// </summary>
        private int offsetAspectRatio0;
        private int offsetAspectRatio1;
        /// <summary>
        /// offsetAspectRatio2a and 2b address neighbouring 4-byte slots in one structure. If the
        /// second pointer read gives 0x10000000, the FOV float is at 0x100000C4 and the slot zeroed
        /// alongside it is at 0x100000C8.
        /// </summary>
        private int offsetAspectRatio2a;
        private int offsetAspectRatio2b;

        /// <summary>
        /// Stock FOV values that Enable recognises besides fovDefault; only a slot holding one of
        /// these or 1.0 gets rescaled.
        /// </summary>
        private readonly float fovVehicle1 = 0.95f;
        private readonly float fovVehicle2 = 1.1f;
        private readonly float fovVehicle3 = 1.2f;
        private readonly float fovVehicle4 = 1.275f;

        private readonly float fovZero = 0.0f;
        private readonly float fovDefault = 1.0f;

        /// <inheritdoc />
        public Battlefield_2142()
        {
            Name = "Battlefield 2142";
            TimerNeeded = 1;
            // These three titles pair by position with the three entries UpdateValues puts in
            // Values.
            ValuesTitles = new[] { "Field-of-View", "Base Address", string.Empty };
            Icon = Properties.Resources.Icon;
            ConfigurationForm = new Configuration();

            // Game executables
            exeNameA = "bf2142";
            exeNameB = "bf2142pace";

            offsetAspectRatio1 = 0x006C;
            offsetAspectRatio2a = 0x00C4;
            offsetAspectRatio2b = 0x00c8;
        }

        /// <inheritdoc />
        public override void UpdateOffsets()
        {
            // Each known GameVersion has its own static offset; any value outside 0 to 4 falls
            // back to the same offset as 0.
            switch (Settings.Default.GameVersion)
            {
                case 4:
                    offsetAspectRatio0 = 0x006838F8;
                    break;
                case 3:
                    offsetAspectRatio0 = 0x0068BF28;
                    break;
                case 2:
                    offsetAspectRatio0 = 0x0068C0BC;
                    break;
                case 1:
                    offsetAspectRatio0 = 0x0068E238;
                    break;
                case 0:
                    offsetAspectRatio0 = 0x006904DC;
                    break;
                // Default
                default:
                    offsetAspectRatio0 = 0x006904DC;
                    break;
            }
        }

        /// <inheritdoc />
        public override void UpdateValues()
        {
            UpdateOffsets();

            var processID = GuessProcessID();
            if (processID > 0)
            {
                // Read access is enough here, since this method writes nothing.
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperationAndRead, false, processID);

                var baseAddress = ProcessFunctions.GetBaseAddress(processID);

                // Two pointer hops: each 4-byte read is taken as a 32-bit address and offset to
                // reach the next, ending at the FOV float.
                var memory0 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetAspectRatio0), 4);
                var memory1 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(memory0, 0) + offsetAspectRatio1), 4);
                var memory2 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + offsetAspectRatio2a), 4);
                var fov = BitConverter.ToSingle(memory2, 0);

                // A base address of zero shows as an empty string rather than 0x0.
                var baseAddressHex = baseAddress > 0 ? $"0x{baseAddress:X}" : string.Empty;
                // The format keeps up to nine decimals and drops trailing zeros, so 1.0 shows as 1
                // and 0.95 as 0.95.
                Values = new[] { $"{fov:0.#########}", baseAddressHex, string.Empty };

                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        /// <inheritdoc />
        public override void Enable()
        {
            UpdateOffsets();

            var processID = GuessProcessID();
            if (processID > 0)
            {
                Enabled = true;

                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processID);

                var baseAddress = ProcessFunctions.GetBaseAddress(processID);

                float fovRatio;
                if (Settings.Default.AutoDetection == CheckState.Checked)
                {
                    var display = new DetectDisplays();
                    // Casting before dividing keeps the fraction: 1920 / 1080 gives 1.7777778
                    // rather than the integer 1.
                    fovRatio = (float)display.HorizontalResolution / display.VerticalResolution;
                }
                else
                {
                    fovRatio = MathFunctions.GetAspectRatio(Settings.Default.AspectRatio, Settings.Default.AspectX, Settings.Default.AspectY);
                }

                var memory0 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetAspectRatio0), 4);
                var memory1 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(memory0, 0) + offsetAspectRatio1), 4);
                var memory2 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + offsetAspectRatio2a), 4);
                var fov = BitConverter.ToSingle(memory2, 0);

                // This is an exact float comparison against the stock values. A slot already
                // holding a computed value is left alone unless it happens to match one, so
                // calling Enable again does not scale it twice.
                if (fov.Equals(fovDefault) || fov.Equals(fovVehicle1) ||
                    fov.Equals(fovVehicle2) || fov.Equals(fovVehicle3) || fov.Equals(fovVehicle4))
                {
                    var nullBytes = BitConverter.GetBytes(fovZero);
                    // The neighbouring slot is set to 0.0 before the new FOV is written.
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + offsetAspectRatio2b), nullBytes, nullBytes.Length);

                    // 1.333333333 is 4/3. The result is written back over the FOV value just read.
                    var newFovRadians = MathFunctions.CalculateFOVRadians(1.333333333f, fovRatio, fov);
                    var fovBytes = BitConverter.GetBytes(newFovRadians);
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + offsetAspectRatio2a), fovBytes, fovBytes.Length);
                }

                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        /// <inheritdoc />
        public override void Disable()
        {
            UpdateOffsets();

            var processID = GuessProcessID();
            if (processID > 0)
            {
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processID);

                var baseAddress = ProcessFunctions.GetBaseAddress(processID);

                // Only the first two hops are needed, because the FOV is overwritten with 1.0
                // whatever it currently holds.
                var memory0 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetAspectRatio0), 4);
                var memory1 = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(memory0, 0) + offsetAspectRatio1), 4);

                var nullBytes = BitConverter.GetBytes(fovZero);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + offsetAspectRatio2b), nullBytes, nullBytes.Length);

                var fovBytes = BitConverter.GetBytes(fovDefault);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + offsetAspectRatio2a), fovBytes, fovBytes.Length);

                ProcessFunctions.CloseMemory(processHandle);

                // Reset runs only when the process was found and the values were restored.
                Reset();
            }
        }

        /// <summary>
        ///     Guesses the correct processID
        /// </summary>
        /// <returns>
        ///     processID as integer
        /// </returns>
        private int GuessProcessID()
        {
            // exeNameA is checked first, so if both executables run, the first one wins. ExeName
            // is set as a side effect, and it is cleared and 0 returned when neither is found.
            var processID = ProcessFunctions.GetProcessID(exeNameA);
            if (processID > 0)
            {
                ExeName = exeNameA;
                return processID;
            }

            processID = ProcessFunctions.GetProcessID(exeNameB);
            if (processID > 0)
            {
                ExeName = exeNameB;
                return processID;
            }

            ExeName = string.Empty;
            return 0;
        }
    }
}
