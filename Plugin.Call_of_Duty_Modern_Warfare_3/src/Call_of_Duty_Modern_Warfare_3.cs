/*
 * Patches a running game's memory so its aspect ratio and HUD layout fit a wider display span, and
 * can put them back. The selected game version picks the executable name and two absolute offsets
 * from the module base. Every other address is a fixed offset added to or subtracted from the HUD
 * offset. UpdateValues, Enable and Disable each call UpdateOffsets first, then find the process by
 * name, open a handle, build addresses from the base address and close the handle when done.
 * Enable takes edge positions and scale factors from detected displays or saved settings, and
 * Disable writes single-screen values to the same slots.
 */
using System;
using Library.DetectDisplays;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using Plugin.Call_of_Duty_Modern_Warfare_3.Properties;
using System.Windows.Forms;




namespace Plugin.Call_of_Duty_Modern_Warfare_3
{
    /// <summary>
    /// Registers the class as a fixer under this title. The constructor sets the display Name on
    /// its own, with a colon, so the two strings differ.
    /// </summary>
    [FixerPlugin("Call of Duty Modern Warfare 3")]
    public class Call_of_Duty_Modern_Warfare_3 : BasePlugin, IFixer
    {
        /// <summary>
        /// Absolute offset from the module base address, set per game version by UpdateOffsets. The
        /// aspect ratio float lives here; UpdateValues reads it, and Enable and Disable write it.
        /// </summary>
        private int offsetAspectRatio;
        /// <summary>
        /// Absolute offset from the module base, set by UpdateOffsets. Every HUD edge and scale
        /// address is this value plus or minus one of the relative offsets below, so changing it
        /// moves all of them together.
        /// </summary>
        private int offsetLeftHUD;
        /// <summary>
        /// Relative offsets applied to offsetLeftHUD, fixed in the constructor and the same for
        /// every game version. They form four groups (main, Unknown1, Unknown2, Obj), each with a
        /// left and right edge slot and four scale slots. Some groups are subtracted from the HUD
        /// offset and others added, as each write shows.
        /// </summary>
        private int offsetRightHUD,
            offsetScaleH1,
            offsetScaleH2,
            offsetScaleV1,
            offsetScaleV2,

            offsetUnknown1LeftHUD,
            offsetUnknown1RightHUD,
            offsetScaleUnknown1H1,
            offsetScaleUnknown1H2,
            offsetScaleUnknown1V1,
            offsetScaleUnknown1V2,

            offsetUnknown2LeftHUD,
            offsetUnknown2RightHUD,
            offsetScaleUnknown2H1,
            offsetScaleUnknown2H2,
            offsetScaleUnknown2V1,
            offsetScaleUnknown2V2,

            offsetObjLeftHUD,
            offsetObjRightHUD,
            offsetScaleObjH1,
            offsetScaleObjH2,
            offsetScaleObjV1,
            offsetScaleObjV2;
        /// <summary>
        /// Used for both scale factors: Enable and Disable compute mainHUDV / vertical and vertical
        /// / mainHUDV, so a vertical of 480 gives 1 for both.
        /// </summary>
        private readonly float mainHUDV = 480;

