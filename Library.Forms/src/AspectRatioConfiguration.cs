using System;
using System.Configuration;
using System.Windows.Forms;
using Library.Math;

namespace Library.Forms
{
    /// <summary>
    /// The Configuration window of the aspect-ratio and field-of-view plugins, after Call of Duty
    /// 2's: game version, auto-detection, the 20-entry aspect-ratio list and a custom X/Y. It keeps
    /// the plugin's GameVersion, AspectRatio, AutoDetection, AspectX and AspectY settings; a
    /// plugin without an AspectRatio setting gets only auto-detection and X/Y.
    /// </summary>
    public class AspectRatioConfiguration : Form
    {
        private readonly ApplicationSettingsBase settings;
        /// <summary>
        /// Fixed at construction: whether the plugin has an AspectRatio setting at all.
        /// </summary>
        private readonly bool hasAspectRatioList;

        public AspectRatioConfiguration(ApplicationSettingsBase settings, params string[] versions)
        {
            this.settings = settings;
            this.hasAspectRatioList = settings.Properties["AspectRatio"] != null;
            this.InitializeComponent();

            // A version's position in this list is the GameVersion that is saved.
            this.comboBoxGameVersion.Items.AddRange(versions);
            // The position in this list is what is saved: 19 is "Custom", 17 "3 x 16:9".
            this.comboBoxAspectRatio.Items.AddRange(new object[]
            {
                "1 x 5:4", "1 x 4:3", "1 x 16:10", "1 x 15:9", "1 x 17:10", "1 x 16:9",
                "2 x 5:4", "2 x 4:3", "2 x 16:10", "2 x 15:9", "2 x 17:10", "2 x 16:9",
                "3 x 5:4", "3 x 4:3", "3 x 16:10", "3 x 15:9", "3 x 17:10", "3 x 16:9",
                "Cinema (2.39:1)", "Custom"
            });
            this.comboBoxAspectRatio.Visible = this.hasAspectRatioList;

            this.Load += (sender, e) => this.LoadSettings();
            // Closing always saves, so Close Window saves as well; Save Settings only saves
            // earlier.
            this.FormClosed += (sender, e) => this.SaveSettings();
        }

        private void LoadSettings()
        {
            // A saved version past the list shows the last entry; with no versions the index is
            // -1, no selection.
            this.comboBoxGameVersion.SelectedIndex = System.Math.Min((int)this.settings["GameVersion"], this.comboBoxGameVersion.Items.Count - 1);
            if (this.hasAspectRatioList)
            {
                // Not clamped: the saved value must lie within 0 to 19.
                this.comboBoxAspectRatio.SelectedIndex = (int)this.settings["AspectRatio"];
            }

            this.numericTextBoxAspectRatioX.Text = this.settings["AspectX"].ToString();
            this.numericTextBoxAspectRatioY.Text = this.settings["AspectY"].ToString();
            // The setting holds a CheckState, stored as such by SaveSettings.
            this.checkBoxAutoDetectAspectRatio.CheckState = (CheckState)this.settings["AutoDetection"];
            this.ShowAspectRatio();
        }

        /// <summary>
        /// Auto shows the detected ratio in lowest terms; otherwise the list, with X and Y typed
        /// only for "Custom" (or always, without a list).
        /// </summary>
        private void ShowAspectRatio()
        {
            // Only Checked counts as auto; Indeterminate behaves as unchecked.
            bool auto = this.checkBoxAutoDetectAspectRatio.CheckState == CheckState.Checked;
            this.labelAspectRatio.Text = auto ? "Auto Aspect-Ratio:" : "Custom Aspect-Ratio:";
            this.comboBoxAspectRatio.Enabled = !auto;
            this.numericTextBoxAspectRatioX.Visible = !auto;
            this.numericTextBoxAspectRatioY.Visible = !auto;
            this.numericTextBoxAutoAspectRatioX.Visible = auto;
            this.numericTextBoxAutoAspectRatioY.Visible = auto;

            bool custom = !this.hasAspectRatioList || this.comboBoxAspectRatio.SelectedIndex == 19;
            this.numericTextBoxAspectRatioX.Enabled = custom;
            this.numericTextBoxAspectRatioY.Enabled = custom;

            if (auto)
            {
                DetectDisplays.DetectDisplays detectDisplays = new DetectDisplays.DetectDisplays();
                // Three 1920x1080 screens side by side give 5760x1080, divisor 360, shown as 16:3.
                int ratio = MathFunctions.GreatestCommonDivisor(detectDisplays.HorizontalResolution, detectDisplays.VerticalResolution);
                this.numericTextBoxAutoAspectRatioX.Text = (detectDisplays.HorizontalResolution / ratio).ToString();
                this.numericTextBoxAutoAspectRatioY.Text = (detectDisplays.VerticalResolution / ratio).ToString();
            }
        }

