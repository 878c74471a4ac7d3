/*
 * Patches the running game's memory so that it uses a chosen aspect ratio. UpdateOffsets picks the
 * patch offset from the saved game version. Enable allocates a 20-byte block in the process and
 * fills it with code bytes and the ratio. It then overwrites 7 bytes at BaseAddress plus that
 * offset with bytes that hold the block's relative offset. Disable writes a fixed 7-byte array
 * back over the same spot.
 */
using System;
using Library.DetectDisplays;
using Library.Math;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using Plugin.Rainbow_Six_Vegas_2.Properties;

namespace Plugin.Rainbow_Six_Vegas_2 {
    [FixerPlugin("Rainbow Six Vegas 2")]
    public class Rainbow_Six_Vegas_2 : Library.Plugin.BasePlugin, IFixer {
        /// <summary>
        /// Offset from BaseAddress of the 7 patched game bytes; only UpdateOffsets assigns it, so
        /// it is 0 until that runs.
        /// </summary>
        private int offsetAspectRatioToCodeCave;
        private byte[] pokeEnableAspectRatioCodeCave;
        private byte[] pokeDisableAspectRatioCodeCave;
        private byte[] pokeAspectRatioCodeCave;
        /// <summary>
        /// Address of the allocated block cast to int; it is 0 when allocation failed.
        /// </summary>
        private int offsetAspectRatioCodeCave;

        public Rainbow_Six_Vegas_2() {
            GameName = @"Rainbow Six: Vegas 2";
            ValuesTitles = new[] {"Base Address", string.Empty, string.Empty, string.Empty, string.Empty};
            GameIcon = Resources.Icon;
            ConfigurationForm = new Configuration();
            ExeName = "R6Vegas2_Game";
            WindowClass = "LaunchUnrealUWindowsClient";
            WindowTitle = "Tom Clancy's Rainbow Six Vegas 2";
            // The enable and disable arrays are both 7 bytes, so Disable rewrites exactly the
            // range Enable overwrote; Enable fills the zero bytes at indexes 1 to 4.
            pokeEnableAspectRatioCodeCave = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x00, 0x90, 0x90 };
            pokeDisableAspectRatioCodeCave = new byte[] { 0xD9, 0x04, 0x85, 0xB8, 0x2A, 0x17, 0x12 };
            // Enable fills the zeros at indexes 2 to 5 and 7 to 10 before this array is written
            // into the block.
            pokeAspectRatioCodeCave = new byte[] { 0xD9, 0x05, 0x00, 0x00, 0x00, 0x00, 0xE9, 0x00, 0x00, 0x00, 0x00 };
        }

        /// <summary>
        /// Update Offsets
        /// </summary>
        public override void UpdateOffsets() {
            // Both branches set the same offset, so every saved version maps to 0x20DB76.
            switch (Settings.Default.GameVersion) {
                case 0: //1.0. version
                    offsetAspectRatioToCodeCave = 0x20DB76;
                    break;
                default:
                    offsetAspectRatioToCodeCave = 0x20DB76;
                    break;
            }
        }

        /// <summary>
        /// Update Values
        /// </summary>
        public override void UpdateValues() {
            base.UpdateValues(); //Check if game/process is running and get basic info about the process
            Value1 = BaseAddress > 0 ? string.Format("0x{0:X}", BaseAddress) : "N/A";
        }

        /// <summary>
        /// Enable function
        /// </summary>
        public override void Enable() {
            base.Enable(); //Check if game/process is running and get basic info about the process
            //Get Aspect Ratio
            float newAspectRatio;
            // Only Checked selects detection; Unchecked and Indeterminate both use the manual
            // ratio from the settings.
            if (Settings.Default.AutoDetection == System.Windows.Forms.CheckState.Checked)
                //Automatic
                newAspectRatio = DetectDisplays.AspectRatio;
            else
                //Manual
                newAspectRatio = MathFunctions.GetAspectRatio(Settings.Default.AspectRatio, Settings.Default.AspectX,
                                                              Settings.Default.AspectY);
            //Obtaining auxiliary memory addresses
            IntPtr codeCave = ProcessFunctions.AllocateMemory<IntPtr>(ProcessHandle, 0x14);
            offsetAspectRatioCodeCave = (int)codeCave;
            // When allocation fails, nothing is written and the game bytes stay as they were.
            if (codeCave == IntPtr.Zero) return;
            //Storing relative addresses
            var aspectRatioPointer = offsetAspectRatioCodeCave + 0x10;
            // The ratio sits at offset 0x10 of the 20-byte block, after the 11 code bytes, and its
            // absolute address goes into the code at index 2.
            ProcessFunctions.BlockCopy(aspectRatioPointer, pokeAspectRatioCodeCave, 2);
            // Distance from the end of the block's 11 code bytes to the byte just past the 7
            // patched game bytes.
            var jumpBackToGame = BaseAddress
                                    + offsetAspectRatioToCodeCave
                                    + pokeEnableAspectRatioCodeCave.Length
                                    - (offsetAspectRatioCodeCave + pokeAspectRatioCodeCave.Length);
            ProcessFunctions.BlockCopy(jumpBackToGame, pokeAspectRatioCodeCave, 7);
            //Write memory
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)offsetAspectRatioCodeCave, pokeAspectRatioCodeCave);
            // Example: with the block at 0x1000000 and the patched site at 0x60DB76, this gives
            // 0x1000000 - 0x60DB7B = 0x9F2485, measured from the end of the first five patch
            // bytes.
            var jumpToCodeCave = offsetAspectRatioCodeCave
                                - (BaseAddress + offsetAspectRatioToCodeCave + 5);
            ProcessFunctions.BlockCopy(jumpToCodeCave, pokeEnableAspectRatioCodeCave, 1);
            //Code cave variables
            ProcessFunctions.WriteMemory(ProcessHandle,
                                         codeCave + 0x10, newAspectRatio);
            // The game bytes are overwritten last, once the block's code and ratio are already in
            // place.
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetAspectRatioToCodeCave,
                                         pokeEnableAspectRatioCodeCave);
        }

        /// <summary>
        /// Disable function
        /// </summary>
        public override void Disable() {
            // This uses the same offset as Enable, so it only lines up if UpdateOffsets has not
            // changed it in between.
            base.Disable(); //Check if game/process is running and get basic info about the process
            //Original Code
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)(BaseAddress + offsetAspectRatioToCodeCave),
                                         pokeDisableAspectRatioCodeCave);
        }
    }
}
