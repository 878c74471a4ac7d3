namespace Plugin.Call_of_Duty_Modern_Warfare_3 {
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using Library.Forms;
    using Library.DetectDisplays;

    public class Configuration : Form {
        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            groupBoxVersion = new GroupBox();
            comboBoxGameVersion = new ComboBoxNoFocus();
            groupBoxAspectRatio = new GroupBox();
            numericTextBoxAutoDisplayCount = new NumericTextBox();
            labelDisplayCount = new Label();
            numericTextBoxDisplayCount = new NumericTextBox();
            numericTextBoxAutoNormalY = new NumericTextBox();
            numericTextBoxAutoCorrectedY = new NumericTextBox();
            numericTextBoxAutoCorrectedX = new NumericTextBox();
            numericTextBoxAutoNormalX = new NumericTextBox();
            checkBoxAutoDetectDisplay = new CheckBoxNoFocus();
            labelCorrectedResolution = new Label();
            labelUncorrectedResolution = new Label();
            numericTextBoxCorrectedY = new NumericTextBox();
            numericTextBoxCorrectedX = new NumericTextBox();
            numericTextBoxNormalY = new NumericTextBox();
            numericTextBoxNormalX = new NumericTextBox();
            buttonSaveSettings = new ButtonNoFocus();
            buttonCloseWindow = new ButtonNoFocus();
            checkBoxEnableCrosshair = new CheckBox();
            groupBoxVersion.SuspendLayout();
            groupBoxAspectRatio.SuspendLayout();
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
            comboBoxGameVersion.TabIndex = 1;
            comboBoxGameVersion.SelectedIndexChanged += new System.EventHandler(ComboBoxGameVersion_SelectedIndexChanged);
            // 
            // groupBoxAspectRatio
            // 
            groupBoxAspectRatio.Controls.Add(numericTextBoxAutoDisplayCount);
            groupBoxAspectRatio.Controls.Add(labelDisplayCount);
            groupBoxAspectRatio.Controls.Add(numericTextBoxDisplayCount);
            groupBoxAspectRatio.Controls.Add(numericTextBoxAutoNormalY);
            groupBoxAspectRatio.Controls.Add(numericTextBoxAutoCorrectedY);
            groupBoxAspectRatio.Controls.Add(numericTextBoxAutoCorrectedX);
            groupBoxAspectRatio.Controls.Add(numericTextBoxAutoNormalX);
            groupBoxAspectRatio.Controls.Add(checkBoxAutoDetectDisplay);
            groupBoxAspectRatio.Controls.Add(labelCorrectedResolution);
            groupBoxAspectRatio.Controls.Add(labelUncorrectedResolution);
            groupBoxAspectRatio.Controls.Add(numericTextBoxCorrectedY);
            groupBoxAspectRatio.Controls.Add(numericTextBoxCorrectedX);
            groupBoxAspectRatio.Controls.Add(numericTextBoxNormalY);
            groupBoxAspectRatio.Controls.Add(numericTextBoxNormalX);
            groupBoxAspectRatio.Location = new System.Drawing.Point(12, 70);
            groupBoxAspectRatio.Name = "groupBoxAspectRatio";
            groupBoxAspectRatio.Size = new System.Drawing.Size(270, 113);
            groupBoxAspectRatio.TabIndex = 2;
            groupBoxAspectRatio.TabStop = false;
            groupBoxAspectRatio.Text = "Enter Resolutions for HUD Placement";
            // 
            // numericTextBoxAutoDisplayCount
            // 
            numericTextBoxAutoDisplayCount.AllowSpace = false;
            numericTextBoxAutoDisplayCount.Enabled = false;
            numericTextBoxAutoDisplayCount.Location = new System.Drawing.Point(142, 33);
            numericTextBoxAutoDisplayCount.Name = "numericTextBoxAutoDisplayCount";
            numericTextBoxAutoDisplayCount.Size = new System.Drawing.Size(58, 20);
            numericTextBoxAutoDisplayCount.TabIndex = 16;
            numericTextBoxAutoDisplayCount.TextAlign = HorizontalAlignment.Center;
            // 
            // labelDisplayCount
            // 
            labelDisplayCount.AutoSize = true;
            labelDisplayCount.Location = new System.Drawing.Point(6, 36);
            labelDisplayCount.Name = "labelDisplayCount";
            labelDisplayCount.Size = new System.Drawing.Size(75, 13);
            labelDisplayCount.TabIndex = 15;
            labelDisplayCount.Text = "Display Count:";
            // 
            // numericTextBoxDisplayCount
            // 
            numericTextBoxDisplayCount.AllowSpace = false;
            numericTextBoxDisplayCount.Location = new System.Drawing.Point(142, 33);
            numericTextBoxDisplayCount.Name = "numericTextBoxDisplayCount";
            numericTextBoxDisplayCount.Size = new System.Drawing.Size(58, 20);
            numericTextBoxDisplayCount.TabIndex = 14;
            numericTextBoxDisplayCount.TextAlign = HorizontalAlignment.Center;
            numericTextBoxDisplayCount.Visible = false;
            // 
            // numericTextBoxAutoNormalY
            // 
            numericTextBoxAutoNormalY.AllowSpace = false;
            numericTextBoxAutoNormalY.Enabled = false;
            numericTextBoxAutoNormalY.Location = new System.Drawing.Point(206, 59);
            numericTextBoxAutoNormalY.Name = "numericTextBoxAutoNormalY";
            numericTextBoxAutoNormalY.Size = new System.Drawing.Size(58, 20);
            numericTextBoxAutoNormalY.TabIndex = 11;
            numericTextBoxAutoNormalY.TextAlign = HorizontalAlignment.Center;
            // 
            // numericTextBoxAutoCorrectedY
            // 
            numericTextBoxAutoCorrectedY.AllowSpace = false;
            numericTextBoxAutoCorrectedY.Enabled = false;
            numericTextBoxAutoCorrectedY.Location = new System.Drawing.Point(206, 85);
            numericTextBoxAutoCorrectedY.Name = "numericTextBoxAutoCorrectedY";
            numericTextBoxAutoCorrectedY.Size = new System.Drawing.Size(58, 20);
            numericTextBoxAutoCorrectedY.TabIndex = 13;
            numericTextBoxAutoCorrectedY.TextAlign = HorizontalAlignment.Center;
            // 
            // numericTextBoxAutoCorrectedX
            // 
            numericTextBoxAutoCorrectedX.AllowSpace = false;
            numericTextBoxAutoCorrectedX.Enabled = false;
            numericTextBoxAutoCorrectedX.Location = new System.Drawing.Point(142, 85);
            numericTextBoxAutoCorrectedX.Name = "numericTextBoxAutoCorrectedX";
            numericTextBoxAutoCorrectedX.Size = new System.Drawing.Size(58, 20);
            numericTextBoxAutoCorrectedX.TabIndex = 12;
            numericTextBoxAutoCorrectedX.TextAlign = HorizontalAlignment.Center;
            // 
            // numericTextBoxAutoNormalX
            // 
            numericTextBoxAutoNormalX.AllowSpace = false;
            numericTextBoxAutoNormalX.Enabled = false;
            numericTextBoxAutoNormalX.Location = new System.Drawing.Point(142, 59);
            numericTextBoxAutoNormalX.Name = "numericTextBoxAutoNormalX";
            numericTextBoxAutoNormalX.Size = new System.Drawing.Size(58, 20);
            numericTextBoxAutoNormalX.TabIndex = 10;
            numericTextBoxAutoNormalX.TextAlign = HorizontalAlignment.Center;
            // 
            // checkBoxAutoDetectDisplay
            // 
            checkBoxAutoDetectDisplay.AutoSize = true;
            checkBoxAutoDetectDisplay.Checked = true;
            checkBoxAutoDetectDisplay.CheckState = CheckState.Checked;
            checkBoxAutoDetectDisplay.Location = new System.Drawing.Point(48, 16);
            checkBoxAutoDetectDisplay.Name = "checkBoxAutoDetectDisplay";
            checkBoxAutoDetectDisplay.Size = new System.Drawing.Size(176, 17);
            checkBoxAutoDetectDisplay.TabIndex = 3;
            checkBoxAutoDetectDisplay.Text = "Automatically Detect Resolution";
            checkBoxAutoDetectDisplay.UseVisualStyleBackColor = true;
            checkBoxAutoDetectDisplay.CheckedChanged += new System.EventHandler(CheckBoxAutoDetectDisplay_CheckedChanged);
            // 
            // labelCorrectedResolution
            // 
            labelCorrectedResolution.AutoSize = true;
            labelCorrectedResolution.Location = new System.Drawing.Point(6, 88);
            labelCorrectedResolution.Name = "labelCorrectedResolution";
            labelCorrectedResolution.Size = new System.Drawing.Size(109, 13);
            labelCorrectedResolution.TabIndex = 5;
            labelCorrectedResolution.Text = "Corrected Resolution:";
            // 
            // labelUncorrectedResolution
            // 
            labelUncorrectedResolution.AutoSize = true;
            labelUncorrectedResolution.Location = new System.Drawing.Point(6, 62);
            labelUncorrectedResolution.Name = "labelUncorrectedResolution";
            labelUncorrectedResolution.Size = new System.Drawing.Size(122, 13);
            labelUncorrectedResolution.TabIndex = 4;
            labelUncorrectedResolution.Text = "Uncorrected Resolution:";
            // 
            // numericTextBoxCorrectedY
            // 
            numericTextBoxCorrectedY.AllowSpace = false;
            numericTextBoxCorrectedY.Location = new System.Drawing.Point(206, 85);
            numericTextBoxCorrectedY.Name = "numericTextBoxCorrectedY";
            numericTextBoxCorrectedY.Size = new System.Drawing.Size(58, 20);
            numericTextBoxCorrectedY.TabIndex = 9;
            numericTextBoxCorrectedY.TextAlign = HorizontalAlignment.Center;
            numericTextBoxCorrectedY.Visible = false;
            // 
            // numericTextBoxCorrectedX
            // 
            numericTextBoxCorrectedX.AllowSpace = false;
            numericTextBoxCorrectedX.Location = new System.Drawing.Point(142, 85);
            numericTextBoxCorrectedX.Name = "numericTextBoxCorrectedX";
            numericTextBoxCorrectedX.Size = new System.Drawing.Size(58, 20);
            numericTextBoxCorrectedX.TabIndex = 8;
            numericTextBoxCorrectedX.TextAlign = HorizontalAlignment.Center;
            numericTextBoxCorrectedX.Visible = false;
            // 
            // numericTextBoxNormalY
            // 
            numericTextBoxNormalY.AllowSpace = false;
            numericTextBoxNormalY.Location = new System.Drawing.Point(206, 59);
            numericTextBoxNormalY.Name = "numericTextBoxNormalY";
            numericTextBoxNormalY.Size = new System.Drawing.Size(58, 20);
            numericTextBoxNormalY.TabIndex = 7;
            numericTextBoxNormalY.TextAlign = HorizontalAlignment.Center;
            numericTextBoxNormalY.Visible = false;
            // 
            // numericTextBoxNormalX
            // 
            numericTextBoxNormalX.AllowSpace = false;
            numericTextBoxNormalX.Location = new System.Drawing.Point(142, 59);
            numericTextBoxNormalX.Name = "numericTextBoxNormalX";
            numericTextBoxNormalX.Size = new System.Drawing.Size(58, 20);
            numericTextBoxNormalX.TabIndex = 6;
            numericTextBoxNormalX.TextAlign = HorizontalAlignment.Center;
            numericTextBoxNormalX.Visible = false;
            // 
            // buttonSaveSettings
            // 
            buttonSaveSettings.Anchor = AnchorStyles.Bottom;
            buttonSaveSettings.Location = new System.Drawing.Point(55, 209);
            buttonSaveSettings.Name = "buttonSaveSettings";
            buttonSaveSettings.Size = new System.Drawing.Size(90, 23);
            buttonSaveSettings.TabIndex = 14;
            buttonSaveSettings.Text = "Save Settings";
            buttonSaveSettings.UseVisualStyleBackColor = true;
            buttonSaveSettings.Click += new System.EventHandler(ButtonSaveSettings_Click);
            // 
            // buttonCloseWindow
            // 
            buttonCloseWindow.Anchor = AnchorStyles.Bottom;
            buttonCloseWindow.Location = new System.Drawing.Point(155, 209);
            buttonCloseWindow.Name = "buttonCloseWindow";
            buttonCloseWindow.Size = new System.Drawing.Size(90, 23);
            buttonCloseWindow.TabIndex = 15;
            buttonCloseWindow.Text = "Close Window";
            buttonCloseWindow.UseVisualStyleBackColor = true;
            buttonCloseWindow.Click += new System.EventHandler(ButtonCloseWindow_Click);
            // 
            // checkBoxEnableCrosshair
            // 
            checkBoxEnableCrosshair.AutoSize = true;
            checkBoxEnableCrosshair.Checked = true;
            checkBoxEnableCrosshair.CheckState = CheckState.Checked;
            checkBoxEnableCrosshair.Location = new System.Drawing.Point(99, 189);
            checkBoxEnableCrosshair.Name = "checkBoxEnableCrosshair";
            checkBoxEnableCrosshair.Size = new System.Drawing.Size(105, 17);
            checkBoxEnableCrosshair.TabIndex = 16;
            checkBoxEnableCrosshair.Text = "Enable Crosshair";
            checkBoxEnableCrosshair.UseVisualStyleBackColor = true;
            // 
            // Configuration
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(294, 238);
            Controls.Add(checkBoxEnableCrosshair);
            Controls.Add(buttonCloseWindow);
            Controls.Add(buttonSaveSettings);
            Controls.Add(groupBoxAspectRatio);
            Controls.Add(groupBoxVersion);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(300, 266);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(300, 266);
            Name = "Configuration";
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Configuration";
            groupBoxVersion.ResumeLayout(false);
            groupBoxAspectRatio.ResumeLayout(false);
            groupBoxAspectRatio.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        #region Attributes

        private GroupBox groupBoxVersion;
        private ComboBoxNoFocus comboBoxGameVersion;
        private GroupBox groupBoxAspectRatio;
        private NumericTextBox numericTextBoxCorrectedY;
        private NumericTextBox numericTextBoxCorrectedX;
        private NumericTextBox numericTextBoxNormalY;
        private NumericTextBox numericTextBoxNormalX;
        private Label labelCorrectedResolution;
        private Label labelUncorrectedResolution;
        private CheckBoxNoFocus checkBoxAutoDetectDisplay;
        private NumericTextBox numericTextBoxAutoNormalX;
        private NumericTextBox numericTextBoxAutoNormalY;
        private NumericTextBox numericTextBoxAutoCorrectedY;
        private NumericTextBox numericTextBoxAutoCorrectedX;
        private ButtonNoFocus buttonSaveSettings;
        private ButtonNoFocus buttonCloseWindow;
        private NumericTextBox numericTextBoxDisplayCount;
        private NumericTextBox numericTextBoxAutoDisplayCount;
        private Label labelDisplayCount;
        private CheckBox checkBoxEnableCrosshair;

        #endregion

        #region Constructors

        public Configuration() {
            InitializeComponent();

            Load += Configuration_Load;
            FormClosed += Configuration_FormClosed;
            comboBoxGameVersion.DrawItem += ComboBoxGameVersion_DrawItem;

            comboBoxGameVersion.Items.Add("v1.5.387 (Multi-Player)");
            comboBoxGameVersion.Items.Add("v1.4.382 (Multi-Player)");
            comboBoxGameVersion.Items.Add("v1.4.368 (Multi-Player)");
            comboBoxGameVersion.Items.Add("v1.4.364 (Multi-Player)");
            comboBoxGameVersion.Items.Add("v1.3.362 (Multi-Player)");
            comboBoxGameVersion.Items.Add("v1.2.358 (Multi-Player)");
            comboBoxGameVersion.Items.Add("v1.5.387 (Single-Player)");
            comboBoxGameVersion.Items.Add("v1.4.382 (Single-Player)");
            comboBoxGameVersion.Items.Add("v1.4.368 (Single-Player)");
            comboBoxGameVersion.Items.Add("v1.2.358 (Single-Player)");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Configuration window - on load event
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void Configuration_Load(object sender, EventArgs e) {
            comboBoxGameVersion.SelectedIndex = global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.GameVersion;
            numericTextBoxDisplayCount.Text = global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.DisplayCount.ToString();
            numericTextBoxNormalX.Text = global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.NormalX.ToString();
            numericTextBoxNormalY.Text = global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.NormalY.ToString();
            numericTextBoxCorrectedX.Text = global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.CorrectedX.ToString();
            numericTextBoxCorrectedY.Text = global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.CorrectedY.ToString();

            if (global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked)) {
                checkBoxAutoDetectDisplay.CheckState = CheckState.Checked;

                numericTextBoxDisplayCount.Visible = false;
                numericTextBoxNormalX.Visible = false;
                numericTextBoxNormalY.Visible = false;
                numericTextBoxCorrectedX.Visible = false;
                numericTextBoxCorrectedY.Visible = false;

                numericTextBoxAutoDisplayCount.Visible = true;
                numericTextBoxAutoNormalX.Visible = true;
                numericTextBoxAutoNormalY.Visible = true;
                numericTextBoxAutoCorrectedX.Visible = true;
                numericTextBoxAutoCorrectedY.Visible = true;

                DetectDisplays d = new DetectDisplays();
                numericTextBoxAutoDisplayCount.Text = d.DisplayCount.ToString();
                numericTextBoxAutoNormalX.Text = (d.HUDWidth * d.DisplayCount).ToString();
                numericTextBoxAutoNormalY.Text = d.HUDHeight.ToString();
                numericTextBoxAutoCorrectedX.Text = d.HorizontalResolution.ToString();
                numericTextBoxAutoCorrectedY.Text = d.VerticalResolution.ToString();
            }
            else {
                checkBoxAutoDetectDisplay.CheckState = CheckState.Unchecked;

                numericTextBoxDisplayCount.Visible = true;
                numericTextBoxNormalX.Visible = true;
                numericTextBoxNormalY.Visible = true;
                numericTextBoxCorrectedX.Visible = true;
                numericTextBoxCorrectedY.Visible = true;

                numericTextBoxAutoDisplayCount.Visible = false;
                numericTextBoxAutoNormalX.Visible = false;
                numericTextBoxAutoNormalY.Visible = false;
                numericTextBoxAutoCorrectedX.Visible = false;
                numericTextBoxAutoCorrectedY.Visible = false;
            }

            if (global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.Crosshair.Equals(CheckState.Checked)) {
                checkBoxEnableCrosshair.CheckState = CheckState.Checked;
            }
            else {
                checkBoxEnableCrosshair.CheckState = CheckState.Unchecked;
            }

            if (comboBoxGameVersion.SelectedIndex >= 5 && comboBoxGameVersion.SelectedIndex <= 7) {
                checkBoxEnableCrosshair.Enabled = true;
            }
            else {
                checkBoxEnableCrosshair.CheckState = CheckState.Checked;
                checkBoxEnableCrosshair.Enabled = false;
            }
        }

        /// <summary>
        /// Configuration form closed event
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void Configuration_FormClosed(object sender, EventArgs e) {
            SaveSettings();
        }

        /// <summary>
        /// Game version combo box draw item
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">DrawItemEventArgs e</param>
        private void ComboBoxGameVersion_DrawItem(object sender, DrawItemEventArgs e) {
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index >= 0) {
                string text = (string)comboBoxGameVersion.Items[e.Index];
                using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(text, e.Font, brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
            }
        }

        /// <summary>
        /// Save settings
        /// </summary>
        private void SaveSettings() {
            try { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.GameVersion = comboBoxGameVersion.SelectedIndex; }
            catch { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.GameVersion = 0; }

            try { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.AutoDetection = checkBoxAutoDetectDisplay.CheckState; }
            catch { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.AutoDetection = CheckState.Checked; }

            try { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.DisplayCount = System.Convert.ToInt32(numericTextBoxDisplayCount.Text); }
            catch { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.DisplayCount = 3; }

            try { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.NormalX = System.Convert.ToInt32(numericTextBoxNormalX.Text); }
            catch { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.NormalX = 5760; }

            try { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.NormalY = System.Convert.ToInt32(numericTextBoxNormalY.Text); }
            catch { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.NormalY = 1080; }

            try { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.CorrectedX = System.Convert.ToInt32(numericTextBoxCorrectedX.Text); }
            catch { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.CorrectedX = 6056; }

            try { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.CorrectedY = System.Convert.ToInt32(numericTextBoxCorrectedY.Text); }
            catch { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.CorrectedY = 1080; }

            try { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.Crosshair = checkBoxEnableCrosshair.CheckState; }
            catch { global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.Crosshair = CheckState.Checked; }

            global::Plugin.Call_of_Duty_Modern_Warfare_3.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Event handler for the "Auto Detect" check box
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void CheckBoxAutoDetectDisplay_CheckedChanged(object sender, EventArgs e) {
            if (checkBoxAutoDetectDisplay.CheckState.Equals(CheckState.Checked)) {
                numericTextBoxDisplayCount.Visible = false;
                numericTextBoxNormalX.Visible = false;
                numericTextBoxNormalY.Visible = false;
                numericTextBoxCorrectedX.Visible = false;
                numericTextBoxCorrectedY.Visible = false;

                numericTextBoxAutoDisplayCount.Visible = true;
                numericTextBoxAutoNormalX.Visible = true;
                numericTextBoxAutoNormalY.Visible = true;
                numericTextBoxAutoCorrectedX.Visible = true;
                numericTextBoxAutoCorrectedY.Visible = true;

                DetectDisplays d = new DetectDisplays();
                numericTextBoxAutoDisplayCount.Text = d.DisplayCount.ToString();
                numericTextBoxAutoNormalX.Text = (d.HUDWidth * d.DisplayCount).ToString();
                numericTextBoxAutoNormalY.Text = d.HUDHeight.ToString();
                numericTextBoxAutoCorrectedX.Text = d.HorizontalResolution.ToString();
                numericTextBoxAutoCorrectedY.Text = d.VerticalResolution.ToString();
            }
            else {
                numericTextBoxDisplayCount.Visible = true;
                numericTextBoxNormalX.Visible = true;
                numericTextBoxNormalY.Visible = true;
                numericTextBoxCorrectedX.Visible = true;
                numericTextBoxCorrectedY.Visible = true;

                numericTextBoxAutoDisplayCount.Visible = false;
                numericTextBoxAutoNormalX.Visible = false;
                numericTextBoxAutoNormalY.Visible = false;
                numericTextBoxAutoCorrectedX.Visible = false;
                numericTextBoxAutoCorrectedY.Visible = false;
            }
        }

        /// <summary>
        /// Event handler for the "Save Settings" button clicked
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void ButtonSaveSettings_Click(object sender, EventArgs e) {
            SaveSettings();
        }

        /// <summary>
        /// Event handler for the "Close Window" button clicked
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void ButtonCloseWindow_Click(object sender, EventArgs e) {
            Close();
        }

        private void ComboBoxGameVersion_SelectedIndexChanged(object sender, EventArgs e) {
            if (comboBoxGameVersion.SelectedIndex >= 5 && comboBoxGameVersion.SelectedIndex <= 7) {
                checkBoxEnableCrosshair.Enabled = true;
            }
            else {
                checkBoxEnableCrosshair.CheckState = CheckState.Checked;
                checkBoxEnableCrosshair.Enabled = false;
            }
        }
        #endregion
    }
}
