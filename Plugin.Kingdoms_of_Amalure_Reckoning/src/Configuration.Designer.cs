using System;
using System.Drawing;
using System.Windows.Forms;
using Library.Forms;

namespace Plugin.Kingdoms_of_Amalure_Reckoning
{
    partial class Configuration
    {
        private GroupBox groupBoxVersion;
        private ComboBoxNoFocus comboBoxGameVersion;
        private GroupBox groupBoxAspectRatio;
        private ButtonNoFocus buttonSaveSettings;
        private ButtonNoFocus buttonCloseWindow;
        private Label labelAuthor;
        private System.ComponentModel.IContainer components = null;
        private Label labelUncorrectedResolution;
        private NumericTextBox numericTextBoxNormalY;
        private NumericTextBox numericTextBoxNormalX;
        private NumericTextBox numericFov;
        private Label label2;
        private Label label1;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxVersion = new System.Windows.Forms.GroupBox();
            this.comboBoxGameVersion = new Library.Forms.ComboBoxNoFocus();
            this.groupBoxAspectRatio = new System.Windows.Forms.GroupBox();
            this.labelUncorrectedResolution = new System.Windows.Forms.Label();
            this.numericTextBoxNormalY = new Library.Forms.NumericTextBox();
            this.numericTextBoxNormalX = new Library.Forms.NumericTextBox();
            this.buttonSaveSettings = new Library.Forms.ButtonNoFocus();
            this.buttonCloseWindow = new Library.Forms.ButtonNoFocus();
            this.labelAuthor = new System.Windows.Forms.Label();
            this.numericFov = new Library.Forms.NumericTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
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
            // 
            // groupBoxAspectRatio
            // 
            this.groupBoxAspectRatio.Controls.Add(this.label2);
            this.groupBoxAspectRatio.Controls.Add(this.label1);
            this.groupBoxAspectRatio.Controls.Add(this.numericFov);
            this.groupBoxAspectRatio.Controls.Add(this.labelUncorrectedResolution);
            this.groupBoxAspectRatio.Controls.Add(this.numericTextBoxNormalY);
            this.groupBoxAspectRatio.Controls.Add(this.numericTextBoxNormalX);
            this.groupBoxAspectRatio.Location = new System.Drawing.Point(12, 70);
            this.groupBoxAspectRatio.Name = "groupBoxAspectRatio";
            this.groupBoxAspectRatio.Size = new System.Drawing.Size(270, 113);
            this.groupBoxAspectRatio.TabIndex = 2;
            this.groupBoxAspectRatio.TabStop = false;
            this.groupBoxAspectRatio.Text = "Fov and Scalling";
            // 
            // labelUncorrectedResolution
            // 
            this.labelUncorrectedResolution.AutoSize = true;
            this.labelUncorrectedResolution.Location = new System.Drawing.Point(6, 62);
            this.labelUncorrectedResolution.Name = "labelUncorrectedResolution";
            this.labelUncorrectedResolution.Size = new System.Drawing.Size(122, 13);
            this.labelUncorrectedResolution.TabIndex = 4;
            this.labelUncorrectedResolution.Text = "Uncorrected Resolution:";
            // 
            // numericTextBoxNormalY
            // 
            this.numericTextBoxNormalY.AllowSpace = false;
            this.numericTextBoxNormalY.Location = new System.Drawing.Point(206, 59);
            this.numericTextBoxNormalY.Name = "numericTextBoxNormalY";
            this.numericTextBoxNormalY.Size = new System.Drawing.Size(58, 20);
            this.numericTextBoxNormalY.TabIndex = 7;
            this.numericTextBoxNormalY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // numericTextBoxNormalX
            // 
            this.numericTextBoxNormalX.AllowSpace = false;
            this.numericTextBoxNormalX.Location = new System.Drawing.Point(141, 59);
            this.numericTextBoxNormalX.Name = "numericTextBoxNormalX";
            this.numericTextBoxNormalX.Size = new System.Drawing.Size(58, 20);
            this.numericTextBoxNormalX.TabIndex = 6;
            this.numericTextBoxNormalX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonSaveSettings
            // 
            this.buttonSaveSettings.Location = new System.Drawing.Point(55, 215);
            this.buttonSaveSettings.Name = "buttonSaveSettings";
            this.buttonSaveSettings.Size = new System.Drawing.Size(90, 23);
            this.buttonSaveSettings.TabIndex = 14;
            this.buttonSaveSettings.Text = "Save Settings";
            this.buttonSaveSettings.UseVisualStyleBackColor = true;
            this.buttonSaveSettings.Click += new System.EventHandler(ButtonSaveSettings_Click);
            // 
            // buttonCloseWindow
            // 
            this.buttonCloseWindow.Location = new System.Drawing.Point(155, 215);
            this.buttonCloseWindow.Name = "buttonCloseWindow";
            this.buttonCloseWindow.Size = new System.Drawing.Size(90, 23);
            this.buttonCloseWindow.TabIndex = 15;
            this.buttonCloseWindow.Text = "Close Window";
            this.buttonCloseWindow.UseVisualStyleBackColor = true;
            this.buttonCloseWindow.Click += new System.EventHandler(ButtonCloseWindow_Click);
            // 
            // labelAuthor
            // 
            this.labelAuthor.AutoSize = true;
            this.labelAuthor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAuthor.Location = new System.Drawing.Point(150, 186);
            this.labelAuthor.Name = "labelAuthor";
            this.labelAuthor.Size = new System.Drawing.Size(126, 13);
            this.labelAuthor.TabIndex = 16;
            this.labelAuthor.Text = "Made by Sam Rivers @ Example Crew";
            // 
            // numericFov
            // 
            this.numericFov.AllowSpace = false;
            this.numericFov.Location = new System.Drawing.Point(141, 30);
            this.numericFov.Name = "numericFov";
            this.numericFov.Size = new System.Drawing.Size(58, 20);
            this.numericFov.TabIndex = 8;
            this.numericFov.Text = "120";
            this.numericFov.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(59, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Field Of View :";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(205, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "degrees";
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 253);
            this.Controls.Add(this.labelAuthor);
            this.Controls.Add(this.buttonCloseWindow);
            this.Controls.Add(this.buttonSaveSettings);
            this.Controls.Add(this.groupBoxAspectRatio);
            this.Controls.Add(this.groupBoxVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(300, 281);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 281);
            this.Name = "Configuration";
            this.ShowIcon = false;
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
    }
}