        /// <summary>
        /// Sets presentation data and the relative offsets only. The version-dependent offsets and
        /// ExeName stay unset until UpdateOffsets runs.
        /// </summary>
        public Call_of_Duty_Modern_Warfare_3()
        {
            Name = "Call of Duty: Modern Warfare 3";
            // Three titles, matching the three-entry Values array that UpdateValues fills. The
            // last entry of each is empty.
            ValuesTitles = new[] { "Aspect-Ratio", "Base Address", string.Empty };
            Icon = Resources.Icon;
            ConfigurationForm = new Configuration();

            // These values do not depend on the game version; the sign each write uses decides the
            // direction. For example, Unknown1 edges sit below the HUD offset (left at -0x78,
            // right at -0x70), while Unknown2 edges sit above it (left at +0x70, right at +0x78).
            offsetRightHUD = 0x8;
            offsetScaleH1 = 0x44;
            offsetScaleH2 = 0x54;
            offsetScaleV1 = 0x48;
            offsetScaleV2 = 0x58;

            offsetUnknown1LeftHUD = 0x78;
            offsetUnknown1RightHUD = 0x70;

            // Unknown1 scale slots are subtracted from the HUD offset, like the main group. The
            // Unknown2 and Obj scale slots further down are added.
            offsetScaleUnknown1H1 = 0xBC;
            offsetScaleUnknown1H2 = 0xCC;
            offsetScaleUnknown1V1 = 0xC0;
            offsetScaleUnknown1V2 = 0xD0;

            offsetUnknown2LeftHUD = 0x70;
            offsetUnknown2RightHUD = 0x78;

            offsetScaleUnknown2H1 = 0x2C;
            offsetScaleUnknown2H2 = 0x1C;
            offsetScaleUnknown2V1 = 0x28;
            offsetScaleUnknown2V2 = 0x18;

            offsetObjLeftHUD = 0xE0;
            offsetObjRightHUD = 0xE8;

            offsetScaleObjH1 = 0x9C;
            offsetScaleObjH2 = 0x8C;
            offsetScaleObjV1 = 0x98;
            offsetScaleObjV2 = 0x88;
        }

