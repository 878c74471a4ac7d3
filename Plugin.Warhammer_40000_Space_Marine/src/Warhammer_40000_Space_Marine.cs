/*
 * Adjusts a running spacemarine process so its menu, HUD and subtitle layers span a chosen width
 * and position, and its field of view scales with the aspect ratio. Every public method first
 * calls UpdateOffsets to pick module-relative offsets for the configured game version. Each then
 * finds the process, opens it, follows pointer chains from the module base and closes the handle.
 * Enable writes the layout into the menu and subtitle objects. On its first call after
 * construction or Reset it also injects an 88-byte routine and redirects six game bytes into it;
 * later calls only refresh that routine's compared address and aspect ratio. Disable writes
 * default layout and the original six bytes back, then calls Reset so the next Enable injects
 * again, while UpdateValues only reads values for display.
 */
namespace Plugin.Warhammer_40000_Space_Marine
{
    [Library.Plugin.Attributes.FixerPluginAttribute("Warhammer 40000 Space Marine")]
    public class Warhammer_40000_Space_Marine : Library.Plugin.BasePlugin, Library.Plugin.Interfaces.IFixer
    {
        /// <summary>
        /// Module-relative offsets, set per version by UpdateOffsets; each points at a 4-byte
        /// address that starts a pointer chain (menu, subtitle, field of view).
        /// </summary>
        private int offsetInterfaceStruct1;
        private int offsetInterfaceStruct2;
        private int offsetInterfaceStruct3;
        /// <summary>
        /// Offsets inside a dereferenced object; 0xDC is reused for the menu button, menu text and
        /// subtitle objects as well as the menu object itself.
        /// </summary>
        private int offsetHUDLeft;
        private int offsetHUDWidth;
        /// <summary>
        /// These two offsets hold pointers to further objects, not widths; Enable and Disable write
        /// the width into each of those objects at offsetHUDWidth.
        /// </summary>
        private int offsetMenuButtonWidth;
        private int offsetMenuTextWidth;
        private int offsetSubtitleText;
        /// <summary>
        /// Module-relative address of the six game bytes replaced by pokeEnable and restored from
        /// pokeDisable.
        /// </summary>
        private int offsetPoke;
        /// <summary>
        /// A 5-byte relative jump whose displacement (indexes 1 to 4) Enable fills in, plus 0x90 so
        /// exactly six bytes are overwritten, matching pokeDisable's length.
        /// </summary>
        private byte[] pokeEnable;
        /// <summary>
        /// Same bytes as the routine's indexes 1 to 3 and 79 to 81, so the injected code repeats
        /// the load and store it displaces.
        /// </summary>
        private byte[] pokeDisable;
        /// <summary>
        /// Absolute address of the allocated routine; assigned only when allocation succeeds and
        /// then reused by every later Enable for its +14 and +104 writes.
        /// </summary>
        private int offsetCodeCave;
        /// <summary>
        /// Routine loads the float at [edx+40]. When edx+40 differs from the address stored at
        /// index 14 it stores it unchanged to [eax+40]; a value above the limit at +96 is stored
        /// unchanged too. Otherwise it stores 2*atan(tan(v/2)*aspect/reference), aspect at +104,
        /// reference 16:9 at +108. At 16:9 the ratio is 1 and v is kept; at 5760/1080 the ratio is
        /// 3, so v = 1.0 becomes about 2.05.
        /// </summary>
        private byte[] pokeCodeCave;
        /// <summary>
        /// Pointer chain from offsetInterfaceStruct3: each step adds its offset and reads 4 bytes
        /// as the next address; 5a ends at the field Enable compares against, 5b at the value
        /// UpdateValues shows.
        /// </summary>
        private int offsetIs3Step1;
        private int offsetIs3Step2;
        private int offsetIs3Step3;
        private int offsetIs3Step4;
        private int offsetIs3Step5a;
        private int offsetIs3Step5b;
        /// <summary>
        /// Written as a float at cave+96 and loaded by the routine's first fld; only values not
        /// above it get rescaled.
        /// </summary>
        private readonly float cutsceneFieldOfViewLimit = 0.17f; //Default value
        /// <summary>
        /// True until the routine has been injected; Reset sets it back so injection happens once
        /// per enable cycle.
        /// </summary>
        private bool initial = true;

