/*
 * Shows a fixed-size dialog where the user picks a game version and a field-of-view value, and
 * keeps both in the plugin's user settings. The track bar works in tenths of a degree (450 to
 * 1750), so every label shows its value divided by ten, giving 45 to 175. Load copies the stored
 * settings into the controls. Both the Save button and any closing of the window write the
 * controls back and save. The version list is owner-drawn, and its only entry, "Demo", is added in
 * the constructor.
 */
using Library.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Plugin.Darkest_of_Days
{
    public class Configuration : Form
    {
        private GroupBox groupBoxVersion;
        private ComboBoxNoFocus comboBoxGameVersion;
        private GroupBox groupBoxSettings;
        private Label labelHigh;
        private Label labelTrackBarValue;
        private Label labelLow;
        private TrackBarNoFocus trackBarFieldOfView;
        private ButtonNoFocus buttonSaveSettings;
        private ButtonNoFocus buttonCloseWindow;
        
        private IContainer components = null;
        public Configuration()
        {
            InitializeComponent();

            // The stored values are applied on Load, after the constructor has added the combo box
            // item that SelectedIndex needs.
            Load += Configuration_Load;
            FormClosed += Configuration_FormClosed;

            comboBoxGameVersion.DrawItem += ComboBoxGameVersion_DrawItem;
            comboBoxGameVersion.Items.Add("Demo");
        }
        private void Configuration_Load(object sender, System.EventArgs e)
        {
            // The stored value must lie within the track bar's 450 to 1750 range; the default 450
            // shows as 45.
            trackBarFieldOfView.Value = Properties.Settings.Default.TrackBarValue;
            labelTrackBarValue.Text = string.Format("{0}", Properties.Settings.Default.TrackBarValue / 10.0f);
            // The stored index must point at an existing entry, and with only "Demo" listed that
            // means 0.
            comboBoxGameVersion.SelectedIndex = Properties.Settings.Default.GameVersion;
        }
        private void Configuration_FormClosed(object sender, System.EventArgs e)
        {
            // Every way of closing, including the Close Window button, saves the current control
            // values, so changes are kept even without pressing Save.
            SaveSettings();
        }
        private void ComboBoxGameVersion_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            // Index is -1 when there is no item to draw, such as the edit area with nothing
            // selected, so only the background and focus rectangle are painted.
            if (e.Index >= 0)
            {
                string itemText = (string)comboBoxGameVersion.Items[e.Index];
                using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(itemText, e.Font, brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
            }
        }

        // Settings subs
        private void TrackBarFieldOfView_Scroll(object sender, System.EventArgs e)
        {
            // Example: a track bar value of 623 shows as 62.3.
            labelTrackBarValue.Text = string.Format("{0}", trackBarFieldOfView.Value / 10.0f);
        }
        private void SaveSettings()
        {
            // Each assignment falls back to its default if it throws, so Save still runs.
            try { Properties.Settings.Default.GameVersion = comboBoxGameVersion.SelectedIndex; } catch { Properties.Settings.Default.GameVersion = 0; }
            try { Properties.Settings.Default.TrackBarValue = trackBarFieldOfView.Value; } catch { Properties.Settings.Default.TrackBarValue = 450; }
            // Stores the same text the label shows, e.g. 900 becomes "90".
            try { Properties.Settings.Default.LabelTrackBarValue = string.Format("{0}", trackBarFieldOfView.Value / 10.0f); } catch { Properties.Settings.Default.LabelTrackBarValue = "45"; }
            // The plugin class reads GameVersion and TrackBarValue from this same
            // Settings.Default.
            Properties.Settings.Default.Save();
        }
        
        // Control subs
        private void ButtonSaveSettings_Click(object sender, System.EventArgs e)
        {
            SaveSettings();
        }
        private void ButtonCloseWindow_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        
        // Generated subs
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            groupBoxVersion = new GroupBox();
            comboBoxGameVersion = new ComboBoxNoFocus();
            groupBoxSettings = new GroupBox();
            labelHigh = new Label();
            labelTrackBarValue = new Label();
            labelLow = new Label();
            trackBarFieldOfView = new TrackBarNoFocus();
            buttonSaveSettings = new ButtonNoFocus();
            buttonCloseWindow = new ButtonNoFocus();
            groupBoxVersion.SuspendLayout();
            groupBoxSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)trackBarFieldOfView).BeginInit();
            SuspendLayout();
            // 
            // groupBoxVersion
            // 
            groupBoxVersion.Controls.Add(comboBoxGameVersion);
            groupBoxVersion.Location = new System.Drawing.Point(12, 12);
            groupBoxVersion.Name = "groupBoxVersion";
            groupBoxVersion.Size = new System.Drawing.Size(270, 52);
            groupBoxVersion.TabIndex = 0;
            groupBoxVersion.TabStop = false;
            groupBoxVersion.Text = "Select Game Version";
            // 
            // comboBoxGameVersion
            // 
            comboBoxGameVersion.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxGameVersion.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxGameVersion.FormattingEnabled = true;
            comboBoxGameVersion.Location = new System.Drawing.Point(6, 19);
            comboBoxGameVersion.Name = "comboBoxGameVersion";
            comboBoxGameVersion.Size = new System.Drawing.Size(258, 21);
            comboBoxGameVersion.TabIndex = 0;
            // 
            // groupBoxSettings
            // 
            groupBoxSettings.Controls.Add(labelHigh);
            groupBoxSettings.Controls.Add(labelTrackBarValue);
            groupBoxSettings.Controls.Add(labelLow);
            groupBoxSettings.Controls.Add(trackBarFieldOfView);
            groupBoxSettings.Location = new System.Drawing.Point(12, 70);
            groupBoxSettings.Name = "groupBoxSettings";
            groupBoxSettings.Size = new System.Drawing.Size(270, 77);
            groupBoxSettings.TabIndex = 1;
            groupBoxSettings.TabStop = false;
            groupBoxSettings.Text = "Field-of-View";
            // 
            // labelHigh
            // 
            labelHigh.AutoSize = true;
            labelHigh.Location = new System.Drawing.Point(239, 51);
            labelHigh.Name = "labelHigh";
            labelHigh.Size = new System.Drawing.Size(25, 13);
            labelHigh.TabIndex = 3;
            labelHigh.Text = "175";
            // 
            // labelTrackBarValue
            // 
            labelTrackBarValue.Location = new System.Drawing.Point(45, 51);
            labelTrackBarValue.Name = "labelTrackBarValue";
            labelTrackBarValue.Size = new System.Drawing.Size(180, 13);
            labelTrackBarValue.TabIndex = 2;
            labelTrackBarValue.Text = "45";
            labelTrackBarValue.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelLow
            // 
            labelLow.AutoSize = true;
            labelLow.Location = new System.Drawing.Point(10, 51);
            labelLow.Name = "labelLow";
            labelLow.Size = new System.Drawing.Size(19, 13);
            labelLow.TabIndex = 1;
            labelLow.Text = "45";
            // 
            // trackBarFieldOfView
            // 
            trackBarFieldOfView.Location = new System.Drawing.Point(6, 19);
            trackBarFieldOfView.Maximum = 1750;
            trackBarFieldOfView.Minimum = 450;
            trackBarFieldOfView.Name = "trackBarFieldOfView";
            trackBarFieldOfView.Size = new System.Drawing.Size(258, 45);
            trackBarFieldOfView.TabIndex = 0;
            trackBarFieldOfView.TickFrequency = 50;
            trackBarFieldOfView.Value = 450;
            trackBarFieldOfView.Scroll += TrackBarFieldOfView_Scroll;
            // 
            // buttonSaveSettings
            // 
            buttonSaveSettings.Location = new System.Drawing.Point(55, 153);
            buttonSaveSettings.Name = "buttonSaveSettings";
            buttonSaveSettings.Size = new System.Drawing.Size(90, 23);
            buttonSaveSettings.TabIndex = 2;
            buttonSaveSettings.Text = "Save Settings";
            buttonSaveSettings.UseVisualStyleBackColor = true;
            buttonSaveSettings.Click += ButtonSaveSettings_Click;
            // 
            // buttonCloseWindow
            // 
            buttonCloseWindow.Location = new System.Drawing.Point(155, 153);
            buttonCloseWindow.Name = "buttonCloseWindow";
            buttonCloseWindow.Size = new System.Drawing.Size(90, 23);
            buttonCloseWindow.TabIndex = 3;
            buttonCloseWindow.Text = "Close Window";
            buttonCloseWindow.UseVisualStyleBackColor = true;
            buttonCloseWindow.Click += ButtonCloseWindow_Click;
            // 
            // Configuration
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(294, 182);
            Controls.Add(buttonCloseWindow);
            Controls.Add(buttonSaveSettings);
            Controls.Add(groupBoxSettings);
            Controls.Add(groupBoxVersion);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(300, 210);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(300, 210);
            Name = "Configuration";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Configuration";
            groupBoxVersion.ResumeLayout(false);
            groupBoxSettings.ResumeLayout(false);
            groupBoxSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)trackBarFieldOfView).EndInit();
            ResumeLayout(false);

        }
    }
}