        /// <summary>
        /// Maps Settings.Default.GameVersion to the executable name and the two absolute offsets.
        /// Versions 6 to 9 target iw5sp and versions 0 to 5 target iw5mp. It must run before
        /// GetProcessID because ExeName is read right after, and every public method here calls it
        /// first, so a version change in settings takes effect on the next call.
        /// </summary>
        public override void UpdateOffsets()
        {
            switch (Settings.Default.GameVersion)
            {
                case 9:
                    ExeName = "iw5sp";
                    offsetAspectRatio = 4799120;
                    offsetLeftHUD = 6759328;
                    break;
                case 8:
                    ExeName = "iw5sp";
                    offsetAspectRatio = 4803216;
                    offsetLeftHUD = 6763432;
                    break;
                case 7:
                    ExeName = "iw5sp";
                    offsetAspectRatio = 4803344;
                    offsetLeftHUD = 6763560;
                    break;
                case 6:
                    ExeName = "iw5sp";
                    offsetAspectRatio = 4807440;
                    offsetLeftHUD = 6767656;
                    break;
                case 5:
                    ExeName = "iw5mp";
                    offsetAspectRatio = 5208752;
                    offsetLeftHUD = 15945128;
                    break;
                case 4:
                    ExeName = "iw5mp";
                    offsetAspectRatio = 5208880;
                    offsetLeftHUD = 15945192;
                    break;
                // Versions 3 and 4 share the aspect ratio offset and differ only in the HUD offset
                // (15945208 against 15945192).
                case 3:
                    ExeName = "iw5mp";
                    offsetAspectRatio = 5208880;
                    offsetLeftHUD = 15945208;
                    break;
                case 2:
                    ExeName = "iw5mp";
                    offsetAspectRatio = 5221168;
                    offsetLeftHUD = 15957752;
                    break;
                case 1:
                    ExeName = "iw5mp";
                    offsetAspectRatio = 5221296;
                    offsetLeftHUD = 15957928;
                    break;
                case 0:
                    ExeName = "iw5mp";
                    offsetAspectRatio = 5222064;
                    offsetLeftHUD = 15960168;
                    break;
                // Any value outside 0 to 9, such as -1 or 10, gets the same executable and offsets
                // as version 0.
                default:
                    ExeName = "iw5mp";
                    offsetAspectRatio = 5222064;
                    offsetLeftHUD = 15960168;
                    break;
            }
        }
        /// <summary>
        /// Reads the current aspect ratio from the game and publishes it, together with the base
        /// address, in Values. When no process is found (id not above zero), Values is left
        /// unchanged and keeps the previous readout.
        /// </summary>
        public override void UpdateValues()
        {
            UpdateOffsets();

            // Looks up the process by the name UpdateOffsets just set. An id of zero or less skips
            // all memory access.
            var id = ProcessFunctions.GetProcessID(ExeName);

            if (id > 0)
            {
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.AllAccess, false,
                                                                 id);

                var baseAddress = ProcessFunctions.GetBaseAddress(id);
                // Reads four bytes at base plus offsetAspectRatio and turns them into a
                // single-precision float in machine byte order.
                var ratio = BitConverter.ToSingle(ProcessFunctions.ReadMemory(processHandle,
                                                                              (IntPtr) (baseAddress + offsetAspectRatio),
                                                                              0x04), 0);

                // A zero base address shows as an empty string instead of 0x0. Any other address
                // shows as uppercase hex, so 4194304 becomes 0x400000.
                var baseAddressHex = baseAddress > 0 ? string.Format("0x{0:X}", baseAddress) : string.Empty;
                // The format keeps up to eight decimals and drops trailing zeros, so 1.5 shows as
                // 1.5 and 5.3333335 keeps its digits.
                Values = new[] { string.Format("{0:0.########}", ratio), baseAddressHex, string.Empty };

                ProcessFunctions.CloseMemory(processHandle);
            }
        }
        /// <summary>
        /// Writes the widened aspect ratio, the HUD edges and the scale factors into the game. If
        /// the process is not found, Enabled is not set and nothing is written.
        /// </summary>
        public override void Enable()
        {
            UpdateOffsets();

            var id = ProcessFunctions.GetProcessID(ExeName);

            if (id > 0)
            {
                // Set as soon as the process is found, before any write.
                Enabled = true;
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.AllAccess, false,
                                                                 id);

                var baseAddress = ProcessFunctions.GetBaseAddress(id);

                float horizontal;
                float vertical;
                byte[] hudLeftBytes;
                byte[] hudRightBytes;

                // With auto detection, edges and resolution come from DetectDisplays. Otherwise
                // the saved NormalX, CorrectedX, CorrectedY and DisplayCount settings are used.
                if (Settings.Default.AutoDetection.Equals(CheckState.Checked))
                {
                    var detectDisplays = new DetectDisplays();
                    // HUDLeft and HUDLeft + HUDWidth are converted to float and then to four-byte
                    // arrays, the form WriteMemory takes.
                    hudLeftBytes = BitConverter.GetBytes(Convert.ToSingle(detectDisplays.HUDLeft));
                    hudRightBytes = BitConverter.GetBytes(Convert.ToSingle(detectDisplays.HUDLeft + detectDisplays.HUDWidth));
                    // The cast before dividing keeps the ratio fractional: 5760 / 1080 gives
                    // 5.3333335 instead of 5.
                    horizontal = (float) detectDisplays.HorizontalResolution/detectDisplays.VerticalResolution;
                    vertical = detectDisplays.VerticalResolution;
                }
                else
                {
                    // DisplayCount chooses the branch below. NormalX sets the HUD edges, and
                    // CorrectedX and CorrectedY set the ratio and scales.
                    var displayCount = Settings.Default.DisplayCount;
                    var normalHorizontal = Convert.ToSingle(Settings.Default.NormalX);
                    var correctedHorizontal = Convert.ToSingle(Settings.Default.CorrectedX);
                    var correctedVertical = Convert.ToSingle(Settings.Default.CorrectedY);
                    // The ratio uses the corrected span, so bezel width counts toward it. For
                    // example, 6056 / 1080 = 5.6074076.
                    horizontal = correctedHorizontal/correctedVertical;
                    vertical = correctedVertical;
                    // With one or two displays, the HUD spans from 0 to NormalX with no offset for
                    // bezels.
                    if (displayCount.Equals(1) || displayCount.Equals(2))
                    {
                        hudLeftBytes = BitConverter.GetBytes(0f);
                        hudRightBytes = BitConverter.GetBytes(normalHorizontal);
                    }
                    else
                    {
                        // Spans of three or more: the HUD is placed on the middle display. NormalX
                        // is the whole span without bezels. With NormalX 5760, CorrectedX 6056 and
                        // 3 displays, start = 148, slice = 1920, so left = 2068 and right = 3988.
                        var hudWidth = normalHorizontal/displayCount;
                        // Only one slice is skipped whatever the count. With four displays, the
                        // left edge lands at NormalX/4 plus half the bezel difference, the start
                        // of the second display.
                        var hudLeft = hudWidth + (correctedHorizontal - normalHorizontal)/2;

                        hudLeftBytes = BitConverter.GetBytes(hudLeft);
                        hudRightBytes = BitConverter.GetBytes(hudLeft + hudWidth);
                    }
                }
                // The aspect ratio goes in as four float bytes at the version's absolute offset.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetAspectRatio),
                        BitConverter.GetBytes(horizontal), 0x04);

