using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Library.Forms
{
    /// <summary>
    /// The Configuration window of the multi-display HUD plugins, after Modern Warfare 3's: game
    /// version, auto-detection, and the display count, normal and corrected resolution boxes, of
    /// which it shows those the plugin has settings for. Read-only boxes show what is detected.
    /// A plugin with a ResolutionSetting also chooses where the resolution comes from. A plugin's
    /// own Configuration adds its other rows with AddRow.
    /// </summary>
    public class DisplayConfiguration : Form
    {
        /// <summary>
        /// Index i lines up across both arrays, the two box arrays and the detected values in
        /// ShowDisplays; reorder all together.
        /// </summary>
        private static readonly string[] resolutionNames = { "DisplayCount", "NormalX", "NormalY", "CorrectedX", "CorrectedY" };
        private static readonly string[] resolutionLabels = { "Display Count:", "Normal Width:", "Normal Height:", "Corrected Width:", "Corrected Height:" };

        private readonly ComboBoxNoFocus comboBoxGameVersion = new ComboBoxNoFocus { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private readonly ComboBoxNoFocus comboBoxResolutionSetting = new ComboBoxNoFocus { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private readonly CheckBoxNoFocus checkBoxAutoDetectDisplay = new CheckBoxNoFocus { AutoSize = true, Text = "Automatically Detect Displays" };
        /// <summary>
        /// An entry stays null when the plugin lacks that setting; every loop skips nulls.
        /// </summary>
        private readonly NumericTextBox[] numericTextBoxes = new NumericTextBox[resolutionNames.Length];
        private readonly NumericTextBox[] numericTextBoxesAuto = new NumericTextBox[resolutionNames.Length];
        /// <summary>
        /// TabIndex 100 and 101 keep the buttons after the rows, whose TabIndex is the smaller
        /// control count.
        /// </summary>
        private readonly ButtonNoFocus buttonSaveSettings = new ButtonNoFocus { Size = new Size(90, 23), Text = "Save Settings", TabIndex = 100 };
        private readonly ButtonNoFocus buttonCloseWindow = new ButtonNoFocus { Size = new Size(90, 23), Text = "Close Window", TabIndex = 101 };
        /// <summary>
        /// Y of the next row; each AddRow moves it down.
        /// </summary>
        private int top = 12;

        public DisplayConfiguration(ApplicationSettingsBase settings, params string[] versions)
        {
            this.Settings = settings;
            this.SuspendLayout();
            this.Text = "Configuration";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.buttonSaveSettings.Click += (sender, e) => this.SaveSettings();
            this.buttonCloseWindow.Click += (sender, e) => this.Close();
            this.Controls.Add(this.buttonSaveSettings);
            this.Controls.Add(this.buttonCloseWindow);

            // Each row appears only if the setting exists, top to bottom in this order.
            if (settings.Properties["GameVersion"] != null)
            {
                this.comboBoxGameVersion.Items.AddRange(versions);
                this.AddRow("Game Version:", this.comboBoxGameVersion);
            }

            if (settings.Properties["ResolutionSetting"] != null)
            {
                // Index 0 is saved as 0u, index 1 as 1u.
                this.comboBoxResolutionSetting.Items.AddRange(new object[] { "Game Window Size", "Detected Displays" });
                this.AddRow("Resolution From:", this.comboBoxResolutionSetting);
            }

            if (settings.Properties["AutoDetection"] != null)
            {
                // An empty label keeps the check box in the value column.
                this.AddRow(string.Empty, this.checkBoxAutoDetectDisplay);
                this.checkBoxAutoDetectDisplay.CheckedChanged += (sender, e) => this.ShowDisplays();
            }

            for (int i = 0; i < resolutionNames.Length; i++)
            {
                if (settings.Properties[resolutionNames[i]] != null)
                {
                    this.numericTextBoxes[i] = new NumericTextBox { Width = 70 };
                    this.numericTextBoxesAuto[i] = new NumericTextBox { Width = 70, Enabled = false };
                    this.AddRow(resolutionLabels[i], this.numericTextBoxes[i]);
                    // The read-only box sits exactly over the typed one; ShowDisplays shows only
                    // one of the two.
                    this.numericTextBoxesAuto[i].Location = this.numericTextBoxes[i].Location;
                    // Added directly, not by AddRow, so it takes no row of its own.
                    this.Controls.Add(this.numericTextBoxesAuto[i]);
                }
            }

            // Settings are read on Load, after a subclass constructor has added its own rows, so
            // an override of LoadSettings finds its controls.
            this.Load += (sender, e) => this.LoadSettings();
            this.FormClosed += (sender, e) => this.SaveSettings();
            this.ResumeLayout();
        }

        /// <summary>
        /// The plugin's settings.
        /// </summary>
        protected ApplicationSettingsBase Settings { get; }

        /// <summary>
        /// Adds a labelled row under the others, and the buttons under it.
        /// </summary>
        protected void AddRow(string label, Control control)
        {
            this.Controls.Add(new Label { AutoSize = true, Location = new Point(12, this.top + 3), Text = label });
            control.Location = new Point(150, this.top);
            // Controls.Count grows with each row, so Tab goes down the rows in adding order.
            control.TabIndex = this.Controls.Count;
            this.Controls.Add(control);
            // At least 21 tall plus a 6 gap: a 20-tall text box moves top by 27.
            this.top += System.Math.Max(control.Height, 21) + 6;

            this.buttonSaveSettings.Location = new Point(40, this.top + 6);
            this.buttonCloseWindow.Location = new Point(140, this.top + 6);
            // The width only grows, to the control's right edge plus 12; 41 below top leaves 6
            // above the 23-tall buttons and 12 under them.
            this.ClientSize = new Size(System.Math.Max(this.ClientSize.Width, control.Left + System.Math.Max(control.Width, control.PreferredSize.Width) + 12), this.top + 41);
        }

        protected virtual void LoadSettings()
        {
            if (this.Settings.Properties["GameVersion"] != null)
            {
                this.comboBoxGameVersion.SelectedIndex = System.Math.Min((int)this.Settings["GameVersion"], this.comboBoxGameVersion.Items.Count - 1);
            }

            if (this.Settings.Properties["ResolutionSetting"] != null)
            {
                // Any nonzero saved value shows as "Detected Displays".
                this.comboBoxResolutionSetting.SelectedIndex = (uint)this.Settings["ResolutionSetting"] == 0u ? 0 : 1;
            }

            for (int i = 0; i < resolutionNames.Length; i++)
            {
                if (this.numericTextBoxes[i] != null)
                {
                    this.numericTextBoxes[i].Text = this.Settings[resolutionNames[i]].ToString();
                }
            }

            if (this.Settings.Properties["AutoDetection"] != null)
            {
                // ShowDisplays is called here because setting an unchanged CheckState raises no
                // CheckedChanged.
                this.checkBoxAutoDetectDisplay.CheckState = (CheckState)this.Settings["AutoDetection"];
                this.ShowDisplays();
            }
        }

        /// <summary>
        /// Auto shows the detected values read-only in place of the typed ones.
        /// </summary>
        private void ShowDisplays()
        {
            bool auto = this.checkBoxAutoDetectDisplay.CheckState == CheckState.Checked;
            // A new instance each time, so the values reflect the screens as they are now.
            DetectDisplays.DetectDisplays d = new DetectDisplays.DetectDisplays();
            // Three 1920x1080 screens give 3, 5760, 1080, 5760, 1080.
            int[] detected = { d.DisplayCount, d.HUDWidth * d.DisplayCount, d.HUDHeight, d.HorizontalResolution, d.VerticalResolution };
            for (int i = 0; i < resolutionNames.Length; i++)
            {
                if (this.numericTextBoxes[i] != null)
                {
                    this.numericTextBoxes[i].Visible = !auto;
                    this.numericTextBoxesAuto[i].Visible = auto;
                    this.numericTextBoxesAuto[i].Text = detected[i].ToString();
                }
            }
        }

        /// <summary>
        /// A box that holds no number keeps the setting it had.
        /// </summary>
        protected virtual void SaveSettings()
        {
            if (this.Settings.Properties["GameVersion"] != null)
            {
                this.Settings["GameVersion"] = System.Math.Max(this.comboBoxGameVersion.SelectedIndex, 0);
            }

            if (this.Settings.Properties["ResolutionSetting"] != null)
            {
                // Cast to uint to match the type LoadSettings reads back.
                this.Settings["ResolutionSetting"] = (uint)System.Math.Max(this.comboBoxResolutionSetting.SelectedIndex, 0);
            }

            if (this.Settings.Properties["AutoDetection"] != null)
            {
                this.Settings["AutoDetection"] = this.checkBoxAutoDetectDisplay.CheckState;
            }

            for (int i = 0; i < resolutionNames.Length; i++)
            {
                // Empty or non-integer text, such as "1.5", leaves that setting unchanged.
                if (this.numericTextBoxes[i] != null && int.TryParse(this.numericTextBoxes[i].Text, out int value))
                {
                    this.Settings[resolutionNames[i]] = value;
                }
            }

            this.Settings.Save();
        }
    }
}
