/*
 * Lets a plugin host read and override the field of view of a running GhostRecon process by
 * writing into its memory. Each public entry point first calls UpdateOffsets, which rebuilds the
 * offsets and byte templates from the GameVersion setting, then opens the process by executable
 * name. On its first run after a reset, Enable allocates two small blocks in the target, fills in
 * their address fields and patches two code sites to reach them. Later calls only rewrite the zoom
 * speed and FOV values. Disable writes the saved original bytes and the 90-degree default back,
 * then calls Reset so the next Enable allocates and patches again.
 */
using Library.Math;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using System;
using System.Windows.Forms;

using ProcessFunctions = Library.Process.ProcessFunctions;

namespace Plugin.Ghost_Recon
{
    /// <summary>
    /// The attribute text and Name hold the same display string.
    /// </summary>
    [FixerPlugin("Ghost Recon")]
    public class Ghost_Recon : BasePlugin, IFixer
    {
        #region Offsets

        /// <summary>
        /// Pointer chain for the live FOV float: the 4-byte value at baseAddress +
        /// offsetFieldOfView0, plus offsetFieldOfView1, gives the float's address.
        /// </summary>
        private int offsetFieldOfView0;
        private int offsetFieldOfView1;

        /// <summary>
        /// Four-step pointer chain for a second FOV float. Step 0 is read as an absolute address
        /// with no baseAddress added, and each later step adds its offset to the value read before.
        /// </summary>
        private int offsetFieldOfViewInitial0;
        private int offsetFieldOfViewInitial1;
        private int offsetFieldOfViewInitial2;
        private int offsetFieldOfViewInitial3;

        /// <summary>
        /// Module-relative site that Enable overwrites with pokeInEnable and Disable restores with
        /// pokeInDisable; both arrays are 6 bytes so the same span is covered.
        /// </summary>
        private int offsetPokeIn;
        private int offsetCodeCaveZoomIn;
        private byte[] pokeInEnable;
        private byte[] pokeInDisable;

        private int offsetPokeOut;
        private int offsetCodeCaveZoomOut;
        private byte[] pokeOutEnable;
        private byte[] pokeOutDisable;

        /// <summary>
        /// Templates copied into the allocated blocks. Enable fills their zero placeholders in
        /// place at bytes 6–9 and 19–22.
        /// </summary>
        private byte[] pokeZoomIn;
        private byte[] pokeZoomOut;

        #endregion

        /// <summary>
        /// Degrees. Enable scales it for the aspect ratio; Disable writes it back in radians.
        /// </summary>
        private readonly float defaultFov = 90f;
        private readonly float zoomSpeedNormal = 0.05f;
        /// <summary>
        /// Chosen by the ZoomSpeed setting: 0 selects zoomSpeedNormal, 1 selects this value, and
        /// any other setting leaves the speed at 0.
        /// </summary>
        private readonly float zoomSpeedInstant = 5.00f;

        /// <summary>
        /// True until Enable has allocated and patched once. Reset sets it back so the block is
        /// redone.
        /// </summary>
        private bool initial = true;

        public Ghost_Recon()
        {
            // General
            this.Name = "Ghost Recon";
            // Titles line up index for index with the Values array built in UpdateValues.
            this.ValuesTitles = new string[] { "Field-of-View", "Base Address", string.Empty };
            this.Icon = Properties.Resources.Icon;
            this.ConfigurationForm = new Configuration();
            this.ExeName = "GhostRecon";
        }