                // H and V are reciprocals around mainHUDV. A vertical of 1080 gives H = 480/1080 ≈
                // 0.44444445 and V = 1080/480 = 2.25.
                var H = mainHUDV/vertical;
                var V = vertical/mainHUDV;

                byte[] scaleH;
                // For versions 5 to 7 with Crosshair unchecked, every slot that would take H gets
                // zero instead, and V is unaffected. Other versions ignore the Crosshair setting.
                if (Settings.Default.GameVersion >= 5 && Settings.Default.GameVersion <= 7 &&
                    Settings.Default.Crosshair.Equals(CheckState.Unchecked))
                {
                    scaleH = BitConverter.GetBytes(0f);
                }
                else
                {
                    scaleH = BitConverter.GetBytes(H);
                }
                var scaleV = BitConverter.GetBytes(V);

                // Each hudLeftBytes/hudRightBytes pair below writes one HUD region's left and right
                // edges, in the order main, Unknown1, Unknown2, Obj.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetLeftHUD),
                                                 hudLeftBytes, hudLeftBytes.Length);
                // offsetRightHUD (0x8) puts the main right edge eight bytes after the main left
                // edge.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD + offsetRightHUD),
                                                 hudRightBytes, hudRightBytes.Length);
                
                // The Unknown1 offsets are subtracted: the left edge sits 0x78 below the HUD
                // offset and the right edge 0x70 below it, still eight bytes apart with left
                // first.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD - offsetUnknown1LeftHUD),
                                                 hudLeftBytes, hudLeftBytes.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr)(baseAddress + offsetLeftHUD - offsetUnknown1RightHUD), hudRightBytes,
                                                 hudRightBytes.Length);
                
                // The Unknown2 offsets are added, so this pair lies above the HUD offset, at +0x70
                // and +0x78.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD + offsetUnknown2LeftHUD),
                                                 hudLeftBytes, hudLeftBytes.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr)(baseAddress + offsetLeftHUD + offsetUnknown2RightHUD), hudRightBytes,
                                                 hudRightBytes.Length);
                
                // The Obj edges are also added, at 0xE0 and 0xE8 above the HUD offset.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD + offsetObjLeftHUD),
                                                 hudLeftBytes, hudLeftBytes.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD + offsetObjRightHUD), hudRightBytes,
                                                 hudRightBytes.Length);
                
                // Scale slots follow the same grouping: H1 and V1 take scaleH, H2 and V2 take
                // scaleV.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD - offsetScaleH1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleH2),
                                                 scaleV, scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD - offsetScaleV1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleV2),
                                                 scaleV, scaleV.Length);
                
                // Unknown1 scale slots lie between 0xBC and 0xD0 below the HUD offset, further
                // down than the main group's 0x44 to 0x58.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD - offsetScaleUnknown1H1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD - offsetScaleUnknown1H2),
                                                 scaleV, scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD - offsetScaleUnknown1V1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD - offsetScaleUnknown1V2),
                                                 scaleV, scaleV.Length);
                
                // The Unknown2 scale offsets are added, and H1 (0x2C) sits above H2 (0x1C), the
                // reverse of the main group's order. H1 still takes scaleH.
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr)(baseAddress + offsetLeftHUD + offsetScaleUnknown2H1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr)(baseAddress + offsetLeftHUD + offsetScaleUnknown2H2), scaleV,
                                                 scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr)(baseAddress + offsetLeftHUD + offsetScaleUnknown2V1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr)(baseAddress + offsetLeftHUD + offsetScaleUnknown2V2), scaleV,
                                                 scaleV.Length);
                
                // The Obj scale slots also sit above the HUD offset, with H1 (0x9C) higher than H2
                // (0x8C), like the Unknown2 group.
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD + offsetScaleObjH1),
                                                 scaleH, scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD + offsetScaleObjH2),
                                                 scaleV, scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD + offsetScaleObjV1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetLeftHUD + offsetScaleObjV2), scaleV,
                                                 scaleV.Length);
                
                // The handle is closed only on this path; no handle is opened when the process is
                // missing.
                ProcessFunctions.CloseMemory(processHandle);
            }
        }
        /// <summary>
        /// Writes single-screen values into the same eight edge slots and sixteen scale slots that
        /// Enable writes, then calls Reset. If the process is not found, nothing happens, including
        /// the Reset call.
        /// </summary>
        public override void Disable()
        {
            UpdateOffsets();

            var id = ProcessFunctions.GetProcessID(ExeName);

            if (id > 0)
            {
                var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.AllAccess, false,
                                                                 id);
                var baseAddress = ProcessFunctions.GetBaseAddress(id);

                // The left edge is always set back to zero. The right edge becomes the full
                // horizontal width below.
                var hudLeftBytes = BitConverter.GetBytes(0f);
                float vertical;
                byte[] hudRightBytes;

                if (Settings.Default.AutoDetection.Equals(CheckState.Checked))
                {
                    var detectDisplays = new DetectDisplays();
                    // Auto detection sets the right edge to the full detected horizontal
                    // resolution, not the HUD width that Enable used.
                    hudRightBytes = BitConverter.GetBytes(Convert.ToSingle(detectDisplays.HorizontalResolution));
                    vertical = detectDisplays.VerticalResolution;
                }
                else
                {
                    hudRightBytes = BitConverter.GetBytes(Convert.ToSingle(Settings.Default.CorrectedX));
                    vertical = Settings.Default.CorrectedY;
                }

                // Scale factors are computed as in Enable but without the Crosshair check, so the
                // H1 and V1 slots always get mainHUDV / vertical here.
                var H = mainHUDV/vertical;
                var V = vertical/mainHUDV;
                var scaleH = BitConverter.GetBytes(H);
                var scaleV = BitConverter.GetBytes(V);
                // The aspect ratio is written back as this fixed constant, whatever the detected
                // or configured resolution.
                var ratio = BitConverter.GetBytes(1.7777778f);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr)(baseAddress + offsetAspectRatio), ratio, ratio.Length); 
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetLeftHUD), hudLeftBytes,
                                                 hudLeftBytes.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetLeftHUD + offsetRightHUD),
                                                 hudRightBytes, hudRightBytes.Length);

                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD - offsetUnknown1LeftHUD), hudLeftBytes,
                                                 hudLeftBytes.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD - offsetUnknown1RightHUD), hudRightBytes,
                                                 hudRightBytes.Length);
                
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetUnknown2LeftHUD), hudLeftBytes,
                                                 hudLeftBytes.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetUnknown2RightHUD), hudRightBytes,
                                                 hudRightBytes.Length);

                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetObjLeftHUD), hudLeftBytes,
                                                 hudLeftBytes.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetObjRightHUD), hudRightBytes,
                                                 hudRightBytes.Length);
                
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleH1),
                                                 scaleH, scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleH2),
                                                 scaleV, scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleV1),
                                                 scaleH, scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle, (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleV2),
                                                 scaleV, scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleUnknown1H1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleUnknown1H2), scaleV,
                                                 scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleUnknown1V1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD - offsetScaleUnknown1V2), scaleV,
                                                 scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetScaleUnknown2H1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetScaleUnknown2H2), scaleV,
                                                 scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetScaleUnknown2V1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetScaleUnknown2V2), scaleV,
                                                 scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetScaleObjH1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetScaleObjH2), scaleV,
                                                 scaleV.Length);
                
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetScaleObjV1), scaleH,
                                                 scaleH.Length);
                ProcessFunctions.WriteMemory(processHandle,
                                                 (IntPtr) (baseAddress + offsetLeftHUD + offsetScaleObjV2), scaleV,
                                                 scaleV.Length);
                // Reset runs after the handle is closed, and only when the process was found.
                ProcessFunctions.CloseMemory(processHandle);

                Reset();
            }
        }
    }
}
