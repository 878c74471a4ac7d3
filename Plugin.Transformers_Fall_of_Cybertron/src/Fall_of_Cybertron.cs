/*
 * Corrects the game's field of view for the display's aspect ratio by patching the running game
 * process. Enable allocates a 0x100-byte block in the game, puts a routine at its start and the
 * routine's data 64 bytes in, then overwrites the code at BaseAddress + offsetPoke with a call
 * into that routine. Disable writes the original bytes back over the call. The routine saves the
 * incoming and the corrected FOV in the data block, and UpdateValues reads them from there for
 * display. Enable relies on offsetPoke, which UpdateOffsets sets.
 */
using System;
using Library;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using Library.DetectDisplays;
using Plugin.Transformers_Fall_of_Cybertron.Properties;

namespace Plugin.Transformers_Fall_of_Cybertron
{
    /// <summary>
    /// Settings read from the configuration form; only the game version is used here.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// Selects the patch offset in UpdateOffsets; any value other than 0 takes the default
        /// branch.
        /// </summary>
        int GameVersion { get; }
    }

    [FixerPlugin("Transformers Fall of Cybertron")]
    public class Transformers_Fall_of_Cybertron : BasePlugin, IFixer
    {
        #region Constructors

        public Transformers_Fall_of_Cybertron()
        {
            EnableOnLaunch = true;
            GameName = "Transformers: Fall of Cybertron";
            // Labels for Value1 to Value3 set in UpdateValues; the last two slots stay unlabeled.
            ValuesTitles = new[] { "Uncorrected Field-of-View", "Corrected Field-of-View", "Base Address", string.Empty, string.Empty };
            GameIcon = Resources.Icon;
            configurationForm = new Configuration();
            ConfigurationForm = (Configuration) configurationForm;

            //General Info
            ExeName          = "TFOC";
            WindowClass      = "LaunchUnrealUWindowsClient";
            WindowTitle      = "Transformers: Fall of Cybertron";

            //Pokes
            pokeEnable      = new byte[] { 0xE8, 0x00, 0x00, 0x00, 0x00,        //call    codecave
                0xD9, 0x99, 0x28, 0x03, 0x00, 0x00,                     //fstp    dword ptr [ecx+00000328]
                0xC3                                                 }; //ret

            // Bytes written back by Disable. Both arrays are 12 bytes long, so restoring them
            // covers the whole range the hook overwrote.
            pokeDisable     = new byte[] { 0xD9, 0x99, 0x28, 0x03, 0x00, 0x00,      //fstp    dword ptr [ecx+00000328]
                0xC3,                                                               //ret
                0xCC,                                                               //int     03
                0xCC,                                                               //int     03
                0xCC,                                                               //int     03
                0xCC,                                                               //int     03
                0xCC,                        };                                     //int     03

            // The routine is exactly 64 bytes, so it ends where the data block at
            // codeCaveEbpOffset begins. It computes 2*atan(tan(FOV/2) * target/source) and leaves
            // the result on the FPU stack for the hook's fstp to store. For example, FOV 90 with a
            // 21:9 target and the 16:9 source gives 2*atan(1.3125), about 105.4 degrees.
            pokeCodeCave    = new byte[] { 0x50,                                //push    eax
                0x55,                                                //push    ebp
                0xBD, 0x00, 0x00, 0x00, 0x00,                        //mov ebp, 00000000
                0xD9, 0x55, 0x14,  //fst dword ptr [ebp+14]          - old field of view
                0xD9, 0xEB,        //fldpi
                0xDB, 0x45, 0x08,  //fild dword ptr [ebp+08]         - 180
                0xDE, 0xF9,        //fdivp ST(1), ST                 - pi/180
                0xD9, 0xC9,        //fxch ST(1)
                0xDE, 0xC9,        //fmulp ST(1), ST                 - FOV*pi/180
                0xDB, 0x45, 0x04,  //fild dword ptr [ebp+04]         - 2
                0xDE, 0xF9,        //fdivp ST(1), ST                 - FOV*pi/360

                //Source Aspect Ratio setting

                0xD9, 0xF2,        //fptan                           - tan(FOV*pi/360), 1.0
                0xDD, 0xD8,        //fstp ST(0)                      - tan(FOV*pi/360)
                0xD9, 0x45, 0x0C,  //fld dword ptr [ebp+0C]          - TargetAspectRatio
                0xD9, 0x45, 0x10,  //fld dword ptr [ebp+10]          - SourceAspectRatio
                0xDE, 0xF9,        //fdivp ST(1), ST                 - TargetAspectRatio/SourceAspectRatio
                0xDE, 0xC9,        //fmulp ST(1), ST
                0xD9, 0xE8,        //fld1
                0xD9, 0xF3,        //fpatan                          - atan
                0xDB, 0x45, 0x04,  //fild dword ptr [ebp+04]         - 2
                0xDE, 0xC9,        //fmulp ST(1), ST
                0xDB, 0x45, 0x08,  //fild dword ptr [ebp+08]         - 180
                0xD9, 0xEB,        //fldpi
                0xDE, 0xF9,        //fdivp ST(1), ST                 - 180/pi
                0xDE, 0xC9,        //fmulp ST(1), ST

                //Corrected FOV result
                0xD9, 0x55, 0x18,  //fst dword ptr [ebp+18]          (Store in new field of view)

                0x5D,              //pop ebp
                0x58,              //pop eax
                0xC3  };           //ret 
        }

        #endregion

        #region Variables

        private IConfiguration configurationForm;
        private int offsetPoke;
        private byte[] pokeEnable;
        private byte[] pokeDisable;
        private int offsetCodeCave;
        private byte[] pokeCodeCave;

        /// <summary>
        /// Offset from the block start to the data the routine addresses through ebp; the fields
        /// below are offsets from there.
        /// </summary>
        private readonly int codeCaveEbpOffset = 64;
        private readonly int addToEbpConst2 = 4;
        private readonly int addToEbpConst180 = 8;
        private readonly int addToEbpTargetAspectRatio = 12;
        private readonly int addToEbpSourceAspectRatio = 16;
        private readonly int addToEbpOldFieldOfView = 20;
        /// <summary>
        /// The routine stores the incoming FOV at +20 and the corrected FOV at +24.
        /// </summary>
        private readonly int addToEbpNewFieldOfView = 24;

        #endregion

        #region Methods

        public override void UpdateOffsets()
        {
            // Both branches currently give the same offset.
            switch (configurationForm.GameVersion)
            {
                case 0: //1.0-1.02
                    offsetPoke = 5496930;
                    break;
                default:
                    offsetPoke = 5496930;
                    break;
            }
        }

        public override void UpdateValues()
        {
            base.UpdateValues();

            // Reads the values the routine saved on its most recent run.
            var fov = ProcessFunctions.ReadMemory<float>(ProcessHandle, (IntPtr)offsetCodeCave + codeCaveEbpOffset +
                                                                        addToEbpOldFieldOfView);

            var newFov = ProcessFunctions.ReadMemory<float>(ProcessHandle, (IntPtr)offsetCodeCave + codeCaveEbpOffset +
                                                                        addToEbpNewFieldOfView);
            // Readings of zero or less are shown as N/A; shown values have at most eight decimal
            // places.
            Value1 = (fov > 0f) ? string.Format("{0:0.########}", fov) : "N/A";
            Value2 = (newFov > 0f) ? string.Format("{0:0.########}", newFov) : "N/A";
            Value3 = BaseAddress > 0 ? string.Format("0x{0:X}", BaseAddress) : "N/A";
        }

        public override void Enable()
        {
            base.Enable();

            //CodeCave
            offsetCodeCave = (int)ProcessFunctions.AllocateMemory<IntPtr>(ProcessHandle, 0x100);
            var codeCave = offsetCodeCave + codeCaveEbpOffset;
            // If allocation returned 0, nothing is patched. Otherwise the data block address goes
            // into the mov ebp operand, the four zero bytes at index 3 of the routine.
            if (offsetCodeCave != 0)  //SUCCESS
            {
                /* Make CodeCave */
                ProcessFunctions.BlockCopy(codeCave, pokeCodeCave, 3);
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)codeCave + addToEbpConst2, 2);
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)codeCave + addToEbpConst180, 180);
                // The source ratio is 16:9; with a 16:9 display the target ratio is the same and
                // the FOV is left unchanged.
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)codeCave + addToEbpSourceAspectRatio, 1.7777778f);
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)codeCave + addToEbpTargetAspectRatio, DetectDisplays.AspectRatio);
                // The data and the routine are written before the hook, so the game never calls an
                // incomplete routine.
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)offsetCodeCave, pokeCodeCave);

                // A call's operand is relative to the next instruction, 5 bytes past the call. A
                // call at 0x9000 to a block at 0x10000 gets 0x10000 - 0x9005 = 0x6FFB.
                var toOriginalAsm = BaseAddress + offsetPoke + 5;
                var offsetJumpTo = offsetCodeCave - toOriginalAsm;

                // Fills the call operand at index 1, right after the call opcode.
                ProcessFunctions.BlockCopy(offsetJumpTo, pokeEnable, 1);
                ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetPoke, pokeEnable);
            }
        }

        public override void Disable()
        {
            base.Disable();
            // Only the hooked bytes are restored; the allocated block is not freed here.
            ProcessFunctions.WriteMemory(ProcessHandle, (IntPtr)BaseAddress + offsetPoke, pokeDisable);
        }

        #endregion
    }
}