        public override void UpdateOffsets()
        {
            // Both branches assign identical values, so GameVersion 0 and any other setting behave
            // the same. The arrays are recreated on every call, which gives Enable clean templates
            // with zeroed placeholders to patch.
            switch (Properties.Settings.Default.GameVersion)
            {
                case 0:
                    this.offsetFieldOfView0 = 0x4D20FC;
                    this.offsetFieldOfView1 = 0x00E8;

                    this.offsetFieldOfViewInitial0 = 0x4DDE34;
                    this.offsetFieldOfViewInitial1 = 0x04B4;
                    this.offsetFieldOfViewInitial2 = 0x0004;
                    this.offsetFieldOfViewInitial3 = 0x0358;

                    this.offsetPokeIn = 0x41E937;
                    this.pokeInEnable = new byte[6] { 0xE9, 0x00, 0x00, 0x00, 0x00, 0x90 };
                    this.pokeInDisable = new byte[6] { 0xDE, 0xE1, 0xD8, 0x54, 0x24, 0x0C };

                    this.offsetPokeOut = 0x41E951;
                    this.pokeOutEnable = new byte[6] { 0xE9, 0x00, 0x00, 0x00, 0x00, 0x90 };
                    this.pokeOutDisable = new byte[6] { 0xDE, 0xC1, 0xD8, 0x54, 0x24, 0x0C };

                    this.pokeZoomIn = new byte[] { 0xD9, 0xC9, 0xDD, 0xD8, 0xD9, 0x05, 0x00, 0x00, 0x00, 0x00, 0xD9, 0xC9, 0xDE, 0xE1, 0xD8, 0x54, 0x24, 0x0C, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    this.pokeZoomOut = new byte[] { 0xD9, 0xC9, 0xDD, 0xD8, 0xD9, 0x05, 0x00, 0x00, 0x00, 0x00, 0xD9, 0xC9, 0xDE, 0xC1, 0xD8, 0x54, 0x24, 0x0C, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    break;
                default:
                    this.offsetFieldOfView0 = 0x4D20FC;
                    this.offsetFieldOfView1 = 0x00E8;

                    this.offsetFieldOfViewInitial0 = 0x4DDE34;
                    this.offsetFieldOfViewInitial1 = 0x04B4;
                    this.offsetFieldOfViewInitial2 = 0x0004;
                    this.offsetFieldOfViewInitial3 = 0x0358;

                    this.offsetPokeIn = 0x41E937;
                    this.pokeInEnable = new byte[6] { 0xE9, 0x00, 0x00, 0x00, 0x00, 0x90 };
                    this.pokeInDisable = new byte[6] { 0xDE, 0xE1, 0xD8, 0x54, 0x24, 0x0C };

                    this.offsetPokeOut = 0x41E951;
                    this.pokeOutEnable = new byte[6] { 0xE9, 0x00, 0x00, 0x00, 0x00, 0x90 };
                    this.pokeOutDisable = new byte[6] { 0xDE, 0xC1, 0xD8, 0x54, 0x24, 0x0C };

                    this.pokeZoomIn = new byte[] { 0xD9, 0xC9, 0xDD, 0xD8, 0xD9, 0x05, 0x00, 0x00, 0x00, 0x00, 0xD9, 0xC9, 0xDE, 0xE1, 0xD8, 0x54, 0x24, 0x0C, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    this.pokeZoomOut = new byte[] { 0xD9, 0xC9, 0xDD, 0xD8, 0xD9, 0x05, 0x00, 0x00, 0x00, 0x00, 0xD9, 0xC9, 0xDE, 0xC1, 0xD8, 0x54, 0x24, 0x0C, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    break;
            }
        }

        /// <summary>
        /// Refreshes the display strings. If no process with ExeName is found, Values stays
        /// unchanged.
        /// </summary>
        public override void UpdateValues()
        {
            // Update Offsets
            UpdateOffsets();

            var processId = ProcessFunctions.GetProcessID(ExeName);

            if (processId > 0)
            {
                var handle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.PROCESS_VM_OPERATION | ProcessFunctions.ProcessAccess.PROCESS_VM_READ | ProcessFunctions.ProcessAccess.PROCESS_VM_WRITE, false, processId);

                var baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // Dereferences the first chain level, then reads the 4-byte float it points to.
                var fieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(baseAddress + this.offsetFieldOfView0), 4);
                var fieldOfViewBytes = ProcessFunctions.ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(fieldOfViewPointer, 0) + this.offsetFieldOfView1), 4);
                var fovValue = BitConverter.ToSingle(fieldOfViewBytes, 0);

                // The game value is handled as radians; 1.5708 shows as about 90.
                fovValue = MathFunctions.RadiansToDegrees(fovValue);

                // Leaves the field empty when no base address was found, instead of showing 0x0.
                var baseAddressHex = baseAddress > 0 ? string.Format("0x{0:X}", baseAddress) : string.Empty;

                this.Values = new string[] { string.Format("{0:0.########}", fovValue), baseAddressHex, string.Empty };

                ProcessFunctions.CloseMemory(handle);
            }
        }

