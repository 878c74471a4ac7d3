using System;
using System.Windows.Forms;
using Library.DetectDisplays;
using Library.Math;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;

namespace Plugin.Sonic_Generations
{
#pragma warning disable SA1601
    /// <summary>
    /// Sonic Generations Plugin.
    /// </summary>
    [FixerPluginAttribute("Sonic Generations")]
    public class Sonic_Generations : BasePlugin, IFixer
    {
        /// <summary>
        /// The offset that points to the enable and disable points.
        /// </summary>
        private int offsetPoke;

        /// <summary>
        /// If HUD Fix (Aspect Fix) is enabled.
        /// </summary>
        private byte[] pokeEnable;

        /// <summary>
        /// If HUD Fix (Aspect Fix) is disabled.
        /// </summary>
        private byte[] pokeDisable;

        /// <summary>
        /// The offset for the Code Cave.
        /// </summary>
        private int offsetCodeCave;

        /// <summary>
        /// If HUD Fix (Aspect Fix) is enabled/disabled.
        /// </summary>
        private byte[] pokeCodeCave;

        /// <summary>
        /// The offset that holds the Scale Zero address.
        /// </summary>
        private int offsetScale0;

        /// <summary>
        /// The offset that holds the Scale One address.
        /// </summary>
        private int offsetScale1;

        /// <summary>
        /// The offset that holds the Scale Two address.
        /// </summary>
        private int offsetScale2;

        /// <summary>
        /// The first Scale offset.
        /// </summary>
        private int offsetScale3a;

        /// <summary>
        /// The second Scale offset.
        /// </summary>
        private int offsetScale3b;

        /// <summary>
        /// The third Scale offset.
        /// </summary>
        private int offsetScale3c;

        /// <summary>
        /// Used to determine if the memory has been initialized.
        /// </summary>
        private bool initial = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="Sonic_Generations"/> class.
        /// </summary>
        public Sonic_Generations()
        {
            this.Name = "Sonic Generations";
            // Three titles are given, so UpdateValues must always supply a three-element Values
            // array.
            this.ValuesTitles = new[] { "Base Address", string.Empty, string.Empty };
            this.Icon = Properties.Resources.Icon;
            this.ConfigurationForm = new Configuration();
            this.ExeName = "SonicGenerations";

            // The four zero bytes after the first byte are filled in Enable with the jump distance
            // to the code cave. The array is 7 bytes so that it covers the same span that
            // pokeDisable restores.
            this.pokeEnable = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x00, 0x90, 0x90 };
            this.pokeDisable = new byte[] { 0xD8, 0x75, 0x10, 0xD9, 0x5C, 0x24, 0x14 };
            // Bytes 2-5 get the address of the ratio float and bytes 13-16 get the jump back into
            // the game. Both are filled in Enable before the cave is written.
            this.pokeCodeCave = new byte[] { 0xD9, 0x05, 0x00, 0x00, 0x00, 0x00, 0xDE, 0xF9, 0xD9, 0x5C, 0x24, 0x14, 0xE9, 0x00, 0x00, 0x00, 0x00 };
        }

        /// <summary>
        /// Updates the offsets.
        /// </summary>
        public override void UpdateOffsets()
        {
            // Only version 0 sets the HUD scale offsets. Other versions keep whatever values the
            // fields already hold, so the HUD code must stay guarded by GameVersion 0.
            switch (Properties.Settings.Default.GameVersion)
            {
                case 1:
                    this.offsetPoke = 0x002F2358;
                    break;
                case 0:
                    this.offsetPoke = 0x002F23C8;
                    this.offsetScale0 = 0x01723208;
                    this.offsetScale1 = 0xA0;
                    this.offsetScale2 = 0x00;
                    this.offsetScale3a = 0x2F8;
                    this.offsetScale3b = 0x344;
                    this.offsetScale3c = 0x428;
                    break;
                default:
                    this.offsetPoke = 0x002F23C8;
                    break;
            }
        }

