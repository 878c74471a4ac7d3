namespace Plugin.Halo
{
    using System;
    using System.Windows.Forms;
    using Library.DetectDisplays;
    using Library.Math;
    using Library.Plugin.Attributes;
    using Library.Plugin.Interfaces;
    using Library.Process;

    /// <summary>
    /// A class representing a plugin for Halo.
    /// </summary>
    [FixerPlugin("Halo")]
    public class Halo : Library.Plugin.BasePlugin, IFixer
    {
        /// <summary>
        /// Offset of the code needed to poke.
        /// </summary>
        private int offsetPoke;

        /// <summary>
        /// Whether the code has not been poked yet.
        /// </summary>
        private bool initial = true;

        /// <summary>
        /// Bytes which are used to write the poke of the enable state.
        /// </summary>
        private byte[] pokeEnable;

        /// <summary>
        /// Bytes which are used to write the poke of the disable state.
        /// </summary>
        private byte[] pokeDisable;

        /// <summary>
        /// Offset of the original FOV address.
        /// </summary>
        private int offsetOldFov;

        /// <summary>
        /// Offset of the FOV address.
        /// </summary>
        private int offsetNewFov;

        /// <summary>
        /// Initializes a new instance of the <see cref="Halo"/> class.
        /// </summary>
        public Halo()
        {
            this.Name = "Halo";
            this.TimerNeeded = 1;
            // These three titles line up with the three entries written to Values in UpdateValues.
            this.ValuesTitles = new string[] { "Field-of-View", "Base Address", string.Empty };
            this.Icon = Properties.Resources.Icon;
            this.ConfigurationForm = new Configuration();
            this.ExeName = "halo";
        }

        /// <summary>
        /// Updates offset addresses.
        /// </summary>
        public override void UpdateOffsets()
        {
            // Every offset is relative to the base address of the game process's main module.
            switch (Properties.Settings.Default.GameVersion)
            {
                // Any version without its own case gets the same offsets as version 0.
                default:
                    this.offsetPoke = 0x48EA7;
                    this.pokeEnable = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90, 0x90 };
                    // pokeDisable must have the same length as pokeEnable and hold the bytes found
                    // at offsetPoke, so Disable restores exactly the 6 bytes that Enable replaced.
                    this.pokeDisable = new byte[] { 0x89, 0x93, 0xAC, 0x00, 0x00, 0x00 };
                    this.offsetNewFov = 0x2AC708;
                    this.offsetOldFov = 0x2AC728;
                    break;
                case 0:
                    this.offsetPoke = 0x48EA7;
                    this.pokeEnable = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90, 0x90 };
                    this.pokeDisable = new byte[] { 0x89, 0x93, 0xAC, 0x00, 0x00, 0x00 };
                    this.offsetNewFov = 0x2AC708;
                    this.offsetOldFov = 0x2AC728;
                    break;
            }
        }

        /// <summary>
        /// Updates values.
        /// </summary>
        public override void UpdateValues()
        {
            // Update offsets.
            this.UpdateOffsets();

            // Gets process ID.
            int processId = ProcessFunctions.GetProcessID(this.ExeName);

            // When the game isn't running, Values keeps its previous contents.
            if (processId > 0)
            {
                // Gets process handle.
                IntPtr processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, processId);

                // Gets base address.
                int baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // The 4 bytes read here are taken as a float by BitConverter in the host's byte
                // order.
                byte[] oldFovBytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + this.offsetOldFov), 4);

                // Gets current value as a float (4 bytes).
                float oldFov = BitConverter.ToSingle(oldFovBytes, 0);

                // Formats value as hex.
                string baseAddressHex = baseAddress > 0 ? string.Format("0x{0:X}", baseAddress) : string.Empty;

                // Writes values.
                this.Values = new string[] { string.Format("{0:0.#########}", oldFov), baseAddressHex, string.Empty };

                // Closes process handle.
                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        /// <summary>
        /// Enables game fix.
        /// </summary>
        public override void Enable()
        {
            // Updates offsets.
            this.UpdateOffsets();

            // Gets process ID.
            int processId = ProcessFunctions.GetProcessID(this.ExeName);

            // Enabled is set only when the process is found, so Enable does nothing while the game
            // is closed.
            if (processId > 0)
            {
                // Updates enabled state.
                this.Enabled = true;

                // Gets process handle.
                IntPtr processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, processId);

                // Gets base address.
                int baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // Pokes the code.
                if (this.initial)
                {
                    // The code at offsetPoke is overwritten only on the first Enable after
                    // construction or Reset, so later Enable calls only recompute the field of
                    // view. Disable calls Reset, which lets the next Enable patch the code again
                    // after it was restored.
                    this.initial = false;
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + this.offsetPoke), this.pokeEnable, this.pokeEnable.Length);
                }

                float aspectRatio;

                if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
                {
                    // If aspect ratio automatic detection is checked then gets the current resolution.
                    DetectDisplays display = new DetectDisplays();
                    // Casting before dividing avoids integer division. 1920 / 1080 gives 1.7777778
                    // here, but 1 with integers.
                    aspectRatio = (float)display.HorizontalResolution / display.VerticalResolution;
                }
                else
                {
                    // If not then gets aspect ratio's setting.
                    aspectRatio = MathFunctions.GetAspectRatio(Properties.Settings.Default.AspectRatio, Properties.Settings.Default.AspectX, Properties.Settings.Default.AspectY);
                }

                // Reads current field-of-view state.
                byte[] oldFovBytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + this.offsetOldFov), 4);

                // Calculates field of view.
                float oldFov = BitConverter.ToSingle(oldFovBytes, 0);
                // The original field of view is always read from offsetOldFov and the result goes
                // to offsetNewFov, so repeated Enable calls start from the same value and do not
                // compound. 4:3 is passed as the base aspect ratio.
                float newFov = MathFunctions.CalculateFOVRadians(4F / 3F, aspectRatio, oldFov);

                // Writes new field-of-view state.
                byte[] data = BitConverter.GetBytes(newFov);
                // This writes the 4-byte float to offsetNewFov and leaves offsetOldFov untouched.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + this.offsetNewFov), data, data.Length);

                // Closes process handle.
                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        /// <summary>
        /// Disables game fix.
        /// </summary>
        public override void Disable()
        {
            // Updates offsets.
            this.UpdateOffsets();

            // Gets process ID.
            int processId = ProcessFunctions.GetProcessID(this.ExeName);

            if (processId > 0)
            {
                // Gets process handle.
                IntPtr processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, processId);

                // Gets base address.
                int baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // Restores the code.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + this.offsetPoke), this.pokeDisable, this.pokeDisable.Length);

                // Closes process handle.
                ProcessFunctions.CloseMemory(processHandle);

                // Resets game fix values to default.
                this.Reset();
            }
        }

        /// <summary>
        /// Resets game fix values to default.
        /// </summary>
        public override void Reset()
        {
            // Setting initial back to true means the next Enable writes pokeEnable again.
            base.Reset();
            this.initial = true;
        }
    }
}
