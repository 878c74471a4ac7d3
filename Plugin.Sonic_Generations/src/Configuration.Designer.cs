namespace Plugin.Sonic_Generations
{
    partial class Configuration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxVersion = new System.Windows.Forms.GroupBox();
            this.comboBoxGameVersion = new Library.Forms.ComboBoxNoFocus();
            this.groupBoxAspectRatio = new System.Windows.Forms.GroupBox();
            this.numericTextBoxAutoAspectRatioY = new Library.Forms.NumericTextBox();
            this.numericTextBoxAutoAspectRatioX = new Library.Forms.NumericTextBox();
            this.checkBoxAutoDetectAspectRatio = new Library.Forms.CheckBoxNoFocus();
            this.labelAspectRatio = new System.Windows.Forms.Label();
            this.numericTextBoxAspectRatioY = new Library.Forms.NumericTextBox();
            this.numericTextBoxAspectRatioX = new Library.Forms.NumericTextBox();
            this.comboBoxAspectRatio = new Library.Forms.ComboBoxNoFocus();
            this.buttonSaveSettings = new Library.Forms.ButtonNoFocus();
            this.buttonCloseWindow = new Library.Forms.ButtonNoFocus();
            this.checkBoxHUDScale = new System.Windows.Forms.CheckBox();
            this.groupBoxVersion.SuspendLayout();
            this.groupBoxAspectRatio.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxVersion
            // 
            this.groupBoxVersion.Controls.Add(this.comboBoxGameVersion);
            this.groupBoxVersion.Location = new System.Drawing.Point(12, 12);
            this.groupBoxVersion.Name = "groupBoxVersion";
            this.groupBoxVersion.Size = new System.Drawing.Size(270, 52);
            this.groupBoxVersion.TabIndex = 0;
            this.groupBoxVersion.TabStop = false;
            this.groupBoxVersion.Text = "Select Game Version";
            // 
            // comboBoxGameVersion
            // 
            this.comboBoxGameVersion.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxGameVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGameVersion.FormattingEnabled = true;
            this.comboBoxGameVersion.Location = new System.Drawing.Point(6, 19);
            this.comboBoxGameVersion.Name = "comboBoxGameVersion";
            this.comboBoxGameVersion.Size = new System.Drawing.Size(258, 21);
            this.comboBoxGameVersion.TabIndex = 1;
            this.comboBoxGameVersion.SelectedIndexChanged += new System.EventHandler(this.ComboBoxGameVersion_SelectedIndexChanged);
            // 
            // groupBoxAspectRatio
            // 
            this.groupBoxAspectRatio.Controls.Add(this.numericTextBoxAutoAspectRatioY);
            this.groupBoxAspectRatio.Controls.Add(this.numericTextBoxAutoAspectRatioX);
            this.groupBoxAspectRatio.Controls.Add(this.checkBoxAutoDetectAspectRatio);
            this.groupBoxAspectRatio.Controls.Add(this.labelAspectRatio);
            this.groupBoxAspectRatio.Controls.Add(this.numericTextBoxAspectRatioY);
            this.groupBoxAspectRatio.Controls.Add(this.numericTextBoxAspectRatioX);
            this.groupBoxAspectRatio.Controls.Add(this.comboBoxAspectRatio);
            this.groupBoxAspectRatio.Location = new System.Drawing.Point(12, 70);
            this.groupBoxAspectRatio.Name = "groupBoxAspectRatio";
            this.groupBoxAspectRatio.Size = new System.Drawing.Size(270, 97);
            this.groupBoxAspectRatio.TabIndex = 2;
            this.groupBoxAspectRatio.TabStop = false;
            this.groupBoxAspectRatio.Text = "Select Aspect-Ratio";
            // 
            // numericTextBoxAutoAspectRatioY
            // 
            this.numericTextBoxAutoAspectRatioY.AllowSpace = false;
            this.numericTextBoxAutoAspectRatioY.Enabled = false;
            this.numericTextBoxAutoAspectRatioY.Location = new System.Drawing.Point(206, 66);
            this.numericTextBoxAutoAspectRatioY.Name = "numericTextBoxAutoAspectRatioY";
            this.numericTextBoxAutoAspectRatioY.Size = new System.Drawing.Size(58, 20);
            this.numericTextBoxAutoAspectRatioY.TabIndex = 9;
            this.numericTextBoxAutoAspectRatioY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // numericTextBoxAutoAspectRatioX
            // 
            this.numericTextBoxAutoAspectRatioX.AllowSpace = false;
            this.numericTextBoxAutoAspectRatioX.Enabled = false;
            this.numericTextBoxAutoAspectRatioX.Location = new System.Drawing.Point(142, 66);
            this.numericTextBoxAutoAspectRatioX.Name = "numericTextBoxAutoAspectRatioX";
            this.numericTextBoxAutoAspectRatioX.Size = new System.Drawing.Size(58, 20);
            this.numericTextBoxAutoAspectRatioX.TabIndex = 8;
            this.numericTextBoxAutoAspectRatioX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // checkBoxAutoDetectAspectRatio
            // 
            this.checkBoxAutoDetectAspectRatio.AutoSize = true;
            this.checkBoxAutoDetectAspectRatio.Checked = true;
            this.checkBoxAutoDetectAspectRatio.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAutoDetectAspectRatio.Location = new System.Drawing.Point(39, 16);
            this.checkBoxAutoDetectAspectRatio.Name = "checkBoxAutoDetectAspectRatio";
            this.checkBoxAutoDetectAspectRatio.Size = new System.Drawing.Size(187, 17);
            this.checkBoxAutoDetectAspectRatio.TabIndex = 3;
            this.checkBoxAutoDetectAspectRatio.Text = "Automatically Detect Aspect-Ratio";
            this.checkBoxAutoDetectAspectRatio.UseVisualStyleBackColor = true;
            this.checkBoxAutoDetectAspectRatio.CheckedChanged += new System.EventHandler(this.CheckBoxAutoDetectAspectRatio_CheckedChanged);
            // 
            // labelAspectRatio
            // 
            this.labelAspectRatio.AutoSize = true;
            this.labelAspectRatio.Location = new System.Drawing.Point(8, 69);
            this.labelAspectRatio.Name = "labelAspectRatio";
            this.labelAspectRatio.Size = new System.Drawing.Size(96, 13);
            this.labelAspectRatio.TabIndex = 5;
            this.labelAspectRatio.Text = "Auto Aspect-Ratio:";
            // 
            // numericTextBoxAspectRatioY
            // 
            this.numericTextBoxAspectRatioY.AllowSpace = false;
            this.numericTextBoxAspectRatioY.Location = new System.Drawing.Point(206, 66);
            this.numericTextBoxAspectRatioY.Name = "numericTextBoxAspectRatioY";
            this.numericTextBoxAspectRatioY.Size = new System.Drawing.Size(58, 20);
            this.numericTextBoxAspectRatioY.TabIndex = 7;
            this.numericTextBoxAspectRatioY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericTextBoxAspectRatioY.Visible = false;
            // 
            // numericTextBoxAspectRatioX
            // 
            this.numericTextBoxAspectRatioX.AllowSpace = false;
            this.numericTextBoxAspectRatioX.Location = new System.Drawing.Point(142, 66);
            this.numericTextBoxAspectRatioX.Name = "numericTextBoxAspectRatioX";
            this.numericTextBoxAspectRatioX.Size = new System.Drawing.Size(58, 20);
            this.numericTextBoxAspectRatioX.TabIndex = 6;
            this.numericTextBoxAspectRatioX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericTextBoxAspectRatioX.Visible = false;
            // 
            // comboBoxAspectRatio
            // 
            this.comboBoxAspectRatio.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxAspectRatio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAspectRatio.Enabled = false;
            this.comboBoxAspectRatio.FormattingEnabled = true;
            this.comboBoxAspectRatio.Location = new System.Drawing.Point(6, 39);
            this.comboBoxAspectRatio.Name = "comboBoxAspectRatio";
            this.comboBoxAspectRatio.Size = new System.Drawing.Size(258, 21);
            this.comboBoxAspectRatio.TabIndex = 4;
            this.comboBoxAspectRatio.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAspectRatio_SelectedIndexChanged);
            // 
            // buttonSaveSettings
            // 
            this.buttonSaveSettings.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonSaveSettings.Location = new System.Drawing.Point(55, 193);
            this.buttonSaveSettings.Name = "buttonSaveSettings";
            this.buttonSaveSettings.Size = new System.Drawing.Size(90, 23);
            this.buttonSaveSettings.TabIndex = 10;
            this.buttonSaveSettings.Text = "Save Settings";
            this.buttonSaveSettings.UseVisualStyleBackColor = true;
            this.buttonSaveSettings.Click += new System.EventHandler(this.ButtonSaveSettings_Click);
            // 
            // buttonCloseWindow
            // 
            this.buttonCloseWindow.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCloseWindow.Location = new System.Drawing.Point(155, 193);
            this.buttonCloseWindow.Name = "buttonCloseWindow";
            this.buttonCloseWindow.Size = new System.Drawing.Size(90, 23);
            this.buttonCloseWindow.TabIndex = 11;
            this.buttonCloseWindow.Text = "Close Window";
            this.buttonCloseWindow.UseVisualStyleBackColor = true;
            this.buttonCloseWindow.Click += new System.EventHandler(this.ButtonCloseWindow_Click);
            // 
            // checkBoxHUDScale
            // 
            this.checkBoxHUDScale.AutoSize = true;
            this.checkBoxHUDScale.Checked = true;
            this.checkBoxHUDScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxHUDScale.Location = new System.Drawing.Point(98, 173);
            this.checkBoxHUDScale.Name = "checkBoxHUDScale";
            this.checkBoxHUDScale.Size = new System.Drawing.Size(108, 17);
            this.checkBoxHUDScale.TabIndex = 12;
            this.checkBoxHUDScale.Text = "Scale HUD Items";
            this.checkBoxHUDScale.UseVisualStyleBackColor = true;
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 222);
            this.Controls.Add(this.checkBoxHUDScale);
            this.Controls.Add(this.buttonCloseWindow);
            this.Controls.Add(this.buttonSaveSettings);
            this.Controls.Add(this.groupBoxAspectRatio);
            this.Controls.Add(this.groupBoxVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(300, 250);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 250);
            this.Name = "Configuration";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configuration";
            this.groupBoxVersion.ResumeLayout(false);
            this.groupBoxAspectRatio.ResumeLayout(false);
            this.groupBoxAspectRatio.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxVersion;
        private Library.Forms.ComboBoxNoFocus comboBoxGameVersion;
        private System.Windows.Forms.GroupBox groupBoxAspectRatio;
        private Library.Forms.NumericTextBox numericTextBoxAspectRatioY;
        private Library.Forms.NumericTextBox numericTextBoxAspectRatioX;
        private Library.Forms.NumericTextBox numericTextBoxAutoAspectRatioY;
        private Library.Forms.NumericTextBox numericTextBoxAutoAspectRatioX;
        private Library.Forms.ComboBoxNoFocus comboBoxAspectRatio;
        private System.Windows.Forms.Label labelAspectRatio;
        private Library.Forms.CheckBoxNoFocus checkBoxAutoDetectAspectRatio;
        private Library.Forms.ButtonNoFocus buttonSaveSettings;
        private Library.Forms.ButtonNoFocus buttonCloseWindow;
        private System.Windows.Forms.CheckBox checkBoxHUDScale;
    }
}
