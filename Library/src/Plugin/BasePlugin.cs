using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Library.Plugin.Interfaces;
using Library.Process;

namespace Library.Plugin
{
    /// <summary>
    /// What most plugins share: finding and opening the game, the values shown for it, and the
    /// thread that runs Continual while the fix is enabled. A plugin sets either Name or GameName,
    /// Icon or GameIcon, Values or Value1..Value4; both spellings are one thing.
    /// </summary>
    public abstract class BasePlugin : IFixer
    {
        private string[] values = new string[0];
        private volatile bool stopThread;
        // Whether the game was found at the last UpdateValues.
        private bool launched;

        public string Name { get; set; }

        public string GameName
        {
            get { return Name; }
            set { Name = value; }
        }

        public Bitmap Icon { get; set; }

        public Bitmap GameIcon
        {
            get { return Icon; }
            set { Icon = value; }
        }

        public bool Enabled { get; set; }

        public string[] ValuesTitles { get; set; }

        public string[] Values
        {
            get { return values; }
            set { values = value ?? new string[0]; }
        }

        public string Value1 { get { return GetValue(0); } set { SetValue(0, value); } }

        public string Value2 { get { return GetValue(1); } set { SetValue(1, value); } }

        public string Value3 { get { return GetValue(2); } set { SetValue(2, value); } }

        public string Value4 { get { return GetValue(3); } set { SetValue(3, value); } }

        public int TimerNeeded { get; set; }

        /// <summary>
        /// Apply the fix by itself as soon as the game is found.
        /// </summary>
        public bool EnableOnLaunch { get; set; }

        public Form ConfigurationForm { get; set; }

        public string ExeName { get; set; }

        public string WindowClass { get; set; }

        public string WindowTitle { get; set; }

        public int ProcessId { get; set; }

        public IntPtr ProcessHandle { get; set; }

        public int BaseAddress { get; set; }

        public int BaseSize { get; set; }

        /// <summary>
        /// Runs Continual; made by Enable, started by the plugin.
        /// </summary>
        public System.Threading.Thread Thread { get; set; }

        public bool StopThread
        {
            get { return stopThread; }
            set { stopThread = value; }
        }

        /// <summary>
        /// The displays as they are now.
        /// </summary>
        public global::Library.DetectDisplays.DetectDisplays DetectDisplays => new global::Library.DetectDisplays.DetectDisplays();

        public virtual bool GameRunning
        {
            get
            {
                UpdateOffsets();
                return FindProcess() > 0;
            }
        }

        private string GetValue(int index)
        {
            return index < values.Length ? values[index] : string.Empty;
        }

        private void SetValue(int index, string value)
        {
            if (index >= values.Length)
            {
                string[] longer = Enumerable.Repeat(string.Empty, System.Math.Max(index + 1, ValuesTitles?.Length ?? 0)).ToArray();
                values.CopyTo(longer, 0);
                values = longer;
            }

            values[index] = value;
        }

        private int FindProcess()
        {
            if (ExeName != null)
            {
                return ProcessFunctions.GetProcessID(ExeName);
            }

            return WindowClass != null || WindowTitle != null ? ProcessFunctions.GetProcessIdFromWindow(null, WindowClass, WindowTitle) : 0;
        }

        /// <summary>
        /// Finds the game and opens it: ProcessId, ProcessHandle, BaseAddress and BaseSize. False,
        /// with all of them zero, when the game is not running.
        /// </summary>
        public virtual bool Setup()
        {
            int processId = FindProcess();
            if (processId != ProcessId || processId == 0)
            {
                ProcessFunctions.CloseMemory(ProcessHandle);
                ProcessHandle = IntPtr.Zero;
                ProcessId = processId;
            }

            if (processId <= 0)
            {
                BaseAddress = 0;
                BaseSize = 0;
                return false;
            }

            if (ProcessHandle == IntPtr.Zero)
            {
                ProcessHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processId);
            }

            BaseAddress = ProcessFunctions.GetBaseAddress(processId);
            BaseSize = ProcessFunctions.GetBaseSize(processId);
            return BaseAddress > 0;
        }

        public virtual void UpdateOffsets()
        {
        }

        /// <summary>
        /// Checks whether the game is running and gets its basic info. With EnableOnLaunch the fix
        /// is applied once each time the game is found.
        /// </summary>
        public virtual void UpdateValues()
        {
            UpdateOffsets();
            bool found = Setup();
            if (found && EnableOnLaunch && !launched)
            {
                Enable();
            }

            launched = found;
        }

        /// <summary>
        /// Opens the game and makes a new, unstarted Thread for Continual. Enabled tells whether
        /// the game was found; when it was not, the thread is told to stop.
        /// </summary>
        public virtual void Enable()
        {
            EndThread();
            UpdateOffsets();
            Enabled = Setup();
            StopThread = !Enabled;
            Thread = new System.Threading.Thread(Continual) { IsBackground = true };
        }

        /// <summary>
        /// Ends the thread and checks the game again; it stays open for the writes that follow.
        /// </summary>
        public virtual void Disable()
        {
            EndThread();
            UpdateOffsets();
            Setup();
            Enabled = false;
        }

        private void EndThread()
        {
            StopThread = true;
            if (Thread != null && Thread.IsAlive && Thread != System.Threading.Thread.CurrentThread)
            {
                Thread.Join();
            }
        }

        /// <summary>
        /// Runs on Thread while the fix is enabled, until StopThread.
        /// </summary>
        public virtual void Continual()
        {
        }

        public virtual void Reset()
        {
            Enabled = false;
            Values = Enumerable.Repeat(string.Empty, ValuesTitles?.Length ?? 0).ToArray();
        }

        public virtual void ShowConfiguration()
        {
            ConfigurationForm.ShowDialog();
        }
    }
}