        /// <summary>
        /// Computes the FOV for the chosen aspect ratio, patches the game once per reset cycle,
        /// then writes zoom speed and FOV on every call. Enabled is set as soon as the process is
        /// found, before any write.
        /// </summary>
        public override void Enable()
        {
            // Update Offsets
            UpdateOffsets();

            var processId = ProcessFunctions.GetProcessID(ExeName);

            if (processId > 0)
            {
                this.Enabled = true;

                var handle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.PROCESS_VM_OPERATION | ProcessFunctions.ProcessAccess.PROCESS_VM_READ | ProcessFunctions.ProcessAccess.PROCESS_VM_WRITE, false, processId);

                var baseAddress = ProcessFunctions.GetBaseAddress(processId);

                float aspectRatio;

                // Auto-detection uses the display's resolution; otherwise the stored preset or the
                // custom X/Y setting is used.
                if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
                {
                    // Detect Display Resolution
                    var detectDisplays = new Library.DetectDisplays.DetectDisplays();

                    // Calculate Aspect Ratio
                    var gcd = MathFunctions.GreatestCommonDivisor(detectDisplays.HorizontalResolution, detectDisplays.VerticalResolution);
                    // Both sides are reduced by their GCD first, and the float cast makes the
                    // final division fractional. Example: 1920×1080 has gcd 120, giving 16 / 9 ≈
                    // 1.778.
                    aspectRatio = (float)(detectDisplays.HorizontalResolution / gcd) / (detectDisplays.VerticalResolution / gcd);
                }
                else
                {
                    aspectRatio = MathFunctions.GetAspectRatio(Properties.Settings.Default.AspectRatio, Properties.Settings.Default.AspectX, Properties.Settings.Default.AspectY);
                }

                // Scales the 90-degree default from a 4:3 base to aspectRatio, then converts it to
                // radians, the unit the game value uses.
                var fovValue = MathFunctions.DegreesToRadians(MathFunctions.CalculateFOVDegrees(4f / 3f, aspectRatio, this.defaultFov));

                var fovBytes = BitConverter.GetBytes(fovValue);

                // Read before the one-time block so the same pointer serves the FOV write at the
                // end.
                var fieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(baseAddress + this.offsetFieldOfView0), 4);

                var zoomSpeed = 0f;

                // Two independent checks; they can't both match, so the order doesn't matter.
                if (Properties.Settings.Default.ZoomSpeed.Equals(0))
                {
                    zoomSpeed = this.zoomSpeedNormal;
                }

                if (Properties.Settings.Default.ZoomSpeed.Equals(1))
                {
                    zoomSpeed = this.zoomSpeedInstant;
                }

                var zoomSpeedBytes = BitConverter.GetBytes(zoomSpeed);

