/*
 * A fixed-size settings dialog that copies the values kept in Settings.Default into its controls
 * when it loads, and writes them back through SaveSettings both when Save Settings is clicked and
 * whenever the form closes. In between, the check-box and combo-box handlers keep dependent
 * controls consistent. The aspect-ratio and field-of-view fixes enable their groups,
 * auto-detection swaps the custom ratio boxes for read-only boxes filled from the display's
 * resolution, and the Custom entry unlocks the custom boxes. The constructor must fill both combo
 * boxes before Load runs, because Load selects stored indexes in them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Library.DetectDisplays;
using Library.Math;
using Plugin.The_Darkness_II.Properties;

namespace Plugin.The_Darkness_II
{
	public class Configuration : Form
	{
		#region Fields

		private GroupBox groupBoxVersion;
		private Library.Forms.ComboBoxNoFocus comboBoxGameVersion;
		private GroupBox groupBoxAspectRatio;
		/// <summary>
		/// The custom X and Y boxes sit at the same positions as the auto boxes below; the handlers
		/// show one pair and hide the other depending on auto-detection, and only this pair is read
		/// back when saving.
		/// </summary>
		private Library.Forms.NumericTextBox numericTextBoxAspectRatioY;
		private Library.Forms.NumericTextBox numericTextBoxAspectRatioX;
		private Library.Forms.NumericTextBox numericTextBoxAutoAspectRatioY;
		private Library.Forms.NumericTextBox numericTextBoxAutoAspectRatioX;
		private Library.Forms.ComboBoxNoFocus comboBoxAspectRatio;
		private Label labelAspectRatio;
		private Library.Forms.CheckBoxNoFocus checkBoxAutoDetectAspectRatio;
		private Library.Forms.ButtonNoFocus buttonSaveSettings;
		private Library.Forms.ButtonNoFocus buttonCloseWindow;
		private GroupBox groupBoxFieldOfView;
		private Label labelHigh;
		private Label labelTrackBarValue;
		private Label labelLow;
		/// <summary>
		/// Holds the field of view times ten, from 450 to 900 as set in InitializeComponent, so
		/// each step is a tenth of a degree and the label shows 45 to 90.
		/// </summary>
		private Library.Forms.TrackBarNoFocus trackBarFieldOfView;
		private GroupBox groupBoxOptions;
		private CheckBox checkBoxFieldOfViewFix;
		private CheckBox checkBoxInterfaceClippingFix;
		private CheckBox checkBoxAspectRatioFix;
		private ToolTip toolTipAspectRatioFix;
		private ToolTip toolTipInterfaceClippingFix;
		private ToolTip toolTipFieldOfViewFix;

		/// <summary>
		/// Owns the three tooltips created in InitializeComponent, so disposing it in Dispose
		/// releases them.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors

		public Configuration()
		{
			// Must come first, because every control referenced below is created here.
			InitializeComponent();

			this.Load += Configuration_Load;
			this.FormClosed += Configuration_FormClosed;

			this.comboBoxGameVersion.DrawItem += ComboBoxGameVersion_DrawItem;
			// This is the only version entry, so the stored GameVersion index must be 0 or -1 when
			// Load assigns it.
			this.comboBoxGameVersion.Items.Add("v1.00");

			#region Aspect-Ratio Selections

			// Twenty entries, indexes 0 to 19. Index 17 is "3 x 16:9", the fallback SaveSettings
			// stores, and index 19 is "Custom", the only entry that enables manual X and Y entry.
			// Adding or reordering entries shifts these indexes and changes what stored
			// AspectRatio values mean.
			this.comboBoxAspectRatio.DrawItem += ComboBoxAspectRatio_DrawItem;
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

			#endregion
		}

		#endregion

		#region Events

		#region Private Events

		private void Configuration_Load(object sender, EventArgs e)
		{
			this.toolTipAspectRatioFix.SetToolTip(this.checkBoxAspectRatioFix, "Enabling this fix will override the game's aspect-ratio with the settings below.");
			this.toolTipInterfaceClippingFix.SetToolTip(this.checkBoxInterfaceClippingFix, "Enabling this fix will fix the interface clipping for any horizontal resolution greater than 4096.\n\nWARNING:\nThis fix causes crashes under certain conditions, like eating hearts.  I am continuing to work on this feature.");
			this.toolTipFieldOfViewFix.SetToolTip(this.checkBoxFieldOfViewFix, "Enabling this will allow you to adjust the game's field-of-view to the desired setting.");

			// Assigning an index outside the item range throws here, since these two assignments
			// are not guarded. Selecting a stored aspect-ratio entry raises SelectedIndexChanged
			// while the auto-detect box still holds its designer default of Checked, so the custom
			// boxes start disabled.
			this.comboBoxGameVersion.SelectedIndex = Settings.Default.GameVersion;
			this.comboBoxAspectRatio.SelectedIndex = Settings.Default.AspectRatio;

			// Each group box is enabled in step with its fix check box, so its controls are usable
			// only while that fix is on.
			if (Settings.Default.EnableAspectRatioFix.Equals(CheckState.Checked))
			{
				this.checkBoxAspectRatioFix.CheckState = CheckState.Checked;
				this.groupBoxAspectRatio.Enabled = true;
			}
			else
			{
				this.checkBoxAspectRatioFix.CheckState = CheckState.Unchecked;
				this.groupBoxAspectRatio.Enabled = false;
			}

			if (Settings.Default.EnableInterfaceClippingFix.Equals(CheckState.Checked))
			{
				this.checkBoxInterfaceClippingFix.CheckState = CheckState.Checked;
			}
			else
			{
				this.checkBoxInterfaceClippingFix.CheckState = CheckState.Unchecked;
			}

			if (Settings.Default.EnableFieldOfViewFix.Equals(CheckState.Checked))
			{
				this.checkBoxFieldOfViewFix.CheckState = CheckState.Checked;
				this.groupBoxFieldOfView.Enabled = true;
			}
			else
			{
				this.checkBoxFieldOfViewFix.CheckState = CheckState.Unchecked;
				this.groupBoxFieldOfView.Enabled = false;
			}

			// A stored Value outside 450..900 throws ArgumentOutOfRangeException, and the catch
			// falls back to the minimum. A stored 675 shows as 67.5.
			try
			{
				this.trackBarFieldOfView.Value = Settings.Default.TrackBarValue;
				this.labelTrackBarValue.Text = string.Format("{0}", Settings.Default.TrackBarValue / 10f);
			}
			catch
			{
				this.trackBarFieldOfView.Value = 450;
				this.labelTrackBarValue.Text = "45";
			}

			this.numericTextBoxAspectRatioX.Text = Settings.Default.AspectX.ToString();
			this.numericTextBoxAspectRatioY.Text = Settings.Default.AspectY.ToString();

			// This branch repeats the auto-detect handler's work because assigning a CheckState
			// equal to the current one, Checked by default, raises no CheckedChanged event. When
			// the stored state is Unchecked, the assignment below does raise it, and the handler
			// also re-checks the Custom entry.
			if (Settings.Default.AutoDetection.Equals(CheckState.Checked))
			{
				this.checkBoxAutoDetectAspectRatio.CheckState = CheckState.Checked;
				this.labelAspectRatio.Text = "Auto Aspect-Ratio:";
				this.comboBoxAspectRatio.Enabled = false;
				this.numericTextBoxAspectRatioX.Visible = false;
				this.numericTextBoxAspectRatioY.Visible = false;
				this.numericTextBoxAutoAspectRatioX.Visible = true;
				this.numericTextBoxAutoAspectRatioY.Visible = true;

				{
					DetectDisplays detectDisplays = new DetectDisplays();
					// Dividing both resolutions by their greatest common divisor reduces them to
					// the smallest ratio. For example, 1920 by 1080 has divisor 120, giving 16 and
					// 9, and 2560 by 1080 has divisor 40, giving 64 and 27.
					int divisor = MathFunctions.GreatestCommonDivisor(detectDisplays.HorizontalResolution, detectDisplays.VerticalResolution);

					this.numericTextBoxAutoAspectRatioX.Text = (detectDisplays.HorizontalResolution / divisor).ToString();
					this.numericTextBoxAutoAspectRatioY.Text = (detectDisplays.VerticalResolution / divisor).ToString();
				}
			}
			else
			{
				this.checkBoxAutoDetectAspectRatio.CheckState = CheckState.Unchecked;
				this.labelAspectRatio.Text = "Custom Aspect-Ratio:";
				this.comboBoxAspectRatio.Enabled = true;
				this.numericTextBoxAspectRatioX.Visible = true;
				this.numericTextBoxAspectRatioY.Visible = true;
				this.numericTextBoxAutoAspectRatioX.Visible = false;
				this.numericTextBoxAutoAspectRatioY.Visible = false;
			}
		}

		/// <summary>
		/// Closing the form by any route saves, so the Save Settings button only matters for
		/// persisting while the dialog stays open.
		/// </summary>
		private void Configuration_FormClosed(object sender, EventArgs e)
		{
			SaveSettings();
		}

		private void ComboBoxAspectRatio_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The manual boxes are editable only when auto-detection is off and index 19, Custom,
			// is selected. Any other preset leaves them showing their values but locked.
			if (this.checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked) == false && this.comboBoxAspectRatio.SelectedIndex == 19)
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

		/// <summary>
		/// Both combo boxes are OwnerDrawFixed, so their items appear only because these handlers
		/// draw them. Index is -1 when there is no item to draw, and the text is placed one pixel
		/// below the item's top edge.
		/// </summary>
		private void ComboBoxGameVersion_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();

			if (e.Index >= 0)
			{
				string item = (string)this.comboBoxGameVersion.Items[e.Index];
				using (SolidBrush brush = new SolidBrush(e.ForeColor))
					e.Graphics.DrawString(item, e.Font, brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
			}
		}

		/// <summary>
		/// Draws the same way as the version combo box, but reads from the aspect-ratio items.
		/// </summary>
		private void ComboBoxAspectRatio_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();

			if (e.Index >= 0)
			{
				string item = (string)this.comboBoxAspectRatio.Items[e.Index];
				using (SolidBrush brush = new SolidBrush(e.ForeColor))
					e.Graphics.DrawString(item, e.Font, brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
			}
		}

		#endregion

		#region Protected Events

		/// <summary>
		/// Disposes the designer container, which owns the tooltips, before the base form's own
		/// cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#endregion

		#region Methods

		#region Private Methods

		/// <summary>
		/// Each value is copied in its own try block, so one failure still lets the rest through
		/// and substitutes a fixed default for the failed value. Nothing reaches disk until the
		/// Save call at the end. Only the custom X and Y boxes are read, so auto-detected ratios
		/// are not stored.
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
				// Convert.ToInt32 throws FormatException on empty or non-numeric text and
				// OverflowException beyond the Int32 range, and either case stores 16.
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

			try
			{
				Settings.Default.TrackBarValue = this.trackBarFieldOfView.Value;
			}
			catch
			{
				Settings.Default.TrackBarValue = 450;
			}

			try
			{
				// Stored as text in the same tenths form the label shows; for example, 900 becomes
				// "90".
				Settings.Default.LabelTrackBarValue = string.Format("{0}", this.trackBarFieldOfView.Value / 10f);
			}
			catch
			{
				Settings.Default.LabelTrackBarValue = "45";
			}

			try
			{
				Settings.Default.EnableAspectRatioFix = this.checkBoxAspectRatioFix.CheckState;
			}
			catch
			{
				Settings.Default.EnableAspectRatioFix = CheckState.Checked;
			}

			try
			{
				Settings.Default.EnableInterfaceClippingFix = this.checkBoxInterfaceClippingFix.CheckState;
			}
			catch
			{
				Settings.Default.EnableInterfaceClippingFix = CheckState.Unchecked;
			}

			try
			{
				Settings.Default.EnableFieldOfViewFix = this.checkBoxFieldOfViewFix.CheckState;
			}
			catch
			{
				Settings.Default.EnableFieldOfViewFix = CheckState.Checked;
			}

			// Persists every value assigned above in one call.
			Settings.Default.Save();
		}

		#endregion

		#endregion

		#region Private Events

		/// <summary>
		/// Turning auto-detection on locks the combo box and shows the read-only auto boxes in
		/// place of the custom ones, refilling them from the current display each time. Turning it
		/// off restores the custom boxes and applies the same Custom-index rule as the combo-box
		/// handler.
		/// </summary>
		private void CheckBoxAutoDetectAspectRatio_CheckedChanged(object sender, EventArgs e)
		{
			//  If the user wants to automatically detect the aspect-ratio, enable it. //

			if (this.checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked))
			{
				this.labelAspectRatio.Text = "Auto Aspect-Ratio:";
				this.comboBoxAspectRatio.Enabled = false;
				this.numericTextBoxAspectRatioX.Visible = false;
				this.numericTextBoxAspectRatioY.Visible = false;
				this.numericTextBoxAutoAspectRatioX.Visible = true;
				this.numericTextBoxAutoAspectRatioY.Visible = true;

				DetectDisplays detectDisplays = new DetectDisplays();
				int divisor = MathFunctions.GreatestCommonDivisor(detectDisplays.HorizontalResolution, detectDisplays.VerticalResolution);

				this.numericTextBoxAutoAspectRatioX.Text = (detectDisplays.HorizontalResolution / divisor).ToString();
				this.numericTextBoxAutoAspectRatioY.Text = (detectDisplays.VerticalResolution / divisor).ToString();
			}

			//  Automatically disable it. //

			else
			{
				this.labelAspectRatio.Text = "Custom Aspect-Ratio:";
				this.comboBoxAspectRatio.Enabled = true;
				this.numericTextBoxAspectRatioX.Visible = true;
				this.numericTextBoxAspectRatioY.Visible = true;
				this.numericTextBoxAutoAspectRatioX.Visible = false;
				this.numericTextBoxAutoAspectRatioY.Visible = false;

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

		private void ButtonSaveSettings_Click(object sender, EventArgs e)
		{
			SaveSettings();
		}

		private void ButtonCloseWindow_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Updates the label live while dragging; the value is only persisted by SaveSettings.
		/// </summary>
		private void TrackBarFieldOfView_Scroll(object sender, EventArgs e)
		{
			this.labelTrackBarValue.Text = string.Format("{0}", this.trackBarFieldOfView.Value / 10f);
		}

		/// <summary>
		/// Keeps the aspect-ratio group usable only while this fix is checked, matching what Load
		/// sets from the stored state.
		/// </summary>
		private void CheckBoxAspectRatioFix_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxAspectRatioFix.CheckState.Equals(CheckState.Checked))
			{
				this.groupBoxAspectRatio.Enabled = true;
			}
			else
			{
				this.groupBoxAspectRatio.Enabled = false;
			}
		}

		private void CheckBoxFieldOfViewFix_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxFieldOfViewFix.CheckState.Equals(CheckState.Checked))
			{
				this.groupBoxFieldOfView.Enabled = true;
			}
			else
			{
				this.groupBoxFieldOfView.Enabled = false;
			}
		}

		#endregion

		/// <summary>
		/// Designer-generated layout that creates every control, sets its defaults and wires the
		/// handlers the constructor does not attach. Layout is suspended while controls are added
		/// and resumed at the end, and the track bar is bracketed with BeginInit and EndInit so its
		/// Minimum, Maximum and Value are set as one batch.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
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
			this.groupBoxFieldOfView = new System.Windows.Forms.GroupBox();
			this.labelHigh = new System.Windows.Forms.Label();
			this.labelTrackBarValue = new System.Windows.Forms.Label();
			this.labelLow = new System.Windows.Forms.Label();
			this.trackBarFieldOfView = new Library.Forms.TrackBarNoFocus();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.checkBoxFieldOfViewFix = new System.Windows.Forms.CheckBox();
			this.checkBoxInterfaceClippingFix = new System.Windows.Forms.CheckBox();
			this.checkBoxAspectRatioFix = new System.Windows.Forms.CheckBox();
			this.toolTipAspectRatioFix = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipInterfaceClippingFix = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipFieldOfViewFix = new System.Windows.Forms.ToolTip(this.components);
			this.buttonCloseWindow = new Library.Forms.ButtonNoFocus();
			this.buttonSaveSettings = new Library.Forms.ButtonNoFocus();
			this.groupBoxVersion.SuspendLayout();
			this.groupBoxAspectRatio.SuspendLayout();
			this.groupBoxFieldOfView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarFieldOfView)).BeginInit();
			this.groupBoxOptions.SuspendLayout();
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
			this.groupBoxAspectRatio.Location = new System.Drawing.Point(12, 167);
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
			// groupBoxFieldOfView
			// 
			this.groupBoxFieldOfView.Controls.Add(this.labelHigh);
			this.groupBoxFieldOfView.Controls.Add(this.labelTrackBarValue);
			this.groupBoxFieldOfView.Controls.Add(this.labelLow);
			this.groupBoxFieldOfView.Controls.Add(this.trackBarFieldOfView);
			this.groupBoxFieldOfView.Location = new System.Drawing.Point(12, 270);
			this.groupBoxFieldOfView.Name = "groupBoxFieldOfView";
			this.groupBoxFieldOfView.Size = new System.Drawing.Size(270, 77);
			this.groupBoxFieldOfView.TabIndex = 12;
			this.groupBoxFieldOfView.TabStop = false;
			this.groupBoxFieldOfView.Text = "Field-of-View";
			// 
			// labelHigh
			// 
			this.labelHigh.AutoSize = true;
			this.labelHigh.Location = new System.Drawing.Point(242, 51);
			this.labelHigh.Name = "labelHigh";
			this.labelHigh.Size = new System.Drawing.Size(19, 13);
			this.labelHigh.TabIndex = 3;
			this.labelHigh.Text = "90";
			// 
			// labelTrackBarValue
			// 
			this.labelTrackBarValue.Location = new System.Drawing.Point(45, 51);
			this.labelTrackBarValue.Name = "labelTrackBarValue";
			this.labelTrackBarValue.Size = new System.Drawing.Size(180, 13);
			this.labelTrackBarValue.TabIndex = 2;
			this.labelTrackBarValue.Text = "45";
			this.labelTrackBarValue.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelLow
			// 
			this.labelLow.AutoSize = true;
			this.labelLow.Location = new System.Drawing.Point(10, 51);
			this.labelLow.Name = "labelLow";
			this.labelLow.Size = new System.Drawing.Size(19, 13);
			this.labelLow.TabIndex = 1;
			this.labelLow.Text = "45";
			// 
			// trackBarFieldOfView
			// 
			this.trackBarFieldOfView.Location = new System.Drawing.Point(6, 19);
			this.trackBarFieldOfView.Maximum = 900;
			this.trackBarFieldOfView.Minimum = 450;
			this.trackBarFieldOfView.Name = "trackBarFieldOfView";
			this.trackBarFieldOfView.Size = new System.Drawing.Size(258, 45);
			this.trackBarFieldOfView.TabIndex = 0;
			this.trackBarFieldOfView.TickFrequency = 25;
			this.trackBarFieldOfView.Value = 450;
			this.trackBarFieldOfView.Scroll += new System.EventHandler(this.TrackBarFieldOfView_Scroll);
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Controls.Add(this.checkBoxFieldOfViewFix);
			this.groupBoxOptions.Controls.Add(this.checkBoxInterfaceClippingFix);
			this.groupBoxOptions.Controls.Add(this.checkBoxAspectRatioFix);
			this.groupBoxOptions.Location = new System.Drawing.Point(12, 70);
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.Size = new System.Drawing.Size(270, 91);
			this.groupBoxOptions.TabIndex = 13;
			this.groupBoxOptions.TabStop = false;
			this.groupBoxOptions.Text = "Options";
			// 
			// checkBoxFieldOfViewFix
			// 
			this.checkBoxFieldOfViewFix.AutoSize = true;
			this.checkBoxFieldOfViewFix.Checked = true;
			this.checkBoxFieldOfViewFix.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFieldOfViewFix.Location = new System.Drawing.Point(6, 65);
			this.checkBoxFieldOfViewFix.Name = "checkBoxFieldOfViewFix";
			this.checkBoxFieldOfViewFix.Size = new System.Drawing.Size(138, 17);
			this.checkBoxFieldOfViewFix.TabIndex = 2;
			this.checkBoxFieldOfViewFix.Text = "Enable Field-of-View Fix";
			this.checkBoxFieldOfViewFix.UseVisualStyleBackColor = true;
			this.checkBoxFieldOfViewFix.CheckedChanged += new System.EventHandler(this.CheckBoxFieldOfViewFix_CheckedChanged);
			// 
			// checkBoxInterfaceClippingFix
			// 
			this.checkBoxInterfaceClippingFix.AutoSize = true;
			this.checkBoxInterfaceClippingFix.Location = new System.Drawing.Point(6, 42);
			this.checkBoxInterfaceClippingFix.Name = "checkBoxInterfaceClippingFix";
			this.checkBoxInterfaceClippingFix.Size = new System.Drawing.Size(160, 17);
			this.checkBoxInterfaceClippingFix.TabIndex = 1;
			this.checkBoxInterfaceClippingFix.Text = "Enable Interface Clipping Fix";
			this.checkBoxInterfaceClippingFix.UseVisualStyleBackColor = true;
			// 
			// checkBoxAspectRatioFix
			// 
			this.checkBoxAspectRatioFix.AutoSize = true;
			this.checkBoxAspectRatioFix.Checked = true;
			this.checkBoxAspectRatioFix.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAspectRatioFix.Location = new System.Drawing.Point(6, 19);
			this.checkBoxAspectRatioFix.Name = "checkBoxAspectRatioFix";
			this.checkBoxAspectRatioFix.Size = new System.Drawing.Size(139, 17);
			this.checkBoxAspectRatioFix.TabIndex = 0;
			this.checkBoxAspectRatioFix.Text = "Enable Aspect-Ratio Fix";
			this.checkBoxAspectRatioFix.UseVisualStyleBackColor = true;
			this.checkBoxAspectRatioFix.CheckedChanged += new System.EventHandler(this.CheckBoxAspectRatioFix_CheckedChanged);
			// 
			// toolTipAspectRatioFix
			// 
			this.toolTipAspectRatioFix.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTipAspectRatioFix.ToolTipTitle = "Enable Aspect-Ratio Fix";
			// 
			// toolTipInterfaceClippingFix
			// 
			this.toolTipInterfaceClippingFix.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTipInterfaceClippingFix.ToolTipTitle = "Enable Interface Clipping Fix";
			// 
			// toolTipFieldOfViewFix
			// 
			this.toolTipFieldOfViewFix.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTipFieldOfViewFix.ToolTipTitle = "Enable Field-of-View Fix";
			// 
			// buttonCloseWindow
			// 
			this.buttonCloseWindow.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonCloseWindow.Location = new System.Drawing.Point(155, 353);
			this.buttonCloseWindow.Name = "buttonCloseWindow";
			this.buttonCloseWindow.Size = new System.Drawing.Size(90, 23);
			this.buttonCloseWindow.TabIndex = 11;
			this.buttonCloseWindow.Text = "Close Window";
			this.buttonCloseWindow.UseVisualStyleBackColor = true;
			this.buttonCloseWindow.Click += new System.EventHandler(this.ButtonCloseWindow_Click);
			// 
			// buttonSaveSettings
			// 
			this.buttonSaveSettings.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonSaveSettings.Location = new System.Drawing.Point(55, 353);
			this.buttonSaveSettings.Name = "buttonSaveSettings";
			this.buttonSaveSettings.Size = new System.Drawing.Size(90, 23);
			this.buttonSaveSettings.TabIndex = 10;
			this.buttonSaveSettings.Text = "Save Settings";
			this.buttonSaveSettings.UseVisualStyleBackColor = true;
			this.buttonSaveSettings.Click += new System.EventHandler(this.ButtonSaveSettings_Click);
			// 
			// Configuration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(294, 382);
			this.Controls.Add(this.groupBoxOptions);
			this.Controls.Add(this.groupBoxFieldOfView);
			this.Controls.Add(this.buttonCloseWindow);
			this.Controls.Add(this.buttonSaveSettings);
			this.Controls.Add(this.groupBoxAspectRatio);
			this.Controls.Add(this.groupBoxVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(300, 410);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 410);
			this.Name = "Configuration";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configuration";
			this.groupBoxVersion.ResumeLayout(false);
			this.groupBoxAspectRatio.ResumeLayout(false);
			this.groupBoxAspectRatio.PerformLayout();
			this.groupBoxFieldOfView.ResumeLayout(false);
			this.groupBoxFieldOfView.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarFieldOfView)).EndInit();
			this.groupBoxOptions.ResumeLayout(false);
			this.groupBoxOptions.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