        /// <summary>
        /// Only in-object offsets and byte templates are set here; module-relative offsets wait for
        /// UpdateOffsets because they depend on the saved version setting.
        /// </summary>
        public Warhammer_40000_Space_Marine()
        {
            this.Name = "Warhammer 40,000: Space Marine";
            this.TimerNeeded = 1;
            // Order must match the Values array built in UpdateValues.
            this.ValuesTitles = new string[] { "Left HUD Position", "HUD Width", "Field-of-View" };

            this.Icon = Plugin.Warhammer_40000_Space_Marine.Properties.Resources.Icon;
            this.ConfigurationForm = new Configuration();

            this.ExeName = "spacemarine";

            //
            // Main Menu
            //
            //(spacemarine)
            //1.2.0:
            //  [[0E1681DC]+C4]+D4
            //  [[0E1681B0]+C4]+D4
            //  [0E1681A8]+28
            //  [0E1681A8]+38
            //  [[0E1681C0]+4]+88+28

            this.offsetHUDLeft = 0xD4;
            this.offsetHUDWidth = 0xDC;
            this.offsetMenuButtonWidth = 0x10;
            this.offsetMenuTextWidth = 0x14;

            //Subtitle
            //(spacemarine)
            //1.2.0:
            //  [0E16819C]+148+8
            //  [0E16819C]+148+28

            this.offsetSubtitleText = 0x8;

            // Used in this order: Step1 to Step4 walk objects, then 5a or 5b is added to the last
            // address read.
            this.offsetIs3Step1 = 0xF4;
            this.offsetIs3Step2 = 0xB8;
            this.offsetIs3Step3 = 0x04;
            this.offsetIs3Step4 = 0x88;
            this.offsetIs3Step5a = 0x190;
            this.offsetIs3Step5b = 0x200;

            this.pokeEnable = new byte[] { 0xE9, 0x00, 0x00, 0x00, 0x00, 0x90 };
            this.pokeDisable = new byte[] { 0xD9, 0x42, 0x40, 0xD9, 0x58, 0x40 };

            // 88 bytes. Placeholders Enable patches: 14 (compared address), 24 (limit), 39 and 71
            // (the integer 2), 51 (aspect), 57 (reference), 84 (return jump). The jne at 18 lands
            // at 79 and the jb at 35 lands at 77, so adding or removing bytes means changing both
            // displacements and every index Enable uses.
            this.pokeCodeCave = new byte[] {
                /* 51 */        0x51,                                                                   // push ecx
                /* D9 42 40 */  0xD9, 0x42, 0x40,                                                       // fld dword ptr [edx+40]
                /* 8B CA */     0x8B, 0xCA,                                                             // mov ecx,edx
                /* 81 C1 40000000 */ 0x81, 0xC1, 0x40, 0x00, 0x00, 0x00,                                // add ecx,00000040 { 64 }
                /* 81 F9 00000000 */ 0x81, 0xF9, 0x00, 0x00, 0x00, 0x00,                                // cmp ecx,00000000 { 0 }
                /* 75 3B */     0x75, 0x3B,                                                             // jne 00403851
                /* 60 */        0x60,                                                                   // pushad
                /* 9C */        0x9C,                                                                   // pushfd
                /* D9 05 00000000 */ 0xD9, 0x05, 0x00, 0x00, 0x00, 0x00,                                // fld dword ptr [00406000]
                /* D8 D9 */     0xD8, 0xD9,                                                             // fcomp st(0),st(1)
                /* 9B */        0x9B,                                                                   // fwait
                /* DF E0 */     0xDF, 0xE0,                                                             // fnstsw ax
                /* 9B */        0x9B,                                                                   // fwait
                /* 9E */        0x9E,                                                                   // sahf
                /* 72 28 */     0x72, 0x28,                                                             // jb 00403848
                /* DB 05 00000000 */ 0xDB, 0x05, 0x00, 0x00, 0x00, 0x00,                                // fild dword ptr [00406000]
                /* DE F9 */     0xDE, 0xF9,                                                             // fdiv st(1),st(0)
                /* D9 F2 */     0xD9, 0xF2,                                                             // fptan
                /* DD D8 */     0xDD, 0xD8,                                                             // fstp st(0)
                /* D9 05 00000000 */ 0xD9, 0x05, 0x00, 0x00, 0x00, 0x00,                                // fld dword ptr [00406000]
                /* D9 05 00000000 */ 0xD9, 0x05, 0x00, 0x00, 0x00, 0x00,                                // fld dword ptr [00406000]
                /* DE F9 */     0xDE, 0xF9,                                                             // fdiv st(1),st(0)
                /* DE C9 */     0xDE, 0xC9,                                                             // fmulp st(1),st(0)
                /* D9 E8 */     0xD9, 0xE8,                                                             // fld1
                /* D9 F3 */     0xD9, 0xF3,                                                             // fpatan
                /* DB 05 00000000 */ 0xDB, 0x05, 0x00, 0x00, 0x00, 0x00,                                // fild dword ptr [00406000]
                /* DE C9 */     0xDE, 0xC9,                                                             // fmulp st(1),st(0)
                /* 9D */        0x9D,                                                                   // popfd
                /* 61 */        0x61,                                                                   // popad
                /* D9 58 40 */  0xD9, 0x58, 0x40,                                                       // fstp dword ptr [eax+40]
                /* 59 */        0x59,                                                                   // pop ecx
                /* E9 00000000 */   0xE9, 0x00, 0x00, 0x00, 0x00                                        // JMP Return
            };
        }

