/*
 * A settings dialog where the user picks a game version and an aspect ratio, and the choices are
 * kept in the user-scoped Settings.Default store. The constructor fills both combo boxes and hooks
 * Load and FormClosed. Load copies the stored values into the controls. The check box handler and
 * the combo box handler then switch which ratio fields are shown and editable. SaveSettings writes
 * the controls back, both from the Save button and again whenever the form closes. The item order
 * in the aspect-ratio list matters, because index 19 ("Custom") and the stored index both depend
 * on it.
 */
#region Using Directives

using System;

using System.Drawing;
using System.Windows.Forms;

using Library.Forms;

using Plugin.Call_of_Duty_2.Properties;

using Library.DetectDisplays;
using Library.Math;

#endregion

namespace Plugin.Call_of_Duty_2
{
	/// <summary>
	/// Configuration Window
	/// </summary>
	public class Configuration : Form
	{
		#region Constructor

		/// <summary>
		/// Configuration Window
		/// </summary>
		public Configuration()
		{
			// InitializeComponent is required for Windows Form Designer support.
			this.InitializeComponent();

			// Load must run after the items below are added, because it restores each combo box by
			// SelectedIndex; FormClosed saves, so closing without pressing Save still persists
			// what is shown.
			this.Load += new EventHandler(this.Configuration_Load);
			this.FormClosed += new FormClosedEventHandler(this.Configuration_FormClosed);

			// Both combo boxes use OwnerDrawFixed (set in InitializeComponent), so nothing is
			// painted for their items unless these DrawItem handlers are attached.
			this.comboBoxGameVersion.DrawItem += new DrawItemEventHandler(this.ComboBoxGameVersion_DrawItem);
			this.comboBoxGameVersion.Items.Add("v1.3 (Multi-Player)");
			this.comboBoxGameVersion.Items.Add("v1.3 (Single-Player)");
			this.comboBoxGameVersion.Items.Add("v1.0 (Single-Player)");

			// Stored indexes refer to this order: 0 to 5 are the single-screen ratios, 6 to 11 the
			// double, 12 to 17 the triple, 18 is Cinema and 19 is Custom. The stored default 17 is
			// therefore "3 x 16:9".
			this.comboBoxAspectRatio.DrawItem += new DrawItemEventHandler(this.ComboBoxAspectRatio_DrawItem);
			this.comboBoxAspectRatio.Items.Add("1 x 5:4");
			this.comboBoxAspectRatio.Items.Add("1 x 4:3");
			this.comboBoxAspectRatio.Items.Add("1 x 16:10");
			this.comboBoxAspectRatio.Items.Add("1 x 15:9");
			this.comboBoxAspectRatio.Items.Add("1 x 17:10");
			this.comboBoxAspectRatio.Items.Add("1 x 16:9");
			this.comboBoxAspectRatio.Items.Add("2 x 5:4");
			this.comboBoxAspectRatio.Items.Add("2 x 4:3");
			this.comboBoxAspectRatio.Items.Add("2 x 16:10");
			this.comboBoxAspectRatio.Items.Add("2 x 15:9");
			this.comboBoxAspectRatio.Items.Add("2 x 17:10");
			this.comboBoxAspectRatio.Items.Add("2 x 16:9");
			this.comboBoxAspectRatio.Items.Add("3 x 5:4");
			this.comboBoxAspectRatio.Items.Add("3 x 4:3");
			this.comboBoxAspectRatio.Items.Add("3 x 16:10");
			this.comboBoxAspectRatio.Items.Add("3 x 15:9");
			this.comboBoxAspectRatio.Items.Add("3 x 17:10");
			this.comboBoxAspectRatio.Items.Add("3 x 16:9");
			this.comboBoxAspectRatio.Items.Add("Cinema (2.39:1)");
			this.comboBoxAspectRatio.Items.Add("Custom");
		}

		#endregion

		#region Methods

		#region CheckBox Events