        /// <summary>
        /// Updates the values.
        /// </summary>
        public override void UpdateValues()
        {
            // UPDATE POINTERS FIRST
            this.UpdateOffsets();

            // GET PROCESS ID
            var processId = ProcessFunctions.GetProcessID(this.ExeName);

            // IF GAME IS RUNNING
            if (processId > 0)
            {
                // GET THE PROCESS HANDLE
                var processHandle = ProcessFunctions.OpenProcess(
                    ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processId);

                // GET THE BASE ADDRESS
                var baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // FORMAT THE BASE ADDRESS FOR THE VALUES
                var baseAddressString = baseAddress > 0 ? string.Format("0x{0:X}", baseAddress) : string.Empty;

                // UPDATE THE VALUES
                this.Values = new[] { baseAddressString, string.Empty, string.Empty };

                // CLOSE PROCESS MEMORY
                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        /// <summary>
        /// Enables this instance.
        /// </summary>
        public override void Enable()
        {
            // UPDATE POINTERS FIRST
            this.UpdateOffsets();

            // GET PROCESS ID
            var processId = ProcessFunctions.GetProcessID(this.ExeName);

            // IF GAME IS RUNNING
            if (processId > 0)
            {
                // GIVE PLUGIN IT'S ENABLED STATUS IF THE GAME HAS BEEN FOUND
                this.Enabled = true;

                // GET THE PROCESS HANDLE
                var processHandle = ProcessFunctions.OpenProcess(
                    ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processId);

                // GET THE BASE ADDRESS
                var baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // The cave is allocated and the entry jump is written only once per enable cycle.
                // Later Enable calls only rewrite the ratio. Reset sets this back to true.
                if (this.initial)
                {
                    // This is cleared before the writes, so a second Enable never allocates a
                    // second cave while this one is live.
                    this.initial = false;

                    // ALLOCATE MEMORY FOR THE CODE CAVE
                    var codeCave = ProcessFunctions.AllocateMemory(processHandle, this.pokeCodeCave.Length + 16);

                    // ASSIGN A POINTER TO THE OFFSET
                    this.offsetCodeCave = (int)codeCave;

                    // UPDATE THE STARTING CODE CAVE HEADER
                    // INSERT THE ASPECT RATIO ADDRESS INTO THE ARRAY AT POSITION 2 (ex: fld OFFSET)
                    System.Buffer.BlockCopy(BitConverter.GetBytes(this.offsetCodeCave + 20), 0, this.pokeCodeCave, 2, 4);

                    // CALCULATE STARTING OFFSET FOR THE ENDING CODE CAVE JUMP
                    var returnAddress = baseAddress + this.offsetPoke + 7;
                    // The casts to int keep 32-bit addresses, matching the 4-byte distances
                    // written into the arrays.
                    var codeCaveEnd = (int)codeCave + this.pokeCodeCave.Length;
                    // The distance is measured from the end of the cave to the byte after the 7
                    // patched bytes. For example, with base 0x400000 and offsetPoke 0x2F23C8 the
                    // target is 0x6F23CF. With the cave at 0x10000000, its end is 0x10000011,
                    // giving -0x0F90DC42.
                    var jumpBackToGame = returnAddress - codeCaveEnd;

                    // INSERT THE ENDING OFFSET INTO THE ARRAY AT THE LAST POSITION (ex: jmp OFFSET)
                    System.Buffer.BlockCopy(BitConverter.GetBytes(jumpBackToGame), 0, this.pokeCodeCave, 13, 4);

                    // WRITE THE CODE CAVE
                    ProcessFunctions.WriteMemory(processHandle, codeCave, this.pokeCodeCave, this.pokeCodeCave.Length);

                    // UPDATE THE ENABLE HEADER
                    var jumpToCodeCave = this.offsetCodeCave - (baseAddress + this.offsetPoke + 5);
                    // The distance counts from 5 bytes past the patch site, the end of the jump.
                    // With the numbers above: 0x10000000 - 0x6F23CD = 0x0F90DC33.
                    var offsetBytesEnable = BitConverter.GetBytes(jumpToCodeCave);

                    // INSERT THE ENABLE OFFSET INTO THE ARRAY (ex: jmp OFFSET)
                    System.Buffer.BlockCopy(offsetBytesEnable, 0, this.pokeEnable, 1, 4);
                    // The cave must be fully written before this jump lands, or the game could run
                    // into an incomplete cave.
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + this.offsetPoke), this.pokeEnable, this.pokeEnable.Length);
                }

                // DETERMINE ASPECT RATIO
                float aspectRatio;

                // USE AUTOMATIC SCREEN RESOLUTION
                if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
                {
                    var detectDisplays = new DetectDisplays();
                    // For example, 2560x1080 gives about 2.370. A zero vertical resolution gives
                    // infinity, not an exception, because this is float division.
                    aspectRatio = (float)detectDisplays.HorizontalResolution / detectDisplays.VerticalResolution;
                }
                else
                {
                    // This is used when auto detection is off or indeterminate, since only Checked
                    // selects the display path.
                    aspectRatio = MathFunctions.GetAspectRatio(Properties.Settings.Default.AspectRatio, Properties.Settings.Default.AspectX, Properties.Settings.Default.AspectY);
                }

                // INSERT THE ASPECT RATIO INTO THE CODE CAVE
                var aspectRatioBytes = BitConverter.GetBytes(aspectRatio);
                // The ratio is rewritten on every Enable, so a changed setting takes effect
                // without re-patching. Offset 20 is past the 17 code bytes but inside the 33
                // allocated, and it matches the address put at position 2.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(this.offsetCodeCave + 20), aspectRatioBytes, aspectRatioBytes.Length);

                // RE-ADD HUD SCALING INCASE CODE CAVE WILL RESET
                if (Properties.Settings.Default.GameVersion.Equals(0) && Properties.Settings.Default.ScaleHUD.Equals(CheckState.Checked))
                {
                    // This follows a pointer chain: base+offsetScale0, then +offsetScale1, then
                    // +offsetScale2. The three floats sit at the 3a/3b/3c offsets from the last
                    // pointer. The chain is re-read each time because the pointers are read live
                    // from the game.
                    var hudScalePointer0Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + this.offsetScale0), 4);
                    var hudScalePointer0 = BitConverter.ToInt32(hudScalePointer0Bytes, 0);

                    var hudScalePointer1Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(hudScalePointer0 + this.offsetScale1), 4);
                    var hudScalePointer1 = BitConverter.ToInt32(hudScalePointer1Bytes, 0);

