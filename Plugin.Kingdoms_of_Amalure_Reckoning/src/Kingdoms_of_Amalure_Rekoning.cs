using System;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;

namespace Plugin.Kingdoms_of_Amalure_Reckoning
{
    [FixerPlugin("Kingdoms of Amalure Rekoning")]
    public class Kingdoms_of_Amalure_Rekoning : IFixer
    {
        readonly string gameName = "Kingdoms of Amalure - Reckoning";
        /// <summary>
        /// Title i labels values[i]. The blank first title pairs with the blank first value set in
        /// UpdateValues and Reset.
        /// </summary>
        readonly string[] valuesTitles = { "", "Field of View in degrees", "Base Address" };
        /// <summary>
        /// One form serves every ShowConfiguration call. ShowDialog hides it on close rather than
        /// disposing it, so it can be shown again.
        /// </summary>
        System.Windows.Forms.Form configurationForm = new Configuration();
        readonly int timerNeeded = 0;//Timer
        /// <summary>
        /// Stays true until Enable has patched the running game. Reset sets it back, so the next
        /// Enable allocates and writes fresh caves.
        /// </summary>
        bool initial = true;

        string exeName;
        int offsetPoke;
        int offsetPoke2;
        int offsetnop;
        int offsetnop1;
        byte[] pokeEnable;
        byte[] pokeDisable;
        byte[] pokeEnable1;
        byte[] pokeEnable2;
        byte[] pokeDisable1;
        byte[] pokeDisable2;
        byte[] pokeEnable_fov;
        byte[] pokeDisable_fov;
        int offsetCodeCave;
        int offsetCodeCave2;
        byte[] pokeCodeCave1;
        byte[] pokeCodeCave2;
        string[] values = { string.Empty, string.Empty, string.Empty };

        bool enabled = false;
        #region Getters

        /// <summary>
        /// Hack Icon
        /// </summary>
        public System.Drawing.Bitmap Icon => new System.Drawing.Bitmap(Properties.Resources.Icon);

        /// <summary>
        /// Gives the name of the game completely used for displaying
        /// </summary>
        public string Name => gameName;

        /// <summary>
        /// Is the hack enabled 
        /// </summary>
        public bool Enabled => enabled;

        /// <summary>
        /// Titles for the values being displayed
        /// Maximum Array size is 3
        /// </summary>
        public string[] ValuesTitles => valuesTitles;

        /// <summary>
        /// Values that I want to display
        /// Maximum Array size is 3
        /// </summary>
        public string[] Values => values;

