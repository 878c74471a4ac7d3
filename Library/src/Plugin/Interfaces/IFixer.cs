namespace Library.Plugin.Interfaces
{
    /// <summary>
    /// What the main window reads from and calls on every plugin.
    /// </summary>
    public interface IFixer
    {
        System.Drawing.Bitmap Icon { get; }

        string Name { get; }

        bool Enabled { get; }

        string[] ValuesTitles { get; }

        string[] Values { get; }

        bool GameRunning { get; }

        /// <summary>
        /// 1 when the fix must be applied again on every tick while it is enabled.
        /// </summary>
        int TimerNeeded { get; }

        void UpdateOffsets();

        void ShowConfiguration();

        void UpdateValues();

        void Enable();

        void Disable();

        void Reset();
    }
}
