/*
 * Patches a running game's memory to change its field of view and to add a hotkey toggle for one
 * code site. UpdateOffsets picks per-version patch sites from the GameVersion setting and must run
 * before Enable, which reads them. Enable writes fixed bytes at two sites, allocates up to three
 * code caves in the game process, fills each cave, and links it back to the game with computed
 * relative displacements, then starts the worker thread. Continual polls on that thread, rewriting
 * the FOV float inside the first cave and switching the third site on key presses. Disable writes
 * the disable arrays back at every site the current version defines.
 */
using System;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using Library.DetectDisplays;

namespace Plugin.Kingdoms_of_Amalur_Reckoning
{
    /// <summary>
    /// Patch sites are offsets from BaseAddress, and a value of -1 marks a site the selected
    /// version lacks. Cave addresses are absolute and are stored as int.
    /// </summary>
    [FixerPlugin("Kingdoms of Amalur Reckoning")]
    public class Kingdoms_of_Amalur_Reckoning : BasePlugin, IFixer
    {
        /// <summary>
        /// Volatile because the Continual loop flips it and Disable clears it, possibly from
        /// another thread.
        /// </summary>
        private volatile bool questFixEnabled = false;
        private int keyValue;
        /// <summary>
        /// Holds the masked key reading from the previous pass, so it is only ever 0 or 0x8000.
        /// </summary>
        private volatile int lastKeyState = 0;
        /// <summary>
        /// Enable fills bytes 1..4 with the displacement to the first cave before writing it. Its
        /// five-byte length also sets where the cave returns to.
        /// </summary>
        private byte[] pokeEnable = new byte[] { 0xE9, 0x0, 0x0, 0x0, 0x0 };
        private byte[] pokeDisable = new byte[] { 0xF3, 0x0F, 0x10, 0x49, 0x2C };
        private byte[] pokeEnable1 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
        private byte[] pokeEnable2 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
        private byte[] pokeEnable3 = new byte[] { 0xE9, 0x0, 0x0, 0x0, 0x0 };
        private byte[] pokeDisable1 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
        private byte[] pokeDisable2 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
        private byte[] pokeDisable3 = new byte[] { 0x66, 0x89, 0x54, 0x24, 0x02 };
        /// <summary>
        /// Six bytes long, so the second cave returns six bytes past offsetPoke2, while the
        /// displacement still goes in bytes 1..4.
        /// </summary>
        private byte[] pokeEnableFieldOfView = new byte[] { 0xE9, 0x0, 0x0, 0x0, 0x0, 0x90 };
        private byte[] pokeDisableFieldOfView = new byte[] { 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00 };
        /// <summary>
        /// Set to 0 when allocation fails, because the IntPtr.Zero result is cast as it is.
        /// </summary>
        private int offsetCodeCave;
        private int offsetCodeCave2;
        private int offsetCodeCave3;
        /// <summary>
        /// Bytes 3..6 hold the FOV float, which Continual rewrites on each pass. Bytes 13..16 get
        /// the return displacement, and 13 + 4 equals the 17-byte length.
        /// </summary>
        private byte[] pokeCodeCave1 = new byte[] { 0xC7, 0x41, 0x2C, 0x0, 0x0, 0x0, 0x0, 0xF3, 0x0F, 0x10, 0x49, 0x2C, 0xE9, 0x0, 0x0, 0x0, 0x0 };
        /// <summary>
        /// Bytes 6..9 receive the half-width integer after the cave is written, and bytes 17..20
        /// the return displacement (17 + 4 = 21).
        /// </summary>
        private byte[] pokeCodeCave2 = new byte[] { 0xC7, 0x82, 0x38, 0x03, 0x00, 0x00, 0x00, 0x0, 0x0, 0x0, 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00, 0xE9, 0x0, 0x0, 0x0, 0x0 };
        /// <summary>
        /// The return displacement goes in bytes 10..13 of this 14-byte cave.
        /// </summary>
        private byte[] pokeCodeCave3 = new byte[] { 0x66, 0xBA, 0xB8, 0x0B, 0x66, 0x89, 0x54, 0x24, 0x02, 0xE9, 0x0, 0x0, 0x0, 0x0 };
        private int offsetPoke = -1;
        private int offsetPoke2 = -1;
        private int offsetPoke3 = -1;
        private int offsetNop = -1;
        private int offsetNop1 = -1;
        private int displayCount;
        public Kingdoms_of_Amalur_Reckoning()
        {
            GameName = "Kingdoms of Amalur: Reckoning";
            // Only the first title is paired with a value, since UpdateValues fills only Value1.
            ValuesTitles = new[] { "Base Address", string.Empty, string.Empty, string.Empty, string.Empty };
            GameIcon = Properties.Resources.Icon;
            ConfigurationForm = new Configuration();
        }
        public override void UpdateOffsets()
        {
            switch (Properties.Settings.Default.GameVersion)
            {
                // The Demo has only offsetNop and offsetPoke. The others are cleared so that no
                // retail site from an earlier choice is patched inside the Demo.
                case 2:
                    ExeName = "ReckoningDemo";
                    offsetNop = 0x573B1A;
                    offsetPoke = 0x573B05;
                    offsetNop1 = -1;
                    offsetPoke2 = -1;
                    offsetPoke3 = -1;
                    break;
                // Settings 1 and 0 select two retail builds that use different sites. Any other
                // value falls to the default offsets of setting 0.
                case 1:
                    ExeName = "Reckoning";
                    WindowClass = "BigHugeClass";
                    WindowTitle = "Kingdoms of Amalur: Reckoning";
                    offsetNop = 0x56BD0A;
                    offsetNop1 = 0x56BD86;
                    offsetPoke = 0x56BD71;
                    offsetPoke2 = 0x3B6E9;
                    offsetPoke3 = 0x5F527A;
                    break;
                case 0:
                default:
                    ExeName = "Reckoning";
                    WindowClass = "BigHugeClass";
                    WindowTitle = "Kingdoms of Amalur: Reckoning";
                    offsetNop = 0x56D52A;
                    offsetNop1 = 0x56D5A6;
                    offsetPoke = 0x56D591;
                    offsetPoke2 = 0x3B669;
                    offsetPoke3 = 0x5F6A9A;
                    break;
            }
        }

