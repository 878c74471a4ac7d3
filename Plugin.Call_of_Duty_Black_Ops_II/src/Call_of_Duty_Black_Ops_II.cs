/*
 * Finds the game's process by trying three window titles, then opens it for memory read and write.
 * Enable starts five threads; each searches the main module for a byte pattern and stores the
 * address it resolves in a volatile field. Continual then rewrites the configured aspect ratio and
 * HUD values every 10 ms, but only to addresses found so far. Disable writes the reference aspect
 * ratio and full-width HUD values back. Setup must succeed before Enable, because the scans need
 * ProcessId, BaseAddress, BaseSize and ProcessHandle.
 */
using Plugin.Call_of_Duty_Black_Ops_II.Properties;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using System.Windows.Forms;
using System.Threading;

namespace Plugin.Call_of_Duty_Black_Ops_II
{
    [FixerPlugin("Call of Duty Black Ops II")]
    public class Call_of_Duty_Black_Ops_II : BasePlugin, IFixer
    {
        /// <summary>
        /// The same form is also assigned to the base ConfigurationForm property, and every value
        /// written to the game is read from it at write time.
        /// </summary>
        private IConfiguration configurationForm;

        //Scans
        private readonly string startupAspectRatioScan = "7D??F30F10??????????F30F11??????????EB??";
        /// <summary>
        /// Each pattern is searched within the module range given by BaseAddress and BaseSize, and
        /// each scan adds its own fixed byte distance from the match.
        /// </summary>
        private readonly string realtimeAspectRatioScan = "578B3D????????72";
        private readonly string realtimeReferenceAspectRatioScan = "8B??????????F30F10??????????F30F????C3";
        private readonly string hudStructScan = "E8????????D95C????8B????????????E8????????D95C????F30F10??????????8B";
        private readonly string renderWidthScan = "00??0000C7??????????FFFFFFFFF3";

        //Render Width
        private readonly int renderWidth = 8192;

        //Hud Stuff
        private readonly float objectiveRectDivider = 13.333333F;

        //Window Titles
        private readonly string windowTitleSP = "Call of Duty®: Black Ops II";
        /// <summary>
        /// GuessProcessID tries these titles in the order single player, multiplayer, zombies, and
        /// the first window found wins.
        /// </summary>
        private readonly string windowTitleMP = "Call of Duty®: Black Ops II - Multiplayer";
        private readonly string windowTitleZM = "Call of Duty®: Black Ops II - Zombies";

        //Offsets
        private volatile int offsetStartupAspectRatio = -1;
        /// <summary>
        /// All five addresses start at -1 so that every "&gt; 0" check skips them until a scan
        /// thread fills them in; volatile lets the write loop see those updates from the scan
        /// threads.
        /// </summary>
        private volatile int offsetRealtimeAspectRatio = -1;
        private volatile int offsetRealtimeReferenceAspectRatio = -1;
        private volatile int offsetHudStruct = -1;
        private volatile int offsetRenderWidth = -1;
        /// <summary>
        /// Byte distance added to the dereferenced pointer found by RealtimeAspectRatioScan.
        /// </summary>
        private int offsetRealtimeAspectRatioOffset = 16;
        /// <summary>
        /// Byte distances from offsetHudStruct to its fields; the four objective rectangle fields
        /// sit 4 bytes apart, consistent with one 4-byte float each.
        /// </summary>
        private int offsetObjectiveRectLeft = 88;
        private int offsetObjectiveRectTop = 92;
        private int offsetObjectiveRectRight = 96;
        private int offsetObjectiveRectBottom = 100;
        private int offsetHudLeft = 104;
        private int offsetHudRight = 112;
        private int offsetChatTextLeft = 344;
        private int offsetFramerate = 352;

        public Call_of_Duty_Black_Ops_II()
        {
            EnableOnLaunch = true;

            //Game name
            GameName = "Call of Duty: Black Ops II";

            // These titles label Value1 to Value4 as filled in by UpdateValues, and the fifth slot
            // is left blank.
            ValuesTitles = new[] { "Base Address", "Aspect-Ratio Address", "HUD Struct Address", "Render Width Address", string.Empty };

            //Game icon
            GameIcon = Resources.Icon;

            //Unique stuff
            configurationForm = new Configuration();
            ConfigurationForm = configurationForm as Configuration;
        }

