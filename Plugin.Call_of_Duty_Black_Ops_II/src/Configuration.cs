using System.Windows.Forms;
using Library.Forms;

namespace Plugin.Call_of_Duty_Black_Ops_II
{
    /// <summary>
    /// What Call_of_Duty_Black_Ops_II reads from its Configuration, also from its write thread.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// The whole desktop's ratio, width / height.
        /// </summary>
        float AspectRatio { get; }

        /// <summary>
        /// One screen's ratio, which Disable restores.
        /// </summary>
        float ReferenceAspectRatio { get; }

        float HudLeft { get; }

        float HudRight { get; }

        int HorizontalResolution { get; }

        int VerticalResolution { get; }

        bool IncreaseRenderWidth { get; }
    }

    /// <summary>
    /// Configuration Window. Every member of IConfiguration comes from the saved settings, so
    /// the write thread never touches a control.
    /// </summary>
    public class Configuration : DisplayConfiguration, IConfiguration
    {
        private readonly CheckBoxNoFocus checkBoxIncreaseRenderWidth = new CheckBoxNoFocus { AutoSize = true, Text = "Increase Render Width" };

        public Configuration()
            : base(Properties.Settings.Default)
        {
            AddRow(string.Empty, checkBoxIncreaseRenderWidth);
        }

        private static bool Auto => Properties.Settings.Default.AutoDetection == CheckState.Checked;

        private static int DisplayCount => System.Math.Max(Properties.Settings.Default.DisplayCount, 1);

        private static float HudWidth => Auto ? new Library.DetectDisplays.DetectDisplays().HUDWidth : (float)Properties.Settings.Default.NormalX / DisplayCount;

        public float AspectRatio => (float)HorizontalResolution / VerticalResolution;

        public float ReferenceAspectRatio => Auto ? HudWidth / new Library.DetectDisplays.DetectDisplays().HUDHeight : HudWidth / Properties.Settings.Default.NormalY;

        /// <summary>
        /// The centre screen's left edge; with one or two displays the HUD starts at 0.
        /// </summary>
        public float HudLeft
        {
            get
            {
                if (Auto)
                {
                    return new Library.DetectDisplays.DetectDisplays().HUDLeft;
                }

                return DisplayCount <= 2 ? 0f : (Properties.Settings.Default.CorrectedX - Properties.Settings.Default.NormalX) / 2f + HudWidth;
            }
        }

        public float HudRight => Auto || DisplayCount > 2 ? HudLeft + HudWidth : Properties.Settings.Default.NormalX;

        public int HorizontalResolution => Auto ? new Library.DetectDisplays.DetectDisplays().HorizontalResolution : Properties.Settings.Default.CorrectedX;

        public int VerticalResolution => Auto ? new Library.DetectDisplays.DetectDisplays().VerticalResolution : Properties.Settings.Default.CorrectedY;

        public bool IncreaseRenderWidth => Properties.Settings.Default.IncreaseRenderWidth;

        protected override void LoadSettings()
        {
            base.LoadSettings();
            checkBoxIncreaseRenderWidth.Checked = Properties.Settings.Default.IncreaseRenderWidth;
        }

        protected override void SaveSettings()
        {
            Properties.Settings.Default.IncreaseRenderWidth = checkBoxIncreaseRenderWidth.Checked;
            base.SaveSettings();
        }
    }
}
