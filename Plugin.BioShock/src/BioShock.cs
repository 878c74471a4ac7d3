using Library.DetectDisplays;
using Library.Math;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using Plugin.BioShock.Properties;
using System;
using System.Windows.Forms;
using static Library.Process.ProcessFunctions;

namespace Plugin.BioShock
{
    /// <summary>
    /// Field Of View plugin for "BioShock".
    /// </summary>
    [FixerPlugin("BioShock")]
    public class BioShock : BasePlugin, IFixer
    {
        /// <summary>
        /// Offset of the First Base Address (step 0).
        /// </summary>
        private int offsetStep0;

        /// <summary>
        /// Offset of the Second Base Address (step 1).
        /// </summary>
        private int offsetStep1;

        /// <summary>
        /// First Field Of View offset (step 2).
        /// </summary>
        private int offsetStep2a;

        /// <summary>
        /// Second Field of View offset (step 2).
        /// </summary>
        private int offsetStep2b;

        /// <summary>
        /// Default Field Of View value for this game.
        /// </summary>
        private readonly float defaultFov = 1.0f;

        /// <summary>
        /// Initializes a new BioShock instance.
        /// </summary>
        public BioShock()
        {
            // Names
            this.Name = "BioShock";
            // The three titles line up with the three entries that UpdateValues puts in Values;
            // the third is empty in both.
            this.ValuesTitles = new[] { "Field-of-View", "Base Address", string.Empty };
            this.Icon = Resources.Icon;

            // Config Form
            this.ConfigurationForm = new Configuration();

            // Process Name
            this.ExeName = "BioShock";

            // Fixed Offsets
            this.offsetStep2a = 0xAC;
            // These offsets are relative to the second pointer and are shared by every game
            // version.
            this.offsetStep2b = 0xB0;
        }

        /// <summary>
        /// Updates Offset values based on Game Version.
        /// </summary>
        public override void UpdateOffsets()
        {
            // The setting defaults to 0, and any version other than 1 falls back to the same
            // offsets as 0.
            switch (Settings.Default.GameVersion)
            {
                // Version 1 uses a different first address and second offset. Step 2 stays the
                // same.
                case 1:
                    offsetStep0 = 0x8339BC;
                    offsetStep1 = 0x21D0;
                    break;
                case 0:
                    offsetStep0 = 0x85B068;
                    offsetStep1 = 0x1C60;
                    break;
                default:
                    offsetStep0 = 0x85B068;
                    offsetStep1 = 0x1C60;
                    break;
            }
        }

        /// <summary>
        /// Updates Title texts and Values.
        /// </summary>
        public override void UpdateValues()
        {
            // Update Offsets
            UpdateOffsets();

            // Get Process ID
            var processId = GetProcessID(ExeName);

            // If the process is not found, Values keeps its previous contents.
            if (processId > 0)
            {
                // Open Memory
                var handle = OpenProcess(ProcessAccess.VMOperation | ProcessAccess.VMRead | ProcessAccess.VMWrite, false, processId);

                // Get Base Address
                var baseAddress = GetBaseAddress(processId);

                // Get Addresses
                var bufferStep0 = ReadMemory(handle, (IntPtr)(baseAddress + offsetStep0), sizeof(int));
                // The int at baseAddress + offsetStep0 is itself an address, and offsetStep1 is
                // added to it to reach a second pointer. Pointers are read as 4-byte ints, so each
                // chain step holds a 32-bit address.
                var bufferStep1 = ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(bufferStep0, 0) + offsetStep1), sizeof(int));

