/*
 * Attaches to the running UT3 process and reads or rewrites two float field-of-view values in its
 * memory. Each public method first calls UpdateOffsets. It then walks a pointer chain: module base
 * plus offsetBase, then plus offsetStep1, then plus offsetStep2, and from there reaches the two
 * FOV fields at offsetFov1 and offsetFov2. UpdateValues only reads the fields for display. Enable
 * scales them from a 4:3 base to the target aspect ratio. Disable writes 90 back and calls Reset.
 */
using Library.DetectDisplays;
using Library.Math;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using Plugin.Unreal_Tournament_3.Properties;
using System;
using System.Windows.Forms;

namespace Plugin.Unreal_Tournament_3
{
    [FixerPlugin("Unreal Tournament 3")]
    public class Unreal_Tournament_3 : BasePlugin, IFixer
    {
        /// <summary>
        /// Offset from the module base of the first pointer in the chain; it is set per game
        /// version by UpdateOffsets.
        /// </summary>
        private int offsetBase;
        private int offsetStep1;
        /// <summary>
        /// Set once to 0 in the constructor and never changed, so the third hop reads the pointer
        /// at exactly the address from the second hop.
        /// </summary>
        private int offsetStep2;
        private int offsetFov1;
        private int offsetFov2;

        /// <summary>
        /// Enable rewrites only when the current second FOV equals one of these three values; fov90
        /// is also the value Disable restores.
        /// </summary>
        private readonly float fov75 = 75;
        private readonly float fov80 = 80;
        private readonly float fov90 = 90;

        public Unreal_Tournament_3()
        {
            Name = "Unreal Tournament 3";
            TimerNeeded = 1;
            // The order of these titles must match the order of the Values array built in
            // UpdateValues.
            ValuesTitles = new string[3]
            {
                "Field-of-View 1",
                "Field-of-View 2",
                "Base Address"
            };
            Icon = Resources.Icon;
            ConfigurationForm = new Configuration();
            ExeName = "UT3";

            offsetStep2 = 0;
        }

        public override void UpdateOffsets()
        {
            // Case 0 and default set the same offsets, so any version other than 1 uses the first
            // table.
            switch (Settings.Default.GameVersion)
            {
                case 0:
                    offsetBase = 0x19FC7F4;
                    offsetStep1 = 0x30C;
                    offsetFov1 = 0x304;
                    offsetFov2 = 0x308;
                    break;
                case 1:
                    offsetBase = 0x18F6384;
                    offsetStep1 = 0x290;
                    offsetFov1 = 0x2FC;
                    offsetFov2 = 0x300;
                    break;
                default:
                    offsetBase = 0x19FC7F4;
                    offsetStep1 = 0x30C;
                    offsetFov1 = 0x304;
                    offsetFov2 = 0x308;
                    break;
            }
        }

        public override void UpdateValues()
        {
            UpdateOffsets();

            int processID = ProcessFunctions.GetProcessID(ExeName);

            if (processID > 0)
            {
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, processID);
                var baseAddress = ProcessFunctions.GetBaseAddress(processID);
                // Each pointer is read as 4 bytes and turned into an Int32, so the chain works
                // with 32-bit addresses.
                byte[] pointer = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetBase), 4);
                byte[] offset = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(pointer, 0) + offsetStep1), 4);
                byte[] step = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(offset, 0) + offsetStep2), 4);

                //FOV start
                byte[] fov1Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(step, 0) + offsetFov1), 4);
                byte[] fov2Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(step, 0) + offsetFov2), 4);
                float fov1 = BitConverter.ToSingle(fov1Bytes, 0);
                float fov2 = BitConverter.ToSingle(fov2Bytes, 0);
                //FOV end

                string baseAddressHex = baseAddress > 0 ? $"0x{baseAddress:X}" : string.Empty;
                // The positions match ValuesTitles. Floats show up to eight decimals, so 90 prints
                // as "90". The base address prints as hex, or empty when it is 0.
                Values = new[]
                {
                    $"{fov1:0.########}",
                    $"{fov2:0.########}",
                    baseAddressHex
                };

                // The handle is opened and closed only inside this branch, so nothing is held open
                // between calls.
                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        public override void Enable()
        {
            UpdateOffsets();

            int processID = ProcessFunctions.GetProcessID(ExeName);

            if (processID > 0)
            {
                // Enabled is set as soon as the process is found, even when the FOV check below
                // leaves memory unchanged.
                Enabled = true;

                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false, processID);
                var baseAddress = ProcessFunctions.GetBaseAddress(processID);
                byte[] pointer = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetBase), 4);
                byte[] offset = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(pointer, 0) + offsetStep1), 4);
                byte[] step = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(offset, 0) + offsetStep2), 4);

                //FOV start
                byte[] fov1Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(step, 0) + offsetFov1), 4);
                byte[] fov2Bytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(step, 0) + offsetFov2), 4);
                float fov1 = BitConverter.ToSingle(fov1Bytes, 0);
                float fov2 = BitConverter.ToSingle(fov2Bytes, 0);
                // The check compares floats exactly. Once a value has been scaled, for example to
                // something other than 75, 80 or 90, a later Enable leaves it as it is instead of
                // scaling it again.
                if (fov2.Equals(fov75) || fov2.Equals(fov80) || fov2.Equals(fov90))
                {
                    float finalFOV;
                    if (Settings.Default.AutoDetection.Equals(CheckState.Checked))
                    {
                        DetectDisplays detectDisplays = new DetectDisplays();
                        // The float cast comes before the division. A 1920x1080 display gives
                        // 1.777…, whereas integer division would give 1 and mean no scaling to
                        // widescreen.
                        finalFOV = MathFunctions.CalculateFOVDegrees(4f / 3, (float)detectDisplays.HorizontalResolution / detectDisplays.VerticalResolution, fov2);
                    }
                    else
                    {
                        // The manual aspect settings are divided the same way, with a float cast,
                        // so an aspect of 16 by 9 gives 1.777….
                        finalFOV = MathFunctions.CalculateFOVDegrees(4f / 3, (float)Settings.Default.AspectX / Settings.Default.AspectY, fov2);
                    }
                    byte[] fovBytes = BitConverter.GetBytes(finalFOV);
                    // The same scaled value goes to both FOV fields, so after Enable they are
                    // equal.
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(step, 0) + offsetFov1), fovBytes, fovBytes.Length);
                    ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(step, 0) + offsetFov2), fovBytes, fovBytes.Length);
                }
                //FOV end

                ProcessFunctions.CloseMemory(processHandle);
            }
        }

        public override void Disable()
        {
            UpdateOffsets();

            int processID = ProcessFunctions.GetProcessID(ExeName);

            if (processID > 0)
            {
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VmOperation | ProcessFunctions.ProcessAccess.VmRead | ProcessFunctions.ProcessAccess.VmWrite, false,
                                                           processID);
                var baseAddress = ProcessFunctions.GetBaseAddress(processID);
                byte[] pointer = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(baseAddress + offsetBase), 4);
                byte[] offset = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(pointer, 0) + offsetStep1), 4);
                byte[] step = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(offset, 0) + offsetStep2), 4);

                //FOV start
                byte[] fovBytes = BitConverter.GetBytes(fov90);
                // 90 is restored no matter whether the game held 75, 80 or 90 before Enable.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(step, 0) + offsetFov1), fovBytes, fovBytes.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(step, 0) + offsetFov2), fovBytes, fovBytes.Length);
                //FOV end

                ProcessFunctions.CloseMemory(processHandle);

                // Reset runs only when the process was found; if the game is not running, Disable
                // does nothing.
                Reset();
            }
        }
    }
}