		/// <summary>
		/// Mirrors the branches in Configuration_Load, so a change to one must be made in the
		/// other. Checked shows the read-only detected ratio; unchecked shows the editable custom
		/// fields.
		/// </summary>
		private void CheckBoxAutoDetectAspectRatio_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked))
			{
				this.labelAspectRatio.Text = "Auto Aspect-Ratio:";

				this.comboBoxAspectRatio.Enabled = false;

				this.numericTextBoxAspectRatioX.Visible = false;
				this.numericTextBoxAspectRatioY.Visible = false;

				this.numericTextBoxAutoAspectRatioX.Visible = true;
				this.numericTextBoxAutoAspectRatioY.Visible = true;

				DetectDisplays detectDisplays = new DetectDisplays();

				// Reduces the resolution by its greatest common divisor: 1920x1080 has a GCD of
				// 120 and gives 16 and 9, while 1680x1050 has a GCD of 210 and gives 8 and 5.
				int ratio = MathFunctions.GreatestCommonDivisor(detectDisplays.HorizontalResolution, detectDisplays.VerticalResolution);
					
				this.numericTextBoxAutoAspectRatioX.Text = (detectDisplays.HorizontalResolution / ratio).ToString();
				this.numericTextBoxAutoAspectRatioY.Text = (detectDisplays.VerticalResolution / ratio).ToString();
			}
			else
			{
				this.labelAspectRatio.Text = "Custom Aspect-Ratio:";

				this.comboBoxAspectRatio.Enabled = true;

				this.numericTextBoxAspectRatioX.Visible = true;
				this.numericTextBoxAspectRatioY.Visible = true;

				this.numericTextBoxAutoAspectRatioX.Visible = false;
				this.numericTextBoxAutoAspectRatioY.Visible = false;

				// Index 19 is "Custom"; only then can the X and Y boxes be typed into.
				if (this.comboBoxAspectRatio.SelectedIndex == 19)
				{
					this.numericTextBoxAspectRatioX.Enabled = true;
					this.numericTextBoxAspectRatioY.Enabled = true;
				}
				else
				{
					this.numericTextBoxAspectRatioX.Enabled = false;
					this.numericTextBoxAspectRatioY.Enabled = false;
				}
			}
		}

		#endregion

		#region ComboBox Events

		/// <summary>
		/// Also fires when Load sets SelectedIndex. At that moment the check box still has its
		/// designer state, so the custom fields may be disabled here and corrected when the check
		/// box state is restored.
		/// </summary>
		private void ComboBoxAspectRatio_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ((this.checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked) == false) && (this.comboBoxAspectRatio.SelectedIndex == 19))
			{
				this.numericTextBoxAspectRatioX.Enabled = true;
				this.numericTextBoxAspectRatioY.Enabled = true;
			}
			else
			{
				this.numericTextBoxAspectRatioX.Enabled = false;
				this.numericTextBoxAspectRatioY.Enabled = false;
			}
		}

		#endregion

		#region ComboBox Fix For Windows 7

		/// <summary>
		/// Paints background and focus first, then the text one pixel lower. Index is -1 when there
		/// is no item to draw, so the text step is skipped.
		/// </summary>
		private void ComboBoxGameVersion_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();

			if (e.Index > -1)
			{
				string item = (string)this.comboBoxGameVersion.Items[e.Index];
					
				using (SolidBrush brush = new SolidBrush(e.ForeColor))
					e.Graphics.DrawString(item, e.Font, brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
			}
		}

		private void ComboBoxAspectRatio_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();

			if (e.Index > -1)
			{
				string item = (string)this.comboBoxAspectRatio.Items[e.Index];

				using (SolidBrush brush = new SolidBrush(e.ForeColor))
					e.Graphics.DrawString(item, e.Font, brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
			}
		}

		#endregion

		#region Button Events

		private void ButtonSaveSettings_Click(object sender, EventArgs e)
		{
			this.SaveSettings();
		}

		private void ButtonCloseWindow_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

		#region Configuration Events

		private void Configuration_Load(object sender, EventArgs e)
		{
			// Restore Previously Saved Settings
			this.comboBoxGameVersion.SelectedIndex = Settings.Default.GameVersion;
			// SelectedIndexChanged is raised here, before the check box state below is restored.
			this.comboBoxAspectRatio.SelectedIndex = Settings.Default.AspectRatio;
			this.numericTextBoxAspectRatioX.Text = Settings.Default.AspectX.ToString();
			this.numericTextBoxAspectRatioY.Text = Settings.Default.AspectY.ToString();

			if (Settings.Default.AutoDetection.Equals(CheckState.Checked))
			{
				this.checkBoxAutoDetectAspectRatio.CheckState = CheckState.Checked;

				this.labelAspectRatio.Text = "Auto Aspect-Ratio:";

				this.comboBoxAspectRatio.Enabled = false;

				this.numericTextBoxAspectRatioX.Visible = false;
				this.numericTextBoxAspectRatioY.Visible = false;

				this.numericTextBoxAutoAspectRatioX.Visible = true;
				this.numericTextBoxAutoAspectRatioY.Visible = true;

				DetectDisplays detectDisplays = new DetectDisplays();

				int ratio = MathFunctions.GreatestCommonDivisor(detectDisplays.HorizontalResolution, detectDisplays.VerticalResolution);

				this.numericTextBoxAutoAspectRatioX.Text = (detectDisplays.HorizontalResolution / ratio).ToString();
				this.numericTextBoxAutoAspectRatioY.Text = (detectDisplays.VerticalResolution / ratio).ToString();
			}
			else
			{
				// The designer starts the box checked, so unchecking it raises CheckedChanged.
				// That handler sets the custom fields' Enabled state from index 19, which this
				// branch does not do itself.
				this.checkBoxAutoDetectAspectRatio.CheckState = CheckState.Unchecked;

				this.labelAspectRatio.Text = "Custom Aspect-Ratio:";

				this.comboBoxAspectRatio.Enabled = true;

				this.numericTextBoxAspectRatioX.Visible = true;
				this.numericTextBoxAspectRatioY.Visible = true;

				this.numericTextBoxAutoAspectRatioX.Visible = false;
				this.numericTextBoxAutoAspectRatioY.Visible = false;
			}
		}

		private void Configuration_FormClosed(object sender, EventArgs e)
		{
			this.SaveSettings();
		}

		#endregion

		/// <summary>
		/// Each value has its own try so that one failure falls back to that value's default
		/// without skipping the rest. The fallbacks 0, 17, Checked, 16 and 3 equal the
		/// DefaultSettingValue attributes in Settings. Convert.ToInt32 throws on empty, non-numeric
		/// or out-of-range text, which is what leads to 16 or 3 being used.
		/// </summary>
		private void SaveSettings()
		{
			try
			{
				Settings.Default.GameVersion = this.comboBoxGameVersion.SelectedIndex;
			}
			catch
			{
				Settings.Default.GameVersion = 0;
			}

			try
			{
				Settings.Default.AspectRatio = this.comboBoxAspectRatio.SelectedIndex;
			}
			catch
			{
				Settings.Default.AspectRatio = 17;
			}

			try
			{
				Settings.Default.AutoDetection = this.checkBoxAutoDetectAspectRatio.CheckState;
			}
			catch
			{
				Settings.Default.AutoDetection = CheckState.Checked;
			}
				
			try
			{
				Settings.Default.AspectX = Convert.ToInt32(this.numericTextBoxAspectRatioX.Text);
			}
			catch
			{
				Settings.Default.AspectX = 16;
			}

			try
			{
				Settings.Default.AspectY = Convert.ToInt32(this.numericTextBoxAspectRatioY.Text);
			}
			catch
			{
				Settings.Default.AspectY = 3;
			}

			// Without Save the assignments above last only for the running process.
			Settings.Default.Save();
		}

		#endregion
		#region Dispose, Initialize Master Components

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Initialize Components

		#region Variables

		private GroupBox groupBoxVersion;
		private ComboBoxNoFocus comboBoxGameVersion;

		private GroupBox groupBoxAspectRatio;
		private NumericTextBox numericTextBoxAspectRatioY;
		private NumericTextBox numericTextBoxAspectRatioX;
		private NumericTextBox numericTextBoxAutoAspectRatioY;
		private NumericTextBox numericTextBoxAutoAspectRatioX;
		private ComboBoxNoFocus comboBoxAspectRatio;
		private Label labelAspectRatio;
		private CheckBoxNoFocus checkBoxAutoDetectAspectRatio;

		private ButtonNoFocus buttonSaveSettings;
		private ButtonNoFocus buttonCloseWindow;

		#endregion

		/// <summary>
		/// The auto and custom ratio boxes share the same positions (142,66 and 206,66) and are
		/// told apart only by Visible. The initial states (check box checked, combo disabled,
		/// custom boxes hidden) match the auto-detect branch of Load.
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
            this.buttonSaveSettings.Location = new System.Drawing.Point(55, 173);
            this.buttonSaveSettings.Name = "buttonSaveSettings";
            this.buttonSaveSettings.Size = new System.Drawing.Size(90, 23);
            this.buttonSaveSettings.TabIndex = 10;
            this.buttonSaveSettings.Text = "Save Settings";
            this.buttonSaveSettings.UseVisualStyleBackColor = true;
            this.buttonSaveSettings.Click += new System.EventHandler(this.ButtonSaveSettings_Click);
            // 
            // buttonCloseWindow
            // 
            this.buttonCloseWindow.Location = new System.Drawing.Point(155, 173);
            this.buttonCloseWindow.Name = "buttonCloseWindow";
            this.buttonCloseWindow.Size = new System.Drawing.Size(90, 23);
            this.buttonCloseWindow.TabIndex = 11;
            this.buttonCloseWindow.Text = "Close Window";
            this.buttonCloseWindow.UseVisualStyleBackColor = true;
            this.buttonCloseWindow.Click += new System.EventHandler(this.ButtonCloseWindow_Click);
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 202);
            this.Controls.Add(this.buttonCloseWindow);
            this.Controls.Add(this.buttonSaveSettings);
            this.Controls.Add(this.groupBoxAspectRatio);
            this.Controls.Add(this.groupBoxVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(300, 230);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 230);
            this.Name = "Configuration";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configuration";
            this.groupBoxVersion.ResumeLayout(false);
            this.groupBoxAspectRatio.ResumeLayout(false);
            this.groupBoxAspectRatio.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion
		#endregion
	}
}
