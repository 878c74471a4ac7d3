namespace Plugin.Battlefield_2
{
    using Library.DetectDisplays;
    using Library.Math;
    using Library.Plugin;
    using Library.Plugin.Attributes;
    using Library.Plugin.Interfaces;
    using Library.Process;
    using Plugin.Battlefield_2.Properties;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The Battlefield 2 plugin class.
    /// </summary>
    [FixerPlugin("Battlefield 2")]
    public class Battlefield_2 : BasePlugin, IFixer
    {
        /// <summary>
        /// The base address value.
        /// </summary>
        private int offsetAspectRatio0;

        /// <summary>
        /// The first offset value.
        /// </summary>
        private int offsetAspectRatio1;

        /// <summary>
        /// The first vertical FOV value.
        /// </summary>
        private int offsetAspectRatio2a;

        /// <summary>
        /// The second vertical FOV value.
        /// </summary>
        private int offsetAspectRatio2b;

        /// <summary>
        /// FOV for vehicles with no zoom.
        /// </summary>
        private readonly float fovVehicle1 = 1.0f;

        /// <summary>
        /// FOV for vehicles with first zoom level.
        /// </summary>
        private readonly float fovVehicle2 = 1.2f;

        /// <summary>
        /// FOV for vehicles with second zoom level.
        /// </summary>
        private readonly float fovVehicle3 = 1.3f;

        /// <summary>
        /// FOV for vehicles with third zoom level.
        /// </summary>
        private readonly float fovVehicle4 = 1.4f;

        /// <summary>
        /// Value to reset the FOV memory value.
        /// </summary>
        private readonly float fovZero = 0.0f;

        /// <summary>
        /// FOV for just recently spawned.
        /// </summary>
        private readonly float fovDefault = 1.1f;

        /// <summary>
        /// The class constructor to hold initial instance values.
        /// </summary>
        public Battlefield_2()
        {
            this.Name = "Battlefield 2";
            this.TimerNeeded = 1;
            // This has three titles to match the three-entry Values array that UpdateValues sets.
            // The third entry is always blank.
            this.ValuesTitles = new string[] { "Field-of-View", "Base Address", string.Empty };
            this.Icon = Resources.Icon;
            this.ConfigurationForm = new Configuration();
            this.ExeName = "bf2";
            // These offsets follow the pointer chain. offsetAspectRatio2b (200) is the slot four
            // bytes after offsetAspectRatio2a (196).
            this.offsetAspectRatio1 = 96;
            this.offsetAspectRatio2a = 196;
            this.offsetAspectRatio2b = 200;
        }

        /// <summary>
        /// Updates the offset values based on the user setting.
        /// </summary>
        public override void UpdateOffsets()
        {
            // Update offsets based on previous user setting
            switch (Settings.Default.GameVersion)
            {
                // Game version 1 uses a different base offset. Version 0 and any unrecognised
                // setting fall back to the default offset.
                case 1:
                    this.offsetAspectRatio0 = 0x5D903C;
                    break;
                case 0:
                default:
                    this.offsetAspectRatio0 = 0x608F60;
                    break;
            }
        }

        /// <summary>
        /// Refreshes the information shown by the plugin.
        /// </summary>
        public override void UpdateValues()
        {
            // Update offsets
            this.UpdateOffsets();

            // Get the process id and check it exists
            int processId = ProcessFunctions.GetProcessID(this.ExeName);
            // When the game is not running, Values is left unchanged, so the GUI keeps the last
            // shown values.
            if (processId > 0)
            {
                // Open memory for the game
                 IntPtr pHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.PROCESS_READ | ProcessFunctions.ProcessAccess.PROCESS_WRITE, false, processId);

                // Get the base address
                int baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // Read base memory
                byte[] memory0 = ProcessFunctions.ReadMemory(pHandle, (IntPtr)(baseAddress + this.offsetAspectRatio0), 4);
                // This resolves a pointer chain: the 4 bytes at module base plus
                // offsetAspectRatio0 are a pointer, plus 96 gives the next pointer, plus 196 gives
                // the FOV float. Each link is read as a 32-bit int.
                byte[] memory1 = ProcessFunctions.ReadMemory(pHandle, (IntPtr)(BitConverter.ToInt32(memory0, 0) + this.offsetAspectRatio1), 4);
                byte[] memory2 = ProcessFunctions.ReadMemory(pHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + this.offsetAspectRatio2a), 4);

                // Convert to float
                float fov = BitConverter.ToSingle(memory2, 0);

                // Format addresses
                string addressBaseString = string.Empty;
                // A base address of zero or less is shown as an empty string instead of a hex
                // value.
                if (baseAddress > 0)
                {
                    addressBaseString = string.Format("0x{0:X}", baseAddress);
                }

                // Update values to external GUI
                this.Values = new string[] { string.Format("{0:0.#########}", fov), addressBaseString, string.Empty };

                // Close game memory
                ProcessFunctions.CloseMemory(pHandle);
            }
        }

        /// <summary>
        /// Enable/Apply the horizontal FOV fix.
        /// </summary>
        public override void Enable()
        {
            // Update offsets
            this.UpdateOffsets();

            // Get process id and check it exists
            int processId = ProcessFunctions.GetProcessID(this.ExeName);
            // Enabled is set as soon as the game is found, before the stock-value check, so it
            // stays true even when nothing is written.
            if (processId > 0)
            {
                // Plugin is enabled
                this.Enabled = true;

                // Open a WRITE handle to the game
                IntPtr pHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.PROCESS_READ | ProcessFunctions.ProcessAccess.PROCESS_WRITE, false, processId);

                // Get the base address
                int baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // Fetch the horizontal Aspect Ratio you want to set
                float aspectRatio;

                // Check if we should auto detect the aspect ratio
                if (Settings.Default.AutoDetection.Equals(CheckState.Checked))
                {
                    // Auto detect the current display
                    DetectDisplays displays = new DetectDisplays();

                    // Calculate the aspect ratio
                    aspectRatio = displays.HorizontalResolution / (float)displays.VerticalResolution;
                }
                else
                {
                    // Calculate aspect ratio using width and height
                    aspectRatio = MathFunctions.GetAspectRatio(Settings.Default.AspectRatio, Settings.Default.AspectX, Settings.Default.AspectY);
                }

                // Read base memory
                byte[] memory0 = ProcessFunctions.ReadMemory(pHandle, (IntPtr)(baseAddress + this.offsetAspectRatio0), 4);
                // The chain is resolved again on every call, because nothing from UpdateValues is
                // kept between calls.
                byte[] memory1 = ProcessFunctions.ReadMemory(pHandle, (IntPtr)(BitConverter.ToInt32(memory0, 0) + this.offsetAspectRatio1), 4);
                byte[] memory2 = ProcessFunctions.ReadMemory(pHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + this.offsetAspectRatio2a), 4);

                // Convert to float
                float fovValue = BitConverter.ToSingle(memory2, 0);

                // Only apply fix when the FOV still holds one of the game's default values
                if ((fovValue.Equals(this.fovDefault)) ||
                    (fovValue.Equals(this.fovVehicle1)) ||
                    (fovValue.Equals(this.fovVehicle2)) ||
                    (fovValue.Equals(this.fovVehicle3)) ||
                    (fovValue.Equals(this.fovVehicle4)))
                {
                    // Set the horizontal FOV to zero
                    byte[] newFOV = BitConverter.GetBytes(this.fovZero);
                    // The float four bytes past the FOV (offset 200, right after offset 196) is
                    // zeroed before the new FOV is written, in the same order Disable uses.
                    ProcessFunctions.WriteMemory(pHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + this.offsetAspectRatio2b), newFOV, newFOV.Length);

                    // Calculate new horizontal FOV from the reset FOV and new aspect ratio
                    float newFovRadians = MathFunctions.CalculateFOVRadians(4.0f / 3.0f, aspectRatio, fovValue);

                    // Apply the fix
                    byte[] fixedFOV = BitConverter.GetBytes(newFovRadians);
                    // The new value is computed from the stock value read above, scaled from a 4:3
                    // base to the chosen aspect ratio.
                    ProcessFunctions.WriteMemory(pHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + this.offsetAspectRatio2a), fixedFOV, fixedFOV.Length);
                }

                // Close the memory
                ProcessFunctions.CloseMemory(pHandle);
            }
        }

        /// <summary>
        /// Disable/Remove the horizontal FOV fix.
        /// </summary>
        public override void Disable()
        {
            // Update offsets
            this.UpdateOffsets();

            // Get process id to check it exists
            int processId = ProcessFunctions.GetProcessID(this.ExeName);
            // If the game is not running, nothing is written and Reset is not called, so the
            // enabled state stays as it was.
            if (processId > 0)
            {
                // Open a WRITE handle to the game
                IntPtr pHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.PROCESS_READ | ProcessFunctions.ProcessAccess.PROCESS_WRITE, false, processId);

                // Get the base address
                int baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // Read base memory
                byte[] memory0 = ProcessFunctions.ReadMemory(pHandle, (IntPtr)(baseAddress + this.offsetAspectRatio0), 4);
                byte[] memory1 = ProcessFunctions.ReadMemory(pHandle, (IntPtr)(BitConverter.ToInt32(memory0, 0) + this.offsetAspectRatio1), 4);

                // Set the horizontal FOV to zero
                byte[] newFOV = BitConverter.GetBytes(this.fovZero);
                ProcessFunctions.WriteMemory(pHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + this.offsetAspectRatio2b), newFOV, newFOV.Length);

                // Set the default FOV value
                byte[] defaultFOV = BitConverter.GetBytes(this.fovDefault);
                // This always writes the 1.1 spawn value, whichever of the five stock values was
                // in place before Enable scaled it.
                ProcessFunctions.WriteMemory(pHandle, (IntPtr)(BitConverter.ToInt32(memory1, 0) + this.offsetAspectRatio2a), defaultFOV, defaultFOV.Length);

                // Close the memory
                ProcessFunctions.CloseMemory(pHandle);

                // Reset memory variables and enabled status
                this.Reset();
            }
        }
    }
}