        public override void UpdateValues()
        {
            base.UpdateValues();
            // For example, a BaseAddress of 4194304 is shown as "0x400000", and zero or a negative
            // value shows "N/A".
            Value1 = BaseAddress > 0 ? string.Format("0x{0:X}", BaseAddress) : "N/A";
        }

        public override void Enable()
        {
            base.Enable();
            // offsetNop is written without a check because every version sets it.
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetNop, pokeEnable1);
			if (offsetNop1 > 0)
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetNop1, pokeEnable2);
            #region Codecave 1
            IntPtr codeCave = ProcessFunctions.AllocateMemory<IntPtr>(ProcessHandle, pokeCodeCave1.Length);
            offsetCodeCave = (int)codeCave;
            if (codeCave != IntPtr.Zero)
            {
                // The displacement is measured from the cave's end to the byte after the five-byte
                // patch. With BaseAddress 0x400000, offsetPoke 0x56D591 and a cave at 0x1000000,
                // this is 0x96D596 - 0x1000011 = -0x692A7B.
                int returnJump = BaseAddress + offsetPoke + pokeEnable.Length - (offsetCodeCave + pokeCodeCave1.Length);
                ProcessFunctions.BlockCopy(returnJump, pokeCodeCave1, 13);
                ProcessFunctions.WriteMemory(ProcessHandle, codeCave, pokeCodeCave1);

                int jumpToCave = offsetCodeCave - (BaseAddress + offsetPoke + 5);
                ProcessFunctions.BlockCopy(jumpToCave, pokeEnable, 1);
                // The cave is filled before the entry jump is written, so the game never reaches a
                // cave that is still empty.
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetPoke, pokeEnable);
            }
			#endregion
            // Continual divides the FOV by displayCount whatever the version, so it is set here.
            int resolution;
            // Continual also divides by displayCount, so displayCount must be nonzero on both
            // paths.
            if (Properties.Settings.Default.AutoDetection == System.Windows.Forms.CheckState.Checked)
            {
                displayCount = DetectDisplays.DisplayCount;
                resolution = DetectDisplays.HorizontalResolution;
            }
            else
            {
                displayCount = Properties.Settings.Default.DisplayCount;
                resolution = Properties.Settings.Default.CorrectedX;
            }
            #region Codecave 2 
			// The Demo leaves offsetPoke2 at -1, so it gets no second cave and no width value.
			if (offsetPoke2 > 0)
            {
                IntPtr codeCave2 = ProcessFunctions.AllocateMemory<IntPtr>(ProcessHandle, pokeCodeCave2.Length);
                offsetCodeCave2 = (int)codeCave2;
                if (codeCave2 != IntPtr.Zero)
                {
                    int returnJump2 = BaseAddress + offsetPoke2 + pokeEnableFieldOfView.Length - (offsetCodeCave2 + pokeCodeCave2.Length);
                    ProcessFunctions.BlockCopy(returnJump2, pokeCodeCave2, 17);
                    ProcessFunctions.WriteMemory(ProcessHandle, codeCave2, pokeCodeCave2);

                    int jumpToCave2 = offsetCodeCave2 - (BaseAddress + offsetPoke2 + 5);
                    ProcessFunctions.BlockCopy(jumpToCave2, pokeEnableFieldOfView, 1);
                    ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetPoke2, pokeEnableFieldOfView);

                    // Integer division with the default settings: 6056 / 3 = 2018, and 2018 / 2 =
                    // 1009.
                    var newResolution = resolution / displayCount;

                    var newResolutionValue = newResolution / 2;
                    // Written after the cave itself, so it overwrites bytes 6..9 that were zero in
                    // pokeCodeCave2.
                    ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)offsetCodeCave2 + 6, newResolutionValue);
                }

            }
            #endregion
			#region Codecave 3
            // The third cave and its displacement are prepared here, but pokeEnable3 is only
            // written into the game by Continual on a hotkey press.
            if (offsetPoke3 > 0)
            {
                IntPtr codeCave3 = ProcessFunctions.AllocateMemory<IntPtr>(ProcessHandle, pokeCodeCave3.Length);
                offsetCodeCave3 = (int)codeCave3;
                if (codeCave3 != IntPtr.Zero)
                {
                    int returnJump3 = BaseAddress + offsetPoke3 + pokeEnable3.Length - (offsetCodeCave3 + pokeCodeCave3.Length);
                    ProcessFunctions.BlockCopy(returnJump3, pokeCodeCave3, 10);
                    ProcessFunctions.WriteMemory(ProcessHandle, codeCave3, pokeCodeCave3);

                    int jumpToCave3 = offsetCodeCave3 - (BaseAddress + offsetPoke3 + 5);
                    ProcessFunctions.BlockCopy(jumpToCave3, pokeEnable3, 1);
                }
            }
			#endregion

			#region Starting the toggle quest dialog thread
            // If the setting cannot be read, the fallback 'J' converts to 74, which matches the
            // Hotkey default.
            try
            {
                keyValue = Properties.Settings.Default.Hotkey;
            }
            catch
            {
                keyValue = 'J';
            }
            // Started last, once keyValue, displayCount and all three caves are set up.
            Thread.Start();
				#endregion
		}

        public override void Continual()
        {
            base.Continual();
            while (!StopThread)
            {
				#region Field of view
                // With the defaults, 1300 / 10 = 130, and 130 / 3 ≈ 43.33, kept as a float.
                var fieldOfView = Properties.Settings.Default.TrackBarValue / 10f / displayCount;
                // The value is rewritten on every pass, so slider changes take effect while the
                // game runs.
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)offsetCodeCave + 0x3, fieldOfView);
				#endregion
				#region Toggle quest dialog functionality
                // The mask keeps only the bit the Windows call sets while the key is down.
                var keyState = ProcessFunctions.GetAsyncKeyState(keyValue) & 0x8000;
                // Acts only on the change from up to down, so holding the key toggles once rather
                // than on every pass.
                if (keyState > 0 && keyState != lastKeyState)
                {
                    // Both branches need offsetPoke3, so in the Demo a key press changes nothing.
                    if (questFixEnabled == false && offsetPoke3 > 0)
                    {
                        questFixEnabled = true;
                        ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetPoke3, pokeEnable3);
                    }
                    else if (questFixEnabled == true && offsetPoke3 > 0)
                    {
                        questFixEnabled = false;
                        ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetPoke3, pokeDisable3);
                    }
                }
                // This pass's reading is the baseline for the next pass. Reading the key again here
                // would miss a press that lands between the two readings.
                lastKeyState = keyState;
				#endregion
                // Sleeping for 1 ms lets the loop give up the CPU between polls.
                System.Threading.Thread.Sleep(1);
            }
        }

        public override void Disable()
        {
            base.Disable();
            // offsetNop and offsetPoke are written without checks because every version sets them,
            // while sites left at -1 are skipped.
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetNop, pokeDisable1);
			if (offsetNop1 > 0)
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetNop1, pokeDisable2);
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetPoke, pokeDisable);
			if (offsetPoke2 > 0)
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetPoke2, pokeDisableFieldOfView);
			if (offsetPoke3 > 0)
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetPoke3, pokeDisable3);
            // The quest hook is restored, so the next Enable's first hotkey press writes it again.
            questFixEnabled = false;
        }

    }
}