                // Allocation and code patching happen only here. Repeated Enable calls without
                // Disable reuse the stored block addresses.
                if (this.initial)
                {
                    this.initial = false;

                    // Each block gets 4 bytes beyond its template length.
                    var allocPokeZoomIn = ProcessFunctions.AllocateMemory(handle, this.pokeZoomIn.Length + 0x0004);
                    var allocPokeZoomOut = ProcessFunctions.AllocateMemory(handle, this.pokeZoomOut.Length + 0x0004);

                    if (!allocPokeZoomIn.Equals(null) && !allocPokeZoomOut.Equals(null))
                    {
                        // Saved in fields so later Enable calls can find cave+26, where the zoom
                        // speed float is written.
                        this.offsetCodeCaveZoomIn = (int)allocPokeZoomIn;
                        this.offsetCodeCaveZoomOut = (int)allocPokeZoomOut;

                        // Poke In
                        Buffer.BlockCopy(BitConverter.GetBytes((int)allocPokeZoomIn + 26), 0, this.pokeZoomIn, 6, 4);

                        // Bytes 6–9 now hold cave+26, the address of the speed value. Bytes 19–22
                        // get the distance from the block's end to patch site + 6, just past the
                        // overwritten 6 bytes. Example: base 0x400000 gives site 0x81E937; with
                        // the block at 0x10000000 and a length of 23, the value is 0x81E93D −
                        // 0x10000017.
                        var jumpBackZoomIn = baseAddress + this.offsetPokeIn + 6 - ((int)allocPokeZoomIn + this.pokeZoomIn.Length);

                        Buffer.BlockCopy(BitConverter.GetBytes(jumpBackZoomIn), 0, this.pokeZoomIn, 19, 4);

                        ProcessFunctions.WriteMemory(handle, allocPokeZoomIn, this.pokeZoomIn, this.pokeZoomIn.Length);
                        // Bytes 1–4 of pokeInEnable become the block address minus (patch site +
                        // 5), a displacement counted from the end of the first 5 bytes written
                        // there.
                        Buffer.BlockCopy(BitConverter.GetBytes(this.offsetCodeCaveZoomIn - (baseAddress + this.offsetPokeIn) - 0x05), 0, this.pokeInEnable, 1, 4);
                        ProcessFunctions.WriteMemory(handle, (IntPtr)(baseAddress + this.offsetPokeIn), this.pokeInEnable, this.pokeInEnable.Length);

                        // Poke Out
                        Buffer.BlockCopy(BitConverter.GetBytes((int)allocPokeZoomOut + 26), 0, this.pokeZoomOut, 6, 4);

                        // Same arithmetic as the in path, using offsetPokeOut and the second
                        // block.
                        var jumpBackZoomOut = baseAddress + this.offsetPokeOut + 6 - ((int)allocPokeZoomOut + this.pokeZoomOut.Length);

                        Buffer.BlockCopy(BitConverter.GetBytes(jumpBackZoomOut), 0, this.pokeZoomOut, 19, 4);

                        ProcessFunctions.WriteMemory(handle, allocPokeZoomOut, this.pokeZoomOut, this.pokeZoomOut.Length);
                        Buffer.BlockCopy(BitConverter.GetBytes(this.offsetCodeCaveZoomOut - (baseAddress + this.offsetPokeOut) - 0x05), 0, this.pokeOutEnable, 1, 4);
                        ProcessFunctions.WriteMemory(handle, (IntPtr)(baseAddress + this.offsetPokeOut), this.pokeOutEnable, this.pokeOutEnable.Length);

                        // Initial FOV
                        var initialFieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)this.offsetFieldOfViewInitial0, 4);
                        // Follows the four-level chain. The last read yields the address that
                        // receives fovBytes.
                        initialFieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(initialFieldOfViewPointer, 0) + this.offsetFieldOfViewInitial1), 4);
                        initialFieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(initialFieldOfViewPointer, 0) + this.offsetFieldOfViewInitial2), 4);
                        initialFieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(initialFieldOfViewPointer, 0) + this.offsetFieldOfViewInitial3), 4);

                        ProcessFunctions.WriteMemory(handle, (IntPtr)BitConverter.ToInt32(initialFieldOfViewPointer, 0), fovBytes, fovBytes.Length);
                    }
                }

                // Zoom Speed
                ProcessFunctions.WriteMemory(handle, (IntPtr)this.offsetCodeCaveZoomIn + 26, zoomSpeedBytes, zoomSpeedBytes.Length);
                // Both blocks read their speed from cave+26, so both get the same value on every
                // Enable.
                ProcessFunctions.WriteMemory(handle, (IntPtr)this.offsetCodeCaveZoomOut + 26, zoomSpeedBytes, zoomSpeedBytes.Length);

                // FOV
                ProcessFunctions.WriteMemory(handle, (IntPtr)(BitConverter.ToInt32(fieldOfViewPointer, 0) + this.offsetFieldOfView1), fovBytes, fovBytes.Length);

                // Handle is closed only on the path where the process was found and opened.
                ProcessFunctions.CloseMemory(handle);
            }
        }

        /// <summary>
        /// Reverses Enable: puts back the original bytes and the default FOV, then clears the
        /// one-time flag through Reset.
        /// </summary>
        public override void Disable()
        {
            // Update Offsets
            UpdateOffsets();

            var processId = ProcessFunctions.GetProcessID(ExeName);

            if (processId > 0)
            {
                var handle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.PROCESS_VM_OPERATION | ProcessFunctions.ProcessAccess.PROCESS_VM_READ | ProcessFunctions.ProcessAccess.PROCESS_VM_WRITE, false, processId);

                var baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // Writes the plain 90° default, not the aspect-scaled value Enable used, to both
                // FOV locations.
                var fovValue = MathFunctions.DegreesToRadians(this.defaultFov);

                var fovBytes = BitConverter.GetBytes(fovValue);

                // The disable arrays are fixed 6-byte values, so restoring them needs no addresses
                // computed by Enable.
                ProcessFunctions.WriteMemory(handle, (IntPtr)(baseAddress + this.offsetPokeIn), this.pokeInDisable, this.pokeInDisable.Length);
                ProcessFunctions.WriteMemory(handle, (IntPtr)(baseAddress + this.offsetPokeOut), this.pokeOutDisable, this.pokeOutDisable.Length);

                // Same two-step chain as in UpdateValues and Enable.
                var fieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(baseAddress + this.offsetFieldOfView0), 4);
                ProcessFunctions.WriteMemory(handle, (IntPtr)(BitConverter.ToInt32(fieldOfViewPointer, 0) + this.offsetFieldOfView1), fovBytes, fovBytes.Length);

                // Initial FOV
                var initialFieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)this.offsetFieldOfViewInitial0, 4);
                // Same four-level chain as in Enable, now writing the default.
                initialFieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(initialFieldOfViewPointer, 0) + this.offsetFieldOfViewInitial1), 4);
                initialFieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(initialFieldOfViewPointer, 0) + this.offsetFieldOfViewInitial2), 4);
                initialFieldOfViewPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(initialFieldOfViewPointer, 0) + this.offsetFieldOfViewInitial3), 4);

                ProcessFunctions.WriteMemory(handle, (IntPtr)BitConverter.ToInt32(initialFieldOfViewPointer, 0), fovBytes, fovBytes.Length);

                ProcessFunctions.CloseMemory(handle);

                // Only reached when the process was found; otherwise initial stays as it was.
                Reset();
            }
        }

        /// <summary>
        /// Calls the base reset first, then forces the next Enable to allocate new blocks and
        /// re-patch.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Blocks allocated earlier are not reused after this; new ones are requested.
            this.initial = true;
        }
    }
}