        public override bool GameRunning
        {
            get
            {
                // True when any of the three window titles resolves to a process.
                return GuessProcessID() > 0;
            }
        }

        public override bool Setup()
        {
            ProcessId = GuessProcessID();
            if (ProcessId > 0)
            {
                ProcessHandle = ProcessFunctions.OpenProcess(ProcessId, ProcessFunctions.ProcessAccess.VM_OPERATION | ProcessFunctions.ProcessAccess.VM_READ | ProcessFunctions.ProcessAccess.VM_WRITE);
                BaseAddress = ProcessFunctions.GetBaseAddress(ProcessId);
                BaseSize = ProcessFunctions.GetBaseSize(ProcessId);
                // Success is judged by the base address alone.
                return BaseAddress > 0;
            }
            return false;
        }

        public override void UpdateValues()
        {
            base.UpdateValues();
            Value1 = BaseAddress > 0 ? string.Format("0x{0:X}", BaseAddress) : "N/A";
            // Value2 shows the realtime aspect-ratio address, not the startup one.
            Value2 = offsetRealtimeAspectRatio > 0 ? string.Format("0x{0:X}", offsetRealtimeAspectRatio) : "N/A";
            Value3 = offsetHudStruct > 0 ? string.Format("0x{0:X}", offsetHudStruct) : "N/A";
            Value4 = offsetRenderWidth > 0 ? string.Format("0x{0:X}", offsetRenderWidth) : "N/A";
        }

        public override void Enable()
        {
            base.Enable();

            //Start scan threads
            Thread tStartupAspectRatioScan = new Thread(StartupAspectRatioScan);
            // The scan threads run independently and in no fixed order, and none is joined.
            Thread tRealtimeAspectRatioScan = new Thread(RealtimeAspectRatioScan);
            Thread tRealtimeReferenceAspectRatioScan = new Thread(RealtimeReferenceAspectRatioScan);
            Thread tHudStructScan = new Thread(HudStructScan);
            Thread tRenderWidthScan = new Thread(RenderWidthScan);
            tStartupAspectRatioScan.Start();
            tRealtimeAspectRatioScan.Start();
            tRealtimeReferenceAspectRatioScan.Start();
            tHudStructScan.Start();
            tRenderWidthScan.Start();

            //Start faster continual write thread
            Thread.Start();
        }

        public override void Continual()
        {
            base.Continual();
            while (!StopThread)
            {
                if (offsetStartupAspectRatio > 0)
                {
                    // This address and the realtime one both receive AspectRatio; the reference
                    // address receives ReferenceAspectRatio.
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)offsetStartupAspectRatio, configurationForm.AspectRatio);
                }