        /// <summary>
        /// Check to see if the game is running
        /// </summary>
        public bool GameRunning
        {
            get
            {
                // Refreshes exeName from the saved edition, so a change made in the dialog is
                // picked up on the next check.
                UpdateOffsets();
                int pid = ProcessFunctions.GetProcessID(exeName);
                if (pid > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public int TimerNeeded => timerNeeded;//Timer

        #endregion Getters

        public void UpdateOffsets()
        {
            // Cases are keyed by the dialog's combo index. Each call builds new arrays, so the
            // displacements Enable copies into them last only for that call.
            switch (Properties.Settings.Default.GameVersion)
            {
                // Differs from Steam 1.0.1 only in the four offsets. The byte tables are
                // identical.
                case 3: //Origin 1.0.1
                    exeName = "Reckoning";
                    offsetnop = 0x56BD0A;
                    offsetnop1 = 0x56BD86;
                    offsetPoke = 0x56BD71;
                    offsetPoke2 = 0x3B6E9; //Fov
                    pokeEnable = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x90 };
                    pokeEnable_fov = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x90 };
                    pokeEnable1 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
                    pokeEnable2 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
                    pokeDisable = new byte[] { 0xF3, 0x0F, 0x10, 0x49, 0x2C };
                    pokeDisable2 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
                    pokeDisable_fov = new byte[] { 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00 };
                    pokeDisable1 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
                    pokeCodeCave1 = new byte[] { 0xC7, 0x41, 0x2C, 0x00, 0x00, 0x02, 0x43, 0xF3, 0x0F, 0x10, 0x49, 0x2C, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    pokeCodeCave2 = new byte[] { 0xC7, 0x82, 0x38, 0x03, 0x00, 0x00, 0x48, 0x03, 0x00, 0x00, 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    break;
                case 2: //Steam 1.0.1
                    exeName = "Reckoning";
                    offsetnop = 0x56D52A;
                    offsetnop1 = 0x56D5A6;
                    offsetPoke = 0x56D591;
                    offsetPoke2 = 0x3B669; //Fov
                    pokeEnable = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x90 };
                    pokeEnable_fov = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x90 };
                    pokeEnable1 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
                    pokeEnable2 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
                    pokeDisable = new byte[] { 0xF3, 0x0F, 0x10, 0x49, 0x2C };
                    pokeDisable2 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
                    pokeDisable_fov = new byte[] { 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00 };
                    pokeDisable1 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
                    pokeCodeCave1 = new byte[] { 0xC7, 0x41, 0x2C, 0x00, 0x00, 0x02, 0x43, 0xF3, 0x0F, 0x10, 0x49, 0x2C, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    pokeCodeCave2 = new byte[] { 0xC7, 0x82, 0x38, 0x03, 0x00, 0x00, 0x48, 0x03, 0x00, 0x00, 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    break;
                // Same offsets and bytes as Steam 1.0.1.
                case 1://steam 1.0.0
                    exeName = "Reckoning";
                    offsetnop = 0x56D52A;
                    offsetnop1 = 0x56D5A6;
                    offsetPoke = 0x56D591;
                    offsetPoke2 = 0x3B669; //Fov
                    pokeEnable = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x90 };
                    pokeEnable_fov = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x90 }; //Fov

                    pokeEnable1 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
                    pokeEnable2 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
                    pokeDisable = new byte[] { 0xF3, 0x0F, 0x10, 0x49, 0x2C };
                    pokeDisable2 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
                    pokeDisable_fov = new byte[] { 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00 }; //Fov

                    pokeDisable1 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
                    pokeCodeCave1 = new byte[] { 0xC7, 0x41, 0x2C, 0x00, 0x00, 0x02, 0x43, 0xF3, 0x0F, 0x10, 0x49, 0x2C, 0xE9, 0x00, 0x00, 0x00, 0x00 };

                    //C7 8238030000 48  03 0000 8B8A 38030000 jump
                    pokeCodeCave2 = new byte[] { 0xC7, 0x82, 0x38, 0x03, 0x00, 0x00, 0x48, 0x03, 0x00, 0x00, 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    break;

                // The Demo has only the first NOP and hook. Zero offsets tell Enable and Disable to
                // leave the second NOP and the FOV hook alone.
                case 0: //Demo - Steam & Origin
                    exeName = "ReckoningDemo";
                    offsetnop = 0x573B1A;
                    offsetPoke = 0x573B05;
                    offsetnop1 = 0;
                    offsetPoke2 = 0;

                    pokeEnable = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x90 };
                    pokeEnable1 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
                    pokeDisable = new byte[] { 0xF3, 0x0F, 0x10, 0x49, 0x2C };
                    pokeDisable1 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
                    pokeCodeCave1 = new byte[] { 0xC7, 0x41, 0x2C, 0x00, 0x00, 0x02, 0x43, 0xF3, 0x0F, 0x10, 0x49, 0x2C, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    break;

                // Any unknown saved index is treated as Steam 1.0.1.
                default: //Steam 1.0.1
                    exeName = "Reckoning";
                    offsetnop = 0x56D52A;
                    offsetnop1 = 0x56D5A6;
                    offsetPoke = 0x56D591;
                    offsetPoke2 = 0x3B669; //Fov
                    pokeEnable = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x90 };
                    pokeEnable_fov = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x90 };
                    pokeEnable1 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
                    pokeEnable2 = new byte[] { 0x90, 0x90, 0x90, 0x90, 0x90 };
                    pokeDisable = new byte[] { 0xF3, 0x0F, 0x10, 0x49, 0x2C };
                    pokeDisable2 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
                    pokeDisable_fov = new byte[] { 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00 };
                    pokeDisable1 = new byte[] { 0xF3, 0x0F, 0x11, 0x41, 0x2C };
                    pokeCodeCave1 = new byte[] { 0xC7, 0x41, 0x2C, 0x00, 0x00, 0x02, 0x43, 0xF3, 0x0F, 0x10, 0x49, 0x2C, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    pokeCodeCave2 = new byte[] { 0xC7, 0x82, 0x38, 0x03, 0x00, 0x00, 0x48, 0x03, 0x00, 0x00, 0x8B, 0x8A, 0x38, 0x03, 0x00, 0x00, 0xE9, 0x00, 0x00, 0x00, 0x00 };
                    break;
            }
        }

        /// <summary>
        /// Displays the configuration window
        /// </summary>
        public void ShowConfiguration()
        {
            configurationForm.ShowDialog();
        }

        /// <summary>
        /// Any situation where you need to update the values being displayed
        /// </summary>
        public void UpdateValues()
        {
            UpdateOffsets();
            // When the game isn't running, values keep whatever they held before.
            int pid = ProcessFunctions.GetProcessID(exeName);
            if (pid > 0)
            {
                nint processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, pid);
                // Shown in hex, so 4194304 shows as 0x400000. It is left blank when the lookup
                // gives zero or less.
                int baseAddress = ProcessFunctions.GetBaseAddress(pid);
                string baseAddressHex;
                if (baseAddress > 0)
                    baseAddressHex = string.Format("0x{0:X}", baseAddress);
                else
                    baseAddressHex = string.Empty;

                // The FOV shown is the saved setting. It is not read back from the game.
                values = new string[] { string.Empty, $"{Convert.ToInt16(Properties.Settings.Default.Fov)}", baseAddressHex };

                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        /// <summary>
        /// What should the hack do when it is enabled
        /// </summary>
        public void Enable()
        {
            UpdateOffsets();
            int pid = ProcessFunctions.GetProcessID(exeName);
            if (pid > 0)
            { //We successfully got the process id for the game
                // Set as soon as the process is found, even when the patches were already applied
                // earlier.
                enabled = true;
                nint processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, pid);
                int baseAddress = ProcessFunctions.GetBaseAddress(pid);

                //We only need to change the code cave and the aspect ratio one time. After that if we turn the hack on and
                // off it shouldn't do them again. To do that we would need to restart the game
                if (initial)
                {
                    // Cleared before writing, so repeated Enable calls leave the patched code
                    // alone until Disable calls Reset.
                    initial = false;
                    // Overwrite original code with NOPs
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetnop), pokeEnable1, 5);
                    // Overwrite original code with NOPs
                    if (offsetnop1 > 0)
                        ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetnop1), pokeEnable2, 5);
                    // Allocate memory faroff to store shellcode
                    nint codeCave1Address = ProcessFunctions.AllocateMemory(processHandle, pokeCodeCave1.Length);
                    offsetCodeCave = (int)codeCave1Address;
                    // Allocate memory faroff to store shellcode
                    nint codeCave2Address = offsetPoke2 > 0 ? ProcessFunctions.AllocateMemory(processHandle, pokeCodeCave2.Length) : 0;
                    // Each cave ends with a jump back whose displacement fills its last four bytes
                    // (index 13 of 17, index 17 of 21). That displacement is counted from the
                    // cave's end.
                    offsetCodeCave2 = (int)codeCave2Address;
                    if (!codeCave1Address.Equals(null))
                    {
                        // Code caves aren't near original write
                        // Calculate the jump from code cave to original code
                        int relAddr = (baseAddress + offsetPoke + 5) - ((int)codeCave1Address + pokeCodeCave1.Length);
                        // Resolve shell code to reference original code
                        System.Buffer.BlockCopy(BitConverter.GetBytes(relAddr), 0, pokeCodeCave1, 13, 4);
                        // Write code cave
                        ProcessFunctions.WriteMemory(processHandle, codeCave1Address, pokeCodeCave1, pokeCodeCave1.Length);
                        // Calculate jump from original code to code cave
                        relAddr = (offsetCodeCave) - (baseAddress + offsetPoke + 0x5);
                        // A displacement counts from the byte after the 5-byte jump. A jump at
                        // 0x1000 to a cave at 0x3000 stores 0x3000 - 0x1005 = 0x1FFB. The cave is
                        // written before this jump, so the game never enters an unfinished cave.
                        byte[] valueBytes = BitConverter.GetBytes(relAddr);
                        // Relative jump address for original code to hit code cave
                        System.Buffer.BlockCopy(valueBytes, 0, pokeEnable, 1, 4);
                        // Write jump to code cave
                        ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetPoke), pokeEnable, pokeEnable.Length);
                        if (offsetPoke2 > 0)
                        {
                        // Code caves aren't near original write
                        // Calculate the jump from code cave to original code
                        relAddr = (baseAddress + offsetPoke2 + 0x6) - (offsetCodeCave2 + pokeCodeCave2.Length);
                        // Resolve shell code to reference original code
                        System.Buffer.BlockCopy(BitConverter.GetBytes(relAddr), 0, pokeCodeCave2, 17, 4);
                        // Write code cave
                        ProcessFunctions.WriteMemory(processHandle, codeCave2Address, pokeCodeCave2, pokeCodeCave2.Length);
                        // Calculate jump from original code to code cave
                        relAddr = (offsetCodeCave2 - ((baseAddress + offsetPoke2) + 0x5));
                        // The FOV hook writes five bytes, but the cave returns to offsetPoke2 + 6.
                        // That is past all six bytes that pokeDisable_fov restores.
                        valueBytes = BitConverter.GetBytes(relAddr);
                        // Relative jump address for original code to hit code cave
                        System.Buffer.BlockCopy(valueBytes, 0, pokeEnable_fov, 1, 4);
                        // Write jump to code cave
                        ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetPoke2), pokeEnable_fov, pokeEnable_fov.Length);

                        //The width is divided by three and by two, checked as a short and written as four bytes
                        int halfDisplayWidth = Properties.Settings.Default.NormalX / 3 / 2;
                        // The defaults give 5760 / 3 / 2 = 960. Convert.ToInt16 throws
                        // OverflowException once the result passes 32767, which happens for widths
                        // of 196608 and up.
                        byte[] halfDisplayWidthBytes = BitConverter.GetBytes((int)Convert.ToInt16(halfDisplayWidth));
                        // Lands on the placeholder bytes at offset 6 of pokeCodeCave2. These are
                        // filled in only after the cave itself has been written.
                        ProcessFunctions.WriteMemory(processHandle, (IntPtr)offsetCodeCave2 + 0x06, halfDisplayWidthBytes, 4);
                        }

                        //Write the Fov
                        float valueFOV = Properties.Settings.Default.Fov / 3f;
                        // Stored as a third of the setting. Dividing by a float keeps the
                        // fraction: 120 becomes 40.0f and 100 becomes 33.333f, not 33.
                        byte[] fovBytes = BitConverter.GetBytes(valueFOV);
                        // Offset 3 is the first of the four placeholder zero bytes in
                        // pokeCodeCave1.
                        ProcessFunctions.WriteMemory(processHandle, (IntPtr)offsetCodeCave + 0x00000003, fovBytes, 4);
                    }
                }

                // Runs whether or not the first-time patches were written.
                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        /// <summary>
        /// What should the hack do when it is disabled
        /// </summary>
        public void Disable()
        {
            UpdateOffsets();
            int pid = ProcessFunctions.GetProcessID(exeName);
            if (pid > 0)
            { //We successfully got the process id for the game
                nint processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, pid);
                int baseAddress = ProcessFunctions.GetBaseAddress(pid);
                // Puts back the original bytes at the sites Enable patched: the NOP sites get
                // pokeDisable1 and pokeDisable2, the hook sites get pokeDisable and pokeDisable_fov.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetnop), pokeDisable1, pokeDisable1.Length);
                if (offsetnop1 > 0)
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetnop1), pokeDisable2, pokeDisable2.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetPoke), pokeDisable, pokeDisable.Length);
                if (offsetPoke2 > 0)
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetPoke2), pokeDisable_fov, pokeDisable_fov.Length);
                ProcessFunctions.CloseMemory(processHandle);
                // Runs only when the game was found. Otherwise enabled and initial stay as they
                // were.
                Reset();
            }
        }

        /// <summary>
        /// What should the hack do when it is disabled/enabled
        /// The value should remain the same in both cases, disable/enable
        /// </summary>
        public void Reset()
        {
            // Restoring initial means the next Enable writes the caves, hooks and values again
            // from the current settings.
            enabled = false;
            initial = true;
            values = new string[] { string.Empty, string.Empty, string.Empty };
        }
    }
}