                    var hudScalePointer2Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(hudScalePointer1 + this.offsetScale2), 4);

                    // Enable writes 1 to all three HUD scale floats.
                    var hudScale = 1f;
                    var hudScaleBytes = BitConverter.GetBytes(hudScale);

                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(hudScalePointer2Bytes, 0) + this.offsetScale3a), hudScaleBytes, hudScaleBytes.Length);
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(hudScalePointer2Bytes, 0) + this.offsetScale3b), hudScaleBytes, hudScaleBytes.Length);
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(hudScalePointer2Bytes, 0) + this.offsetScale3c), hudScaleBytes, hudScaleBytes.Length);
                }

                // CLOSE PROCESS MEMORY
                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        /// <summary>
        /// Disables this instance.
        /// </summary>
        public override void Disable()
        {
            // UPDATE OFFSETS FIRST
            this.UpdateOffsets();

            // GET PROCESS ID
            var processId = ProcessFunctions.GetProcessID(this.ExeName);

            // IF GAME IS RUNNING
            if (processId > 0)
            {
                // GET THE PROCESS HANDLE
                var processHandle = ProcessFunctions.OpenProcess(
                    ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite,
                    false,
                    processId);

                // GET THE BASE ADDRESS
                var baseAddress = ProcessFunctions.GetBaseAddress(processId);

                // INSERT DISABLED HEADER
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + this.offsetPoke), this.pokeDisable, this.pokeDisable.Length);

                // This uses the same guard as Enable. If ScaleHUD was changed in between, the HUD
                // values are not restored.
                if (Properties.Settings.Default.GameVersion.Equals(0) && Properties.Settings.Default.ScaleHUD.Equals(CheckState.Checked))
                {
                    var hudScalePointer0Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + this.offsetScale0), 4);
                    var hudScalePointer0 = BitConverter.ToInt32(hudScalePointer0Bytes, 0);

                    var hudScalePointer1Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(hudScalePointer0 + this.offsetScale1), 4);
                    var hudScalePointer1 = BitConverter.ToInt32(hudScalePointer1Bytes, 0);

                    var hudScalePointer2Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(hudScalePointer1 + this.offsetScale2), 4);

                    // Disable writes this value instead of 1, so Enable and Disable leave
                    // different HUD values.
                    var hudScale = 1.77777779f;
                    var hudScaleBytes = BitConverter.GetBytes(hudScale);

                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(hudScalePointer2Bytes, 0) + this.offsetScale3a), hudScaleBytes, hudScaleBytes.Length);
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(hudScalePointer2Bytes, 0) + this.offsetScale3b), hudScaleBytes, hudScaleBytes.Length);
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(hudScalePointer2Bytes, 0) + this.offsetScale3c), hudScaleBytes, hudScaleBytes.Length);
                }

                // CLOSE PROCESS MEMORY
                ProcessFunctions.CloseMemory(processHandle);

                // REINITIALIZE THE PLUGIN FOR THE NEXT TIME IT'S USED
                this.Reset();
            }
        }

        /// <summary>
        /// Resets the plugin.
        /// </summary>
        public override void Reset()
        {
            // MAKE SURE WE CALL THE BASE RESET FIRST
            base.Reset();

            // The next Enable allocates a fresh cave and rewrites the entry jump, since Disable
            // put the original bytes back.
            this.initial = true;
        }
    }
}