        /// <summary>
        /// Each fallback is the setting's default.
        /// </summary>
        private void SaveSettings()
        {
            // No selection (-1) saves 0.
            this.settings["GameVersion"] = System.Math.Max(this.comboBoxGameVersion.SelectedIndex, 0);
            if (this.hasAspectRatioList)
            {
                this.settings["AspectRatio"] = this.comboBoxAspectRatio.SelectedIndex < 0 ? 17 : this.comboBoxAspectRatio.SelectedIndex;
            }

            this.settings["AutoDetection"] = this.checkBoxAutoDetectAspectRatio.CheckState;
            // Text that is no integer, such as "16.5" or empty, saves 16 and 3, which is 16:3.
            this.settings["AspectX"] = int.TryParse(this.numericTextBoxAspectRatioX.Text, out int x) ? x : 16;
            this.settings["AspectY"] = int.TryParse(this.numericTextBoxAspectRatioY.Text, out int y) ? y : 3;
            this.settings.Save();
        }

        #region Initialize Components

        private GroupBox groupBoxVersion;
        private ComboBoxNoFocus comboBoxGameVersion;
        private GroupBox groupBoxAspectRatio;
        private CheckBoxNoFocus checkBoxAutoDetectAspectRatio;
        private ComboBoxNoFocus comboBoxAspectRatio;
        private Label labelAspectRatio;
        private NumericTextBox numericTextBoxAspectRatioX;
        private NumericTextBox numericTextBoxAspectRatioY;
        private NumericTextBox numericTextBoxAutoAspectRatioX;
        private NumericTextBox numericTextBoxAutoAspectRatioY;
        private ButtonNoFocus buttonSaveSettings;
        private ButtonNoFocus buttonCloseWindow;

        private void InitializeComponent()
        {
            this.comboBoxGameVersion = new ComboBoxNoFocus { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(6, 19), Size = new System.Drawing.Size(258, 21), TabIndex = 1 };
            this.groupBoxVersion = new GroupBox { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(270, 52), TabIndex = 0, Text = "Select Game Version" };
            this.groupBoxVersion.Controls.Add(this.comboBoxGameVersion);

            this.checkBoxAutoDetectAspectRatio = new CheckBoxNoFocus { AutoSize = true, Location = new System.Drawing.Point(39, 16), TabIndex = 3, Text = "Automatically Detect Aspect-Ratio" };
            this.checkBoxAutoDetectAspectRatio.CheckedChanged += (sender, e) => this.ShowAspectRatio();
            this.comboBoxAspectRatio = new ComboBoxNoFocus { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(6, 39), Size = new System.Drawing.Size(258, 21), TabIndex = 4 };
            this.comboBoxAspectRatio.SelectedIndexChanged += (sender, e) => this.ShowAspectRatio();
            this.labelAspectRatio = new Label { AutoSize = true, Location = new System.Drawing.Point(8, 69), Text = "Auto Aspect-Ratio:" };
            this.numericTextBoxAspectRatioX = new NumericTextBox { Location = new System.Drawing.Point(142, 66), Size = new System.Drawing.Size(58, 20), TabIndex = 6, TextAlign = HorizontalAlignment.Center };
            this.numericTextBoxAspectRatioY = new NumericTextBox { Location = new System.Drawing.Point(206, 66), Size = new System.Drawing.Size(58, 20), TabIndex = 7, TextAlign = HorizontalAlignment.Center };
            this.numericTextBoxAutoAspectRatioX = new NumericTextBox { Enabled = false, Location = new System.Drawing.Point(142, 66), Size = new System.Drawing.Size(58, 20), TabIndex = 8, TextAlign = HorizontalAlignment.Center };
            this.numericTextBoxAutoAspectRatioY = new NumericTextBox { Enabled = false, Location = new System.Drawing.Point(206, 66), Size = new System.Drawing.Size(58, 20), TabIndex = 9, TextAlign = HorizontalAlignment.Center };
            this.groupBoxAspectRatio = new GroupBox { Location = new System.Drawing.Point(12, 70), Size = new System.Drawing.Size(270, 97), TabIndex = 2, Text = "Select Aspect-Ratio" };
            this.groupBoxAspectRatio.Controls.AddRange(new Control[]
            {
                this.checkBoxAutoDetectAspectRatio, this.comboBoxAspectRatio, this.labelAspectRatio, this.numericTextBoxAspectRatioX,
                this.numericTextBoxAspectRatioY, this.numericTextBoxAutoAspectRatioX, this.numericTextBoxAutoAspectRatioY
            });

            this.buttonSaveSettings = new ButtonNoFocus { Location = new System.Drawing.Point(55, 173), Size = new System.Drawing.Size(90, 23), TabIndex = 10, Text = "Save Settings" };
            this.buttonSaveSettings.Click += (sender, e) => this.SaveSettings();
            this.buttonCloseWindow = new ButtonNoFocus { Location = new System.Drawing.Point(155, 173), Size = new System.Drawing.Size(90, 23), TabIndex = 11, Text = "Close Window" };
            this.buttonCloseWindow.Click += (sender, e) => this.Close();

            this.ClientSize = new System.Drawing.Size(294, 202);
            this.Controls.AddRange(new Control[] { this.groupBoxVersion, this.groupBoxAspectRatio, this.buttonSaveSettings, this.buttonCloseWindow });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Configuration";
        }

        #endregion
    }
}
