/*
 * Patches the running Wolf2 process so that two 4-byte slots in gamex86.dll point at a newly
 * allocated 8-byte block holding the chosen aspect-ratio floats, and puts the saved slot contents
 * back on disable. UpdateOffsets picks the module-relative offsets and patch bytes, and
 * UpdateValues, Enable and Disable each call it first. Each then finds the process and module,
 * opens a handle, reads or writes at module address plus offset, and closes the handle. Enable
 * saves the original slot bytes for Disable to restore. The initial flag lets Enable patch once
 * until Disable or Reset sets it back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Library;
using Library.DetectDisplays;
using Library.Math;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;

namespace Plugin.Wolfenstein
{
    [FixerPlugin("Wolfenstein")]
    public class Wolfenstein : BasePlugin, IFixer
    {
        /// <summary>
        /// Module whose load address is the base for all three offsets; the process base address is
        /// only shown, never used for patching.
        /// </summary>
        private string moduleName;

        /// <summary>
        /// Offsets are relative to the module address, not the process base, and are filled in by
        /// UpdateOffsets.
        /// </summary>
        private int offsetPoke;
        private int offsetWidth;
        private int offsetHeight;

        /// <summary>
        /// Enable writes pokeEnable at offsetPoke and Disable writes pokeDisable there; both are
        /// two bytes, so disabling covers exactly the bytes enabling changed.
        /// </summary>
        private byte[] pokeEnable;
        private byte[] pokeDisable;
        /// <summary>
        /// Hold the 4-byte contents of the width and height slots as they were before Enable
        /// redirected them, so Disable can write them back.
        /// </summary>
        private byte[] originalWidthPointer = new byte[4];
        private byte[] originalHeightPointer = new byte[4];

        /// <summary>
        /// Stays true until Enable has patched; this stops a second Enable from allocating another
        /// block and from saving the redirected pointers as the originals.
        /// </summary>
        private bool initial = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="Wolfenstein"/> class.
        /// </summary>
        public Wolfenstein()
        {
            Name = "Wolfenstein";
            // Titles match by index the three entries UpdateValues puts in Values.
            ValuesTitles = new string[] { "X/Y", "Base Address", "Module Address" };
            Icon = Properties.Resources.Icon;

            ConfigurationForm = new Configuration();
            ExeName = "Wolf2";
            moduleName = "gamex86.dll";
        }

        /// <summary>
        /// Updates the offsets.
        /// </summary>
        public override void UpdateOffsets()
        {
            // Both branches assign identical values, so every GameVersion setting yields the same
            // offsets and patch bytes.
            switch (Properties.Settings.Default.GameVersion)
            {
                case 0:
                    offsetPoke = 0x6E036;
                    offsetWidth = 0x6E03C;
                    offsetHeight = 0x6E044;
                    pokeEnable = new byte[] { 0x90, 0x90 };
                    pokeDisable = new byte[] { 0x76, 0x12 };
                    break;
                default:
                    offsetPoke = 0x6E036;
                    offsetWidth = 0x6E03C;
                    offsetHeight = 0x6E044;
                    pokeEnable = new byte[] { 0x90, 0x90 };
                    pokeDisable = new byte[] { 0x76, 0x12 };
                    break;
            }
        }

        /// <summary>
        /// Updates the plugin values.
        /// </summary>
        public override void UpdateValues()
        {
            // Refreshed on every call so a changed GameVersion setting is picked up.
            UpdateOffsets();

            int processID = ProcessFunctions.GetProcessID(ExeName);
            // If the process or module is not found, Values keeps its previous contents.
            if (processID > 0)
            {
                int moduleAddress = ProcessFunctions.GetModuleAddress(processID, moduleName);
                if (moduleAddress > 0)
                {
                    IntPtr processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.FullAccess, false, processID);
                    int baseAddress = ProcessFunctions.GetBaseAddress(processID);

                    // Each slot holds a 32-bit address rather than the value itself, so this read
                    // fetches the address.
                    byte[] widthAddressValue = ProcessFunctions.ReadMemory(processHandle, (IntPtr)moduleAddress + offsetWidth, sizeof(float));
                    byte[] heightAddressValue = ProcessFunctions.ReadMemory(processHandle, (IntPtr)moduleAddress + offsetHeight, sizeof(float));

                    // This read dereferences that address to get the float; after Enable it reads
                    // from the allocated block, showing the ratio written there.
                    widthAddressValue = ProcessFunctions.ReadMemory(processHandle, (IntPtr)BitConverter.ToInt32(widthAddressValue, 0), sizeof(float));
                    heightAddressValue = ProcessFunctions.ReadMemory(processHandle, (IntPtr)BitConverter.ToInt32(heightAddressValue, 0), sizeof(float));

                    float x = BitConverter.ToSingle(widthAddressValue, 0);
                    float y = BitConverter.ToSingle(heightAddressValue, 0);

                    string baseAddressString;
                    if (baseAddress > 0)
                    {
                        // A base address of zero or less is shown as an empty string.
                        baseAddressString = string.Format("0x{0:X}", baseAddress);
                    }
                    else
                    {
                        baseAddressString = string.Empty;
                    }

                    string moduleAddressString;
                    if (moduleAddress > 0)
                    {
                        moduleAddressString = string.Format("0x{0:X}", moduleAddress);
                    }
                    else
                    {
                        moduleAddressString = string.Empty;
                    }

                    // For example, width 16 and height 9 give "16/9".
                    Values = new string[] { string.Format("{0}/{1}", x, y), baseAddressString, moduleAddressString };

                    ProcessFunctions.CloseMemory(processHandle);
                }
            }
        }

        /// <summary>
        /// Enables the fix.
        /// </summary>
        public override void Enable()
        {
            UpdateOffsets();

            int processID = ProcessFunctions.GetProcessID(ExeName);
            if (processID > 0)
            {
                int moduleAddress = ProcessFunctions.GetModuleAddress(processID, moduleName);
                if (moduleAddress > 0)
                {
                    // Later calls do nothing until Disable or Reset sets initial back to true.
                    if (initial)
                    {
                        Enabled = true;

                        IntPtr processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.FullAccess, false, processID);

                        // The slots must be saved before they are overwritten below, because
                        // Disable restores exactly these bytes.
                        originalWidthPointer = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(moduleAddress + offsetWidth), sizeof(int));
                        originalHeightPointer = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(moduleAddress + offsetHeight), sizeof(int));

                        // The width float goes at codeCave and the height float at codeCave + 4;
                        // the pointers are built as 32-bit ints to fit the 4-byte slots.
                        IntPtr codeCave = ProcessFunctions.AllocateMemory(processHandle, 8);
                        byte[] codeCaveWidth = BitConverter.GetBytes((int)codeCave);
                        byte[] codeCaveHeight = BitConverter.GetBytes((int)codeCave + 4);

                        PointF size = new PointF();
                        if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
                        {
                            DetectDisplays detectDisplays = new DetectDisplays();
                            // Reduces the desktop resolution by its greatest common divisor:
                            // 1920x1080 has gcd 120, giving 16 and 9.
                            int gcd = MathFunctions.GreatestCommonDivisor(detectDisplays.HorizontalResolution, detectDisplays.VerticalResolution);
                            size.X = (float)detectDisplays.HorizontalResolution / gcd;
                            size.Y = (float)detectDisplays.VerticalResolution / gcd;
                        }
                        else
                        {
                            // With auto detection off, the ratio comes from the stored
                            // AspectRatio, AspectX and AspectY settings.
                            size = MathFunctions.GetAspectRatioPoints(Properties.Settings.Default.AspectRatio, Properties.Settings.Default.AspectX, Properties.Settings.Default.AspectY);
                        }

                        byte[] x = BitConverter.GetBytes(size.X);
                        byte[] y = BitConverter.GetBytes(size.Y);

                        // Both floats are written before the slots are redirected, so the block
                        // already holds values when the game is pointed at it.
                        ProcessFunctions.WriteMemory(processHandle, codeCave, x, x.Length);
                        ProcessFunctions.WriteMemory(processHandle, (IntPtr)((int)codeCave + 4), y, y.Length);

                        ProcessFunctions.WriteMemory(processHandle, (IntPtr)(moduleAddress + offsetPoke), pokeEnable, pokeEnable.Length);
                        ProcessFunctions.WriteMemory(processHandle, (IntPtr)(moduleAddress + offsetWidth), codeCaveWidth, codeCaveWidth.Length);
                        ProcessFunctions.WriteMemory(processHandle, (IntPtr)(moduleAddress + offsetHeight), codeCaveHeight, codeCaveHeight.Length);

                        ProcessFunctions.CloseMemory(processHandle);
                        initial = false;
                    }
                }
            }
        }

        /// <summary>
        /// Disables the fix.
        /// </summary>
        public override void Disable()
        {
            UpdateOffsets();

            int processID = ProcessFunctions.GetProcessID(ExeName);
            if (processID > 0)
            {
                int moduleAddress = ProcessFunctions.GetModuleAddress(processID, moduleName);
                if (moduleAddress > 0)
                {
                    IntPtr processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.FullAccess, false, processID);

                    // Undoes all three writes Enable made: the patch bytes and both redirected
                    // pointers.
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(moduleAddress + offsetPoke), pokeDisable, pokeDisable.Length);
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(moduleAddress + offsetWidth), originalWidthPointer, originalWidthPointer.Length);
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(moduleAddress + offsetHeight), originalHeightPointer, originalHeightPointer.Length);

                    ProcessFunctions.CloseMemory(processHandle);

                    // Sets initial back to true so the next Enable patches again.
                    Reset();
                }
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            initial = true;
        }
    }
}