                if (offsetRealtimeAspectRatio > 0)
                {
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)offsetRealtimeAspectRatio, configurationForm.AspectRatio);
                }

                if (offsetRealtimeReferenceAspectRatio > 0)
                {
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)offsetRealtimeReferenceAspectRatio, configurationForm.ReferenceAspectRatio);
                }

                if (offsetHudStruct > 0)
                {
                    // The chat text left edge is kept in line with the HUD left edge.
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetChatTextLeft), configurationForm.HudLeft);
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetHudLeft), configurationForm.HudLeft);
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetHudRight), configurationForm.HudRight);

                    // The objective rectangle is inset by 1/13.333333 of the HUD width and of the
                    // height. For example, with HudLeft 240, HudRight 1680 and VerticalResolution
                    // 1080: left = round(1440/13.333333) = 108, top = 81, right = 1440-108 = 1332,
                    // bottom = 999, and after the shift by HudLeft, left = 348 and right = 1572.
                    double rectLeft = System.Math.Round((configurationForm.HudRight - configurationForm.HudLeft) / objectiveRectDivider);
                    double rectTop = System.Math.Round(configurationForm.VerticalResolution / objectiveRectDivider);
                    double rectRight = (configurationForm.HudRight - configurationForm.HudLeft) - rectLeft;
                    double rectBottom = configurationForm.VerticalResolution - rectTop;
                    // The insets are computed relative to the HUD width, so they are shifted into
                    // screen space only after rectRight has been derived.
                    rectLeft += configurationForm.HudLeft;
                    rectRight += configurationForm.HudLeft;

                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetObjectiveRectLeft), (float)rectLeft);
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetObjectiveRectTop), (float)rectTop);
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetObjectiveRectRight), (float)rectRight);
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetObjectiveRectBottom), (float)rectBottom);

                    // The field at offsetFramerate receives the same right-edge value as
                    // offsetHudRight.
                    ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetFramerate), configurationForm.HudRight);
                }

                // Sleeping 10 ms sets the rewrite rate; the loop ends only when StopThread is set.
                Thread.Sleep(10);
            }
        }

        public override void Disable()
        {
            base.Disable();

            if (offsetStartupAspectRatio > 0)
            {
                // Both aspect-ratio addresses are set to ReferenceAspectRatio, so all three fields
                // hold the same value after disabling.
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)offsetStartupAspectRatio, configurationForm.ReferenceAspectRatio);
            }

            if (offsetRealtimeAspectRatio > 0)
            {
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)offsetRealtimeAspectRatio, configurationForm.ReferenceAspectRatio);
            }

            if (offsetRealtimeReferenceAspectRatio > 0)
            {
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)offsetRealtimeReferenceAspectRatio, configurationForm.ReferenceAspectRatio);
            }

            if (offsetHudStruct > 0)
            {
                float hudLeft = 0f;
                // The HUD is restored to span the full width, from 0 to HorizontalResolution.
                float hudRight = configurationForm.HorizontalResolution;
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetChatTextLeft), hudLeft);
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetHudLeft), hudLeft);
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetHudRight), hudRight);

                // This repeats the Continual rectangle math over the full width with no left
                // shift. With 1920x1080: left = 144, top = 81, right = 1776, bottom = 999.
                double rectLeft = System.Math.Round(configurationForm.HorizontalResolution / objectiveRectDivider);
                double rectTop = System.Math.Round(configurationForm.VerticalResolution / objectiveRectDivider);
                double rectRight = configurationForm.HorizontalResolution - rectLeft;
                double rectBottom = configurationForm.VerticalResolution - rectTop;

                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetObjectiveRectLeft), (float)rectLeft);
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetObjectiveRectTop), (float)rectTop);
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetObjectiveRectRight), (float)rectRight);
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetObjectiveRectBottom), (float)rectBottom);

                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)(offsetHudStruct + offsetFramerate), hudRight);
            }
        }

        /// <summary>
        /// Returns 0 when none of the three titled windows exists, which GameRunning and Setup
        /// treat as not running.
        /// </summary>
        private int GuessProcessID()
        {
            int processId = ProcessFunctions.GetProcessIdFromWindow(ExeName, WindowClass, windowTitleSP);
            if (processId > 0)
            {
                return processId;
            }

            processId = ProcessFunctions.GetProcessIdFromWindow(ExeName, WindowClass, windowTitleMP);
            if (processId > 0)
            {
                return processId;
            }

            processId = ProcessFunctions.GetProcessIdFromWindow(ExeName, WindowClass, windowTitleZM);
            if (processId > 0)
            {
                return processId;
            }

            return 0;
        }

        private void StartupAspectRatioScan()
        {
            int scanOffset = ProcessFunctions.FindInMemory(ProcessId, (System.IntPtr)BaseAddress, BaseSize, startupAspectRatioScan);

            ProcessFunctions.MemoryProtection oldMemProtect = default(ProcessFunctions.MemoryProtection);

            if (scanOffset > 0)
            {
                // The 4 bytes at 6 past the match are read as an absolute address, and that
                // address is used as the write target.
                scanOffset += 6;
                offsetStartupAspectRatio = ProcessFunctions.ReadMemory<int>(ProcessHandle, (System.IntPtr)scanOffset);
                // The 4 target bytes are made writable; the previous protection is received in
                // oldMemProtect but never restored.
                ProcessFunctions.VirtualProtectEx(ProcessHandle, (System.IntPtr)offsetStartupAspectRatio, 4, ProcessFunctions.MemoryProtection.EXECUTE_READWRITE, ref oldMemProtect);
            }
        }

        private void RealtimeAspectRatioScan()
        {
            int scanOffset = ProcessFunctions.FindInMemory(ProcessId, (System.IntPtr)BaseAddress, BaseSize, realtimeAspectRatioScan);

            ProcessFunctions.MemoryProtection oldMemProtect = default(ProcessFunctions.MemoryProtection);

            if (scanOffset > 0)
            {
                // The 4 bytes at 3 past the match hold the address of a static pointer, which is
                // then dereferenced.
                scanOffset += 3;
                int staticOffset = ProcessFunctions.ReadMemory<int>(ProcessHandle, (System.IntPtr)scanOffset);
                int aspectRatioPtr = ProcessFunctions.ReadMemory<int>(ProcessHandle, (System.IntPtr)staticOffset);
                // This keeps rereading until the pointer becomes positive, so the thread blocks
                // here until the game sets it and has no timeout or stop check.
                while (aspectRatioPtr <= 0)
                {
                    aspectRatioPtr = ProcessFunctions.ReadMemory<int>(ProcessHandle, (System.IntPtr)staticOffset);
                }
                offsetRealtimeAspectRatio = aspectRatioPtr + offsetRealtimeAspectRatioOffset;

                ProcessFunctions.VirtualProtectEx(ProcessHandle, (System.IntPtr)offsetRealtimeAspectRatio, 4, ProcessFunctions.MemoryProtection.EXECUTE_READWRITE, ref oldMemProtect);
            }
        }

        private void RealtimeReferenceAspectRatioScan()
        {
            int scanOffset = ProcessFunctions.FindInMemory(ProcessId, (System.IntPtr)BaseAddress, BaseSize, realtimeReferenceAspectRatioScan);

            ProcessFunctions.MemoryProtection oldMemProtect = default(ProcessFunctions.MemoryProtection);

            if (scanOffset > 0)
            {
                // The 4 bytes at 10 past the match are read as the address that receives
                // ReferenceAspectRatio.
                scanOffset += 10;
                offsetRealtimeReferenceAspectRatio = ProcessFunctions.ReadMemory<int>(ProcessHandle, (System.IntPtr)scanOffset);
                ProcessFunctions.VirtualProtectEx(ProcessHandle, (System.IntPtr)offsetRealtimeReferenceAspectRatio, 4, ProcessFunctions.MemoryProtection.EXECUTE_READWRITE, ref oldMemProtect);
            }
        }

        private void HudStructScan()
        {
            int scanOffset = ProcessFunctions.FindInMemory(ProcessId, (System.IntPtr)BaseAddress, BaseSize, hudStructScan);
            if (scanOffset > 0)
            {
                scanOffset += 11;
                // The address read at 11 past the match is moved back 4 bytes to give the base
                // that all HUD field offsets are added to. Its protection is not changed.
                offsetHudStruct = ProcessFunctions.ReadMemory<int>(ProcessHandle, (System.IntPtr)scanOffset) - 4;
            }
        }

        private void RenderWidthScan()
        {
            int scanOffset = ProcessFunctions.FindInMemory(ProcessId, (System.IntPtr)BaseAddress, BaseSize, renderWidthScan);

            ProcessFunctions.MemoryProtection oldMemProtect = default(ProcessFunctions.MemoryProtection);

            // IncreaseRenderWidth is read only once, when this scan runs, so changing it later has
            // no effect until the next Enable.
            if (scanOffset > 0 && configurationForm.IncreaseRenderWidth)
            {
                // Here the match address itself is the target, and 8192 is written once as an int
                // rather than on each loop. Disable does not restore it.
                offsetRenderWidth = scanOffset;
                ProcessFunctions.VirtualProtectEx(ProcessHandle, (System.IntPtr)scanOffset, 4, ProcessFunctions.MemoryProtection.EXECUTE_READWRITE, ref oldMemProtect);
                ProcessFunctions.WriteMemory(ProcessHandle, (System.IntPtr)scanOffset, renderWidth);
            }
        }
    }
}