                // Get Fov
                var bufferFov = ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(bufferStep1, 0) + offsetStep2a), sizeof(float));
                // The four bytes are reinterpreted as a float and shown with up to eight decimals.
                var fov = BitConverter.ToSingle(bufferFov, 0);

                // Get Base Address
                var baseAddressText = baseAddress > 0 ? $"0x{baseAddress:X}" : string.Empty;

                // Update Values
                Values = new[] { $"{fov:0.########}", baseAddressText, string.Empty };

                // Close Memory
                CloseMemory(handle);
            }
        }

        /// <summary>
        /// Enables this plugin.
        /// </summary>
        public override void Enable()
        {
            // Update Offsets
            UpdateOffsets();

            // Get Process ID
            var processId = GetProcessID(ExeName);

            // Nothing is written while the game isn't running. TrackBarValue is in thousandths, so
            // its default of 1000 gives 1.0, the same as defaultFov.
            if (processId > 0)
            {
                // Enabled is set as soon as the process is found, as the other plugins do.
                Enabled = true;

                // Open Memory
                var handle = OpenProcess(ProcessAccess.VMOperation | ProcessAccess.VMRead | ProcessAccess.VMWrite, false, processId);

                // Get Base Address
                var baseAddress = GetBaseAddress(processId);

                // New Fov
                float newFov = 1.0f;

                // Manual Field Of View?
                if (Settings.Default.ManualFieldOfView.Equals(CheckState.Checked))
                {
                    // Get Fov
                    newFov = Settings.Default.TrackBarValue / 1000.0f;
                }
                else
                {
                    // Auto-Detection?
                    if (Settings.Default.AutoDetection.Equals(CheckState.Checked))
                    {
                        // Get Display
                        var displayInfo = new DetectDisplays();
                        // The horizontal resolution is cast to float so the ratio is not cut by
                        // integer division; the result is scaled against 4:3.
                        newFov = MathFunctions.CalculateAspectRatioInRelationTo(4.0f / 3.0f,
                            displayInfo.HorizontalResolution / (float)displayInfo.VerticalResolution);
                    }
                    else
                    {
                        // Format Aspect Ratio.
                        var aspectRatio = MathFunctions.GetAspectRatio(Settings.Default.AspectRatio,
                            Settings.Default.AspectX, Settings.Default.AspectY);

                        // Calculate Aspect Ratio.
                        newFov = MathFunctions.CalculateAspectRatioInRelationTo(4.0f / 3.0f, aspectRatio);
                    }
                }

                // Obtain Addresses
                var bufferStep0 = ReadMemory(handle, (IntPtr)(baseAddress + offsetStep0), sizeof(int));
                // This must resolve the same chain as UpdateValues, or the written value is not
                // the one shown.
                var bufferStep1 = ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(bufferStep0, 0) + offsetStep1), sizeof(int));

                // Write New Fov
                var bufferFov = BitConverter.GetBytes(newFov);

                // The same value goes to both offsets, but UpdateValues reads back only
                // offsetStep2a.
                WriteMemory(handle, (IntPtr)(BitConverter.ToInt32(bufferStep1, 0) + offsetStep2a), bufferFov, bufferFov.Length);
                WriteMemory(handle, (IntPtr)(BitConverter.ToInt32(bufferStep1, 0) + offsetStep2b), bufferFov, bufferFov.Length);

                // Close Memory
                CloseMemory(handle);
            }
        }

        /// <summary>
        /// Disables this plugin.
        /// </summary>
        public override void Disable()
        {
            // Update Offsets
            UpdateOffsets();

            // Get Process ID
            var processId = GetProcessID(ExeName);

            // Reset runs only after the default has been written, so it is skipped when the game
            // isn't running.
            if (processId > 0)
            {
                // Open Memory
                var handle = OpenProcess(ProcessAccess.VMOperation | ProcessAccess.VMRead | ProcessAccess.VMWrite, false, processId);

                // Get Base Address
                var baseAddress = GetBaseAddress(processId);

                // Obtain Addresses
                var bufferStep0 = ReadMemory(handle, (IntPtr)(baseAddress + offsetStep0), sizeof(int));
                var bufferStep1 = ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(bufferStep0, 0) + offsetStep1), sizeof(int));

                // Write Original Fov
                var bufferFov = BitConverter.GetBytes(defaultFov);

                // Both offsets get defaultFov, which undoes what Enable wrote.
                WriteMemory(handle, (IntPtr)(BitConverter.ToInt32(bufferStep1, 0) + offsetStep2a), bufferFov, bufferFov.Length);
                WriteMemory(handle, (IntPtr)(BitConverter.ToInt32(bufferStep1, 0) + offsetStep2b), bufferFov, bufferFov.Length);

                // Close Memory
                CloseMemory(handle);

                // Reset label
                Reset();
            }
        }
    }
}