        /// <summary>
        /// Only module-relative offsets differ by version; any GameVersion other than 1 gets the
        /// v1.3.0 addresses, as the default branch repeats case 0.
        /// </summary>
        public override void UpdateOffsets()
        {
            switch (Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.GameVersion)
            {
                case 1: //v1.2.0
                    this.offsetInterfaceStruct1 = 0x166D67C;
                    this.offsetInterfaceStruct2 = 0x166D648;
                    this.offsetInterfaceStruct3 = 0x166D628;
                    this.offsetPoke = 0x2FCEED;
                    break;
                case 0: //v1.3.0
                    this.offsetInterfaceStruct1 = 0x167BF6C;
                    this.offsetInterfaceStruct2 = 0x167BF38;
                    this.offsetInterfaceStruct3 = 0x167BF18;
                    this.offsetPoke = 0x300735;
                    break;
                default: //Latest GOG version
                    this.offsetInterfaceStruct1 = 0x167BF6C;
                    this.offsetInterfaceStruct2 = 0x167BF38;
                    this.offsetInterfaceStruct3 = 0x167BF18;
                    this.offsetPoke = 0x300735;
                    break;
            }
        }

        /// <summary>
        /// Read-only counterpart of Enable: walks the same chains but writes nothing, taking the
        /// field of view from Step5b rather than the Step5a address Enable hands to the routine.
        /// </summary>
        public override void UpdateValues()
        {
            this.UpdateOffsets();
            int id = Library.Process.ProcessFunctions.GetProcessID(this.ExeName);

            // With no matching process, Values keeps whatever it held before.
            if (id > 0)
            {
                System.IntPtr procHandle = Library.Process.ProcessFunctions.OpenProcess(Library.Process.ProcessFunctions.ProcessAccess.FullAccess, false, id);
                int baseAddress = Library.Process.ProcessFunctions.GetBaseAddress(id);

                //Main Menu
                byte[] ptr1 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(baseAddress + this.offsetInterfaceStruct1), 4);
                // The menu object's address is read once into ptr1; left and width sit at +0xD4
                // and +0xDC inside it.
                byte[] hudLeft = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetHUDLeft), 4);
                byte[] hudWidth = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetHUDWidth), 4);

                //Field-of-View
                byte[] ptr3 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(baseAddress + this.offsetInterfaceStruct3), 4);
                // Each read takes the previous 4 bytes as a 32-bit address, so one broken link
                // makes every later read use a wrong address.
                byte[] ptr3Step1 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToInt32(ptr3, 0) + this.offsetIs3Step1), 4);
                byte[] ptr3Step2 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToInt32(ptr3Step1, 0) + this.offsetIs3Step2), 4);
                byte[] ptr3Step3 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToInt32(ptr3Step2, 0) + this.offsetIs3Step3), 4);
                byte[] ptr3Step4 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToInt32(ptr3Step3, 0) + this.offsetIs3Step4), 4);
                byte[] ptr3Step5 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToInt32(ptr3Step4, 0) + this.offsetIs3Step5b), 4);
                float currentFieldOfView = System.BitConverter.ToSingle(ptr3Step5, 0);

                int left = System.BitConverter.ToInt32(hudLeft, 0);
                int width = System.BitConverter.ToInt32(hudWidth, 0);

                // Same order as ValuesTitles; the field of view keeps up to eight decimals and
                // drops trailing zeros.
                this.Values = new string[] { string.Format("{0}", left), string.Format("{0}", width), string.Format("{0:0.########}", currentFieldOfView) };
                Library.Process.ProcessFunctions.CloseMemory(procHandle);
            }
        }

        /// <summary>
        /// Order: pick layout and aspect ratio, write menu and subtitle layout, inject the routine
        /// once, then refresh the compared address and aspect ratio, which may change between
        /// calls.
        /// </summary>
        public override void Enable()
        {
            this.UpdateOffsets();
            int id = Library.Process.ProcessFunctions.GetProcessID(this.ExeName);

            if (id > 0)
            {
                // Set before any memory access, so it reads true even if later writes fail.
                this.Enabled = true;

                System.IntPtr procHandle = Library.Process.ProcessFunctions.OpenProcess(Library.Process.ProcessFunctions.ProcessAccess.FullAccess, false, id);
                int baseAddress = Library.Process.ProcessFunctions.GetBaseAddress(id);

                byte[] hudLeft;
                byte[] hudWidth;
                float aspectRatio;

                if (Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.AutoDetection.Equals(System.Windows.Forms.CheckState.Checked))
                {
                    Library.DetectDisplays.DetectDisplays displays = new Library.DetectDisplays.DetectDisplays();

                    // Setting 0 measures the game's own window; any other value takes the layout
                    // from DetectDisplays.
                    if (Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.ResolutionSetting.Equals(0u))
                    {
                        System.Drawing.Rectangle clientSize = Library.Process.ProcessFunctions.GetClientSize(id);
                        // A zero-sized client area falls back to left 0, full CorrectedX width and
                        // the CorrectedX/CorrectedY ratio.
                        if (clientSize.Width > 0 && clientSize.Height > 0)
                        {
                            // 3.75 is three 5:4 screens side by side: 5760/1080 (5.33) and
                            // 3840/1024 (3.75) pass, while 3840/1080 (3.56) fails.
                            if ((float)clientSize.Width / clientSize.Height >= 3.75f)
                            {
                                // For 5760 wide over 3 displays this gives 1920 for both values,
                                // so the HUD starts at the second display's left edge and covers
                                // one display.
                                int displayWidth = clientSize.Width / displays.DisplayCount;
                                hudLeft = System.BitConverter.GetBytes(displayWidth);
                                hudWidth = System.BitConverter.GetBytes(displayWidth);
                            }
                            else
                            {
                                hudLeft = System.BitConverter.GetBytes(clientSize.Left);
                                hudWidth = System.BitConverter.GetBytes(clientSize.Width);
                            }
                            // Aspect ratio of the whole client area, not of the narrowed HUD, so
                            // the field of view follows the full image.
                            aspectRatio = (float)clientSize.Width / clientSize.Height;
                        }
                        else
                        {
                            hudLeft = System.BitConverter.GetBytes(0);
                            hudWidth = System.BitConverter.GetBytes(Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.CorrectedX);
                            aspectRatio = (float)Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.CorrectedX / Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.CorrectedY;
                        }
                    }
                    else
                    {
                        hudLeft = System.BitConverter.GetBytes(displays.HUDLeft);
                        hudWidth = System.BitConverter.GetBytes(displays.HUDWidth);
                        aspectRatio = (float)displays.HorizontalResolution / displays.VerticalResolution;
                    }
                }
                else
                {
                    // Manual path: everything comes from saved settings.
                    int displayCount = Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.DisplayCount;
                    int normalX = Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.NormalX;
                    int correctedX = Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.CorrectedX;
                    // Example: NormalX 5760, CorrectedX 5880 and 3 displays give a HUD that starts
                    // at 1920 + 60 = 1980 and is 1920 wide. DisplayCount must be non-zero.
                    int displayWidth = normalX / displayCount;
                    int displayLeft = displayWidth + (correctedX - normalX) / 2;

                    // With one or two displays the HUD covers the full corrected width from 0;
                    // only three or more use one display-sized slice.
                    if (displayCount.Equals(1) || displayCount.Equals(2))
                    {
                        hudLeft = System.BitConverter.GetBytes(0);
                        hudWidth = System.BitConverter.GetBytes(correctedX);
                    }
                    else
                    {
                        hudLeft = System.BitConverter.GetBytes(displayLeft);
                        hudWidth = System.BitConverter.GetBytes(displayWidth);
                    }
                    // Both manual cases share the corrected resolution's ratio.
                    aspectRatio = (float)Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.CorrectedX / Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.CorrectedY;
                }

                //
                //Main Menu
                //
                byte[] ptr1 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(baseAddress + this.offsetInterfaceStruct1), 4);
                // These two reads yield object addresses; the same HUD width is then written at
                // +0xDC in each.
                byte[] buttonWidth = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetMenuButtonWidth), 4);
                byte[] textWidth = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetMenuTextWidth), 4);

                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetHUDLeft), hudLeft, 4);
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetHUDWidth), hudWidth, 4);
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(buttonWidth, 0) + this.offsetHUDWidth), hudWidth, 4);
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(textWidth, 0) + this.offsetHUDWidth), hudWidth, 4);

                //
                //Subtitle
                //
                byte[] ptr2 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(baseAddress + this.offsetInterfaceStruct2), 4);
                // The subtitle object is reached through one extra pointer at +0x8 and takes the
                // same left and width as the menu.
                byte[] subTitleTextAddress = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr2, 0) + this.offsetSubtitleText), 4);

                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(subTitleTextAddress, 0) + this.offsetHUDLeft), hudLeft, 4);
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(subTitleTextAddress, 0) + this.offsetHUDWidth), hudWidth, 4);

                if (initial)
                {
                    this.initial = false;

                    // The extra 100 bytes hold data after the 88-byte routine: limit at +96, the
                    // integer 2 at +100, aspect at +104, reference ratio at +108.
                    System.IntPtr codeCave = Library.Process.ProcessFunctions.AllocateMemory(procHandle, this.pokeCodeCave.Length + 100);

                    // On failed allocation nothing is injected and initial stays false, so later
                    // calls do not try again until Reset.
                    if (!codeCave.Equals(null) && !codeCave.Equals(System.IntPtr.Zero))
                    {
                        this.offsetCodeCave = (int)codeCave;
                        // The routine's fld and fild operands are absolute addresses, so they can
                        // only be filled in once the allocation's address is known.
                        byte[] limitAddress = System.BitConverter.GetBytes(this.offsetCodeCave + 96);
                        System.Buffer.BlockCopy(limitAddress, 0, this.pokeCodeCave, 24, 4);
                        byte[] twoAddress = System.BitConverter.GetBytes(this.offsetCodeCave + 100);
                        System.Buffer.BlockCopy(twoAddress, 0, this.pokeCodeCave, 39, 4);
                        System.Buffer.BlockCopy(twoAddress, 0, this.pokeCodeCave, 71, 4);
                        byte[] aspectRatioAddress = System.BitConverter.GetBytes(this.offsetCodeCave + 104);
                        System.Buffer.BlockCopy(aspectRatioAddress, 0, this.pokeCodeCave, 51, 4);
                        byte[] referenceAspectRatioAddress = System.BitConverter.GetBytes(this.offsetCodeCave + 108);
                        System.Buffer.BlockCopy(referenceAspectRatioAddress, 0, this.pokeCodeCave, 57, 4);
                        byte[] limitBytes = System.BitConverter.GetBytes(this.cutsceneFieldOfViewLimit);
                        // Written as a 4-byte integer because the routine loads it with fild; the
                        // limit and reference ratio are floats loaded with fld.
                        byte[] twoBytes = System.BitConverter.GetBytes(2);
                        byte[] referenceAspectRatioBytes = System.BitConverter.GetBytes(1.7777778f);
                        // The aspect ratio at +104 is written below on every Enable, not only
                        // here.
                        Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(this.offsetCodeCave + 96), limitBytes, limitBytes.Length);
                        Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(this.offsetCodeCave + 100), twoBytes, twoBytes.Length);
                        Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(this.offsetCodeCave + 108), referenceAspectRatioBytes, referenceAspectRatioBytes.Length);
                        // The jump at index 83 is five bytes long, so its displacement counts from
                        // cave+88; the target, patch site + 6, is the first byte after the six
                        // overwritten ones.
                        int returnJump = (baseAddress + this.offsetPoke + 6) - ((int)codeCave + 83 + 5);
                        byte[] returnJumpBytes = System.BitConverter.GetBytes(returnJump);
                        System.Buffer.BlockCopy(returnJumpBytes, 0, this.pokeCodeCave, 84, 4);
                        // The routine is written before the game's bytes are redirected, so the
                        // jump never lands on unwritten memory.
                        Library.Process.ProcessFunctions.WriteMemory(procHandle, codeCave, this.pokeCodeCave, this.pokeCodeCave.Length);

                        // The displacement counts from the end of the 5-byte jump at the patch
                        // site; the sixth byte stays 0x90.
                        int jumpToCodeCave = ((int)codeCave - (baseAddress + this.offsetPoke + 5));
                        byte[] jumpToCodeCaveBytes = System.BitConverter.GetBytes(jumpToCodeCave);
                        System.Buffer.BlockCopy(jumpToCodeCaveBytes, 0, this.pokeEnable, 1, 4);

                        Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(baseAddress + this.offsetPoke), this.pokeEnable, this.pokeEnable.Length);
                    }
                }

                // Walked again on every Enable, so the routine compares against the address as it
                // stands at this call.
                byte[] ptr3 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(baseAddress + this.offsetInterfaceStruct3), 4);
                byte[] ptr3Step1 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToInt32(ptr3, 0) + this.offsetIs3Step1), 4);
                byte[] ptr3Step2 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToInt32(ptr3Step1, 0) + this.offsetIs3Step2), 4);
                byte[] ptr3Step3 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToInt32(ptr3Step2, 0) + this.offsetIs3Step3), 4);
                byte[] ptr3Step4 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToInt32(ptr3Step3, 0) + this.offsetIs3Step4), 4);
                byte[] comparedAddress = System.BitConverter.GetBytes(System.BitConverter.ToInt32(ptr3Step4, 0) + this.offsetIs3Step5a);
                // Fills the cmp immediate at cave+14, so only the load from that address gets
                // rescaled.
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(this.offsetCodeCave + 14), comparedAddress, 4);

                //Aspect-Ratio
                byte[] aspectRatioBytes = System.BitConverter.GetBytes(aspectRatio);
                // Refreshed each time so a changed resolution reaches the routine without
                // injecting it again.
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(this.offsetCodeCave + 104), aspectRatioBytes, aspectRatioBytes.Length);

                Library.Process.ProcessFunctions.CloseMemory(procHandle);
            }
        }

        /// <summary>
        /// Puts layout back to left 0 and width CorrectedX rather than to values read before
        /// Enable.
        /// </summary>
        public override void Disable()
        {
            this.UpdateOffsets();
            int id = Library.Process.ProcessFunctions.GetProcessID(this.ExeName);

            if (id > 0)
            {
                System.IntPtr procHandle = Library.Process.ProcessFunctions.OpenProcess(Library.Process.ProcessFunctions.ProcessAccess.FullAccess, false, id);
                int baseAddress = Library.Process.ProcessFunctions.GetBaseAddress(id);

                int correctedX = Plugin.Warhammer_40000_Space_Marine.Properties.Settings.Default.CorrectedX;
                byte[] menuLeft = System.BitConverter.GetBytes(0);
                byte[] menuWidth = System.BitConverter.GetBytes(correctedX);

                //Main Menu
                byte[] ptr1 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(baseAddress + this.offsetInterfaceStruct1), 4);
                byte[] buttonWidth = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetMenuButtonWidth), 4);
                byte[] textWidth = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetMenuTextWidth), 4);

                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetHUDLeft), menuLeft, 4);
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr1, 0) + this.offsetHUDWidth), menuWidth, 4);
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(buttonWidth, 0) + this.offsetHUDWidth), menuWidth, 4);
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(textWidth, 0) + this.offsetHUDWidth), menuWidth, 4);

                //Subtitle
                byte[] ptr2 = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(baseAddress + this.offsetInterfaceStruct2), 4);
                byte[] subTitleTextAddress = Library.Process.ProcessFunctions.ReadMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(ptr2, 0) + this.offsetSubtitleText), 4);

                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(subTitleTextAddress, 0) + this.offsetHUDLeft), menuLeft, 4);
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(System.BitConverter.ToUInt32(subTitleTextAddress, 0) + this.offsetHUDWidth), menuWidth, 4);

                //Field-of-View
                Library.Process.ProcessFunctions.WriteMemory(procHandle, (System.IntPtr)(baseAddress + this.offsetPoke), this.pokeDisable, this.pokeDisable.Length);

                Library.Process.ProcessFunctions.CloseMemory(procHandle);
                // Sets initial back to true, so the next Enable allocates a new routine and
                // redirects the game bytes again.
                this.Reset();
            }
        }

        /// <summary>
        /// Besides the base reset, re-arms one-time injection for the next Enable.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.initial = true;
        }
    }
}
