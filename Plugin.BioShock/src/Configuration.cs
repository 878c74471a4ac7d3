/*
 * Shows a fixed-size settings dialog that loads the plugin's saved settings into its controls,
 * keeps the controls consistent while the user toggles options, and writes the values back. The
 * constructor builds the controls and fills both drop-down lists. The Load event copies
 * Properties.Settings.Default into the controls and applies the enable and visibility rules. The
 * two checkbox handlers repeat those rules whenever the user changes a box. SaveSettings copies
 * every control back into the settings, with a fallback for each one, and persists them; the Save
 * button and closing the form both call it.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Library.DetectDisplays;
using Library.Forms;
using Library.Math;
using Library.Process;

#endregion

namespace Plugin.BioShock
{
    public class Configuration : Form
    {
        #region Components

        /// <summary>
        /// The no-focus control types come from Library.Forms; their behaviour is defined outside
        /// this class.
        /// </summary>
        private ButtonNoFocus buttonCloseWindow;
        private ButtonNoFocus buttonSaveSettings;
        private CheckBox checkBoxManualFieldOfView;
        private CheckBoxNoFocus checkBoxAutoDetectAspectRatio;
        private ComboBoxNoFocus comboBoxGameVersion;
        private ComboBoxNoFocus comboBoxAspectRatio;
        private GroupBox groupBoxVersion;
        private GroupBox groupBoxAspectRatio;
        private GroupBox groupBoxManualFieldOfView;
        /// <summary>
        /// Designer container, released in Dispose when it is non-null.
        /// </summary>
        private IContainer components = null;
        private Label labelFieldOfViewMinimum;
        private Label labelAspectRatio;
        private Label labelFieldOfViewValue;
        private Label labelFieldOfViewMaximum;
        /// <summary>
        /// The manual X/Y boxes and the auto X/Y boxes share the same positions, and exactly one
        /// pair is shown at a time. The auto pair stays disabled, so it only displays the detected
        /// ratio.
        /// </summary>
        private NumericTextBox numericTextBoxAspectRatioY;
        private NumericTextBox numericTextBoxAspectRatioX;
        private NumericTextBox numericTextBoxAutoAspectRatioY;
        private NumericTextBox numericTextBoxAutoAspectRatioX;
        /// <summary>
        /// Holds field-of-view times 1000 in the range 100–1500, so a value of 1250 is shown and
        /// saved as 1.25.
        /// </summary>
        private TrackBarNoFocus trackBarFieldOfView;

        #endregion

        #region Method - Constructor

        /// <summary>
        /// Creates an instance for Configuration.
        /// </summary>
        public Configuration()
        {
            // Must run first: the handler wiring and item additions below dereference the controls
            // it creates.
            this.InitializeComponent();

            // Assign event handler functions.
            this.Load += new EventHandler(this.Configuration_Load);
            this.FormClosed += new FormClosedEventHandler(this.Configuration_FormClosed);

            // Add combobox items.
            this.comboBoxGameVersion.DrawItem += new DrawItemEventHandler(this.ComboBoxGameVersion_DrawItem);
            // Item order matters, because the selected index, not the text, is what gets saved to
            // the GameVersion setting.
            this.comboBoxGameVersion.Items.Add("v1.0 (DirectX 10)");
            this.comboBoxGameVersion.Items.Add("v1.0 (DirectX 9)");

            // Add combobox items.
            this.comboBoxAspectRatio.DrawItem += new DrawItemEventHandler(this.ComboBoxAspectRatio_DrawItem);
            // Indexes are persisted in the AspectRatio setting, so reordering this list changes
            // what stored values mean. Index 17 is "3 x 16:9", and index 19 ("Custom") is the only
            // index that enables the manual X/Y boxes.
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

        #region Method - Configuration_Load

        /// <summary>
        /// Restores the controls from saved settings. Assigning SelectedIndex or a track bar Value
        /// outside the control's range throws, so stored values must stay within 0–1, 0–19 and
        /// 100–1500.
        /// </summary>
        private void Configuration_Load(object sender,
            EventArgs e)
        {
            this.comboBoxGameVersion.SelectedIndex =
                Properties.Settings.Default.GameVersion;

            // Setting this raises ComboBoxAspectRatio_SelectedIndexChanged. At this point the
            // auto-detect box still has its designer default (Checked), so the manual boxes are
            // disabled.
            this.comboBoxAspectRatio.SelectedIndex =
                Properties.Settings.Default.AspectRatio;

            this.numericTextBoxAspectRatioX.Text =
                Properties.Settings.Default.AspectX.ToString();
            this.numericTextBoxAspectRatioY.Text =
                Properties.Settings.Default.AspectY.ToString();

            // The label text is loaded separately from the track bar value rather than recomputed,
            // so it shows whatever text was last saved.
            this.trackBarFieldOfView.Value =
                Properties.Settings.Default.TrackBarValue;

            this.labelFieldOfViewValue.Text =
                Properties.Settings.Default.LabelTrackBarValue;

            // The branches below mirror CheckBoxAutoDetectAspectRatio_CheckedChanged. Setting
            // CheckState here can itself raise that handler when the state changes.
            if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
            {
                // AutoDetection = CheckState.Checked

                this.checkBoxAutoDetectAspectRatio.CheckState = CheckState.Checked;

                this.labelAspectRatio.Text = "Auto Aspect-Ratio:";

                this.comboBoxAspectRatio.Enabled = false;
                this.numericTextBoxAspectRatioX.Visible = false;
                this.numericTextBoxAspectRatioY.Visible = false;

                this.numericTextBoxAutoAspectRatioX.Visible = true;
                this.numericTextBoxAutoAspectRatioY.Visible = true;

                DetectDisplays display = new DetectDisplays();

                // Reduces the screen resolution to its smallest ratio. For example, 1920×1080 has
                // a GCD of 120, which gives 16 and 9.
                int forGCD = MathFunctions.GreatestCommonDivisor(display.HorizontalResolution,
                    display.VerticalResolution);

                this.numericTextBoxAutoAspectRatioX.Text =
                    (display.HorizontalResolution / forGCD).ToString();
                this.numericTextBoxAutoAspectRatioY.Text =
                    (display.VerticalResolution / forGCD).ToString();
            }
            else
            {
                // AutoDetection = CheckState.Unchecked

                this.checkBoxAutoDetectAspectRatio.CheckState = CheckState.Unchecked;

                this.labelAspectRatio.Text = "Custom Aspect-Ratio:";

                this.comboBoxAspectRatio.Enabled = true;
                this.numericTextBoxAspectRatioX.Visible = true;
                this.numericTextBoxAspectRatioY.Visible = true;

                this.numericTextBoxAutoAspectRatioX.Visible = false;
                this.numericTextBoxAutoAspectRatioY.Visible = false;
            }

            // A manual field of view disables the whole aspect-ratio group, including the
            // auto-detect checkbox.
            if (Properties.Settings.Default.ManualFieldOfView.Equals(CheckState.Checked))
            {
                this.groupBoxAspectRatio.Enabled = false;
                this.checkBoxManualFieldOfView.CheckState = CheckState.Checked;
            }
            else
            {
                this.groupBoxAspectRatio.Enabled = true;
                this.checkBoxManualFieldOfView.CheckState = CheckState.Unchecked;
            }
        }

        #endregion

        #region Method - Configuration_FormClosed

        /// <summary>
        /// Saves on every close, whether it comes from the Close button or the title bar.
        /// </summary>
        private void Configuration_FormClosed(object sender,
            EventArgs e)
        {
            this.SaveSettings();
        }

        #endregion

        #region Method - ComboBoxAspectRatio_SelectedIndexChanged

        /// <summary>
        /// The manual X/Y boxes become editable only when auto-detect is off and "Custom" (index
        /// 19) is selected.
        /// </summary>
        private void ComboBoxAspectRatio_SelectedIndexChanged(object sender,
            EventArgs e)
        {
            if (this.checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked))
            {
                this.numericTextBoxAspectRatioX.Enabled = false;
                this.numericTextBoxAspectRatioY.Enabled = false;
            }
            else
            {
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

        #region Method - ComboBoxGameVersion_DrawItem

        /// <summary>
        /// Method called when a ComboBox item is drawn. Called once per item in the ComboBox.
        /// </summary>
        private void ComboBoxGameVersion_DrawItem(object sender,
            DrawItemEventArgs e)
        {
            // Both lists use OwnerDrawFixed, so nothing appears unless this handler draws the item
            // text.
            e.DrawBackground();
            e.DrawFocusRectangle();

            // Index is -1 when the control draws with no item selected; only the background and
            // focus rectangle are drawn then.
            if (!(e.Index < 0))
            {
                string itemText = (string)this.comboBoxGameVersion.Items[e.Index];

                // Disposes the brush after each draw; the text is drawn one pixel below the item's
                // top edge.
                using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(itemText, e.Font,
                        brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
            }
        }

        #endregion

        #region Method - ComboBoxAspectRatio_DrawItem

        /// <summary>
        /// Method called when a ComboBox item is drawn. Called once per item in the ComboBox.
        /// </summary>
        private void ComboBoxAspectRatio_DrawItem(object sender,
            DrawItemEventArgs e)
        {
            // Same drawing logic as the game-version handler, reading text from the aspect-ratio
            // list.
            e.DrawBackground();
            e.DrawFocusRectangle();

            if (!(e.Index < 0))
            {
                string itemText = (string)this.comboBoxAspectRatio.Items[e.Index];

                using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(itemText, e.Font,
                        brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
            }
        }

        #endregion

        #region Method - SaveSettings

        /// <summary>
        /// Each value is written in its own try block, so one failing conversion falls back to its
        /// default without stopping the others.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                Properties.Settings.Default.GameVersion =
                    this.comboBoxGameVersion.SelectedIndex;
            }
            catch
            {
                Properties.Settings.Default.GameVersion = 0;
            }

            try
            {
                Properties.Settings.Default.AspectRatio =
                    this.comboBoxAspectRatio.SelectedIndex;
            }
            catch
            {
                // Fallback index 17 selects "3 x 16:9" from the list built in the constructor.
                Properties.Settings.Default.AspectRatio = 17;
            }

            try
            {
                Properties.Settings.Default.AutoDetection =
                    this.checkBoxAutoDetectAspectRatio.CheckState;
            }
            catch
            {
                Properties.Settings.Default.AutoDetection = CheckState.Checked;
            }

            try
            {
                // Convert.ToInt32 throws on empty, non-numeric or out-of-range text, and the catch
                // then stores the fallback.
                Properties.Settings.Default.AspectX =
                    Convert.ToInt32(this.numericTextBoxAspectRatioX.Text);
            }
            catch
            {
                // This value and the others in the catch blocks are the stored defaults used when
                // a read fails.
                Properties.Settings.Default.AspectX = 16;
            }

            try
            {
                Properties.Settings.Default.AspectY =
                    Convert.ToInt32(this.numericTextBoxAspectRatioY.Text);
            }
            catch
            {
                Properties.Settings.Default.AspectY = 3;
            }

            try
            {
                Properties.Settings.Default.ManualFieldOfView =
                    this.checkBoxManualFieldOfView.CheckState;
            }
            catch
            {
                Properties.Settings.Default.ManualFieldOfView = CheckState.Unchecked;
            }

            try
            {
                Properties.Settings.Default.TrackBarValue =
                    this.trackBarFieldOfView.Value;
            }
            catch
            {
                Properties.Settings.Default.TrackBarValue = 1000;
            }

            try
            {
                // Same formula as TrackBarFieldOfView_Scroll: 1000 gives "1" and 1250 gives
                // "1.25", formatted with the current culture's decimal separator.
                Properties.Settings.Default.LabelTrackBarValue =
                    String.Format("{0}", (this.trackBarFieldOfView.Value / 1000.0f));
            }
            catch
            {
                Properties.Settings.Default.LabelTrackBarValue = "1";
            }

            // Persists the settings; the assignments above only change the in-memory values.
            Properties.Settings.Default.Save();
        }

        #endregion

        #region Method - CheckBoxAutoDetectAspectRatio_CheckedChanged

        /// <summary>
        /// Switching to auto shows the detected ratio in read-only boxes. Switching back shows the
        /// manual boxes and re-applies the index-19 rule.
        /// </summary>
        private void CheckBoxAutoDetectAspectRatio_CheckedChanged(object sender,
            EventArgs e)
        {
            if (this.checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked))
            {
                this.labelAspectRatio.Text = "Auto Aspect-Ratio:";

                this.comboBoxAspectRatio.Enabled = false;
                this.numericTextBoxAspectRatioX.Visible = false;
                this.numericTextBoxAspectRatioY.Visible = false;

                this.numericTextBoxAutoAspectRatioX.Visible = true;
                this.numericTextBoxAutoAspectRatioY.Visible = true;

                // Reads the current display each time the box is checked, so the ratio follows a
                // resolution change.
                DetectDisplays display = new DetectDisplays();

                int forGCD = MathFunctions.GreatestCommonDivisor(display.HorizontalResolution,
                    display.VerticalResolution);

                this.numericTextBoxAutoAspectRatioX.Text =
                    (display.HorizontalResolution / forGCD).ToString();
                this.numericTextBoxAutoAspectRatioY.Text =
                    (display.VerticalResolution / forGCD).ToString();
            }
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

        #endregion

        #region Method - ButtonSaveSettings_Click

        /// <summary>
        /// Lets the user persist settings without closing; closing saves again anyway.
        /// </summary>
        private void ButtonSaveSettings_Click(object sender,
            EventArgs e)
        {
            this.SaveSettings();
        }

        #endregion

        #region Method - ButtonCloseWindow_Click

        private void ButtonCloseWindow_Click(object sender,
            EventArgs e)
        {
            // Raises FormClosed, which calls SaveSettings.
            this.Close();
        }

        #endregion

        #region Method - CheckBoxManualFieldOfView_CheckedChanged

        /// <summary>
        /// Only toggles the aspect-ratio group. The track bar stays enabled either way.
        /// </summary>
        private void CheckBoxManualFieldOfView_CheckedChanged(object sender,
            EventArgs e)
        {
            if (this.checkBoxManualFieldOfView.CheckState.Equals(CheckState.Checked))
            {
                this.groupBoxAspectRatio.Enabled = false;
            }
            else
            {
                this.groupBoxAspectRatio.Enabled = true;
            }
        }

        #endregion

        #region Method - TrackBarFieldOfView_Scroll

        private void TrackBarFieldOfView_Scroll(object sender,
            EventArgs e)
        {
            // Converts the stored thousandths into the displayed factor, for example 100 gives
            // "0.1".
            this.labelFieldOfViewValue.Text = String.Format("{0}", (this.trackBarFieldOfView.Value / 1000.0f));
        }

        #endregion

        #region Method - Dispose

        /// <summary>
        /// Standard dispose pattern: the managed container is disposed only on an explicit Dispose,
        /// not from a finalizer.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Method - InitializeComponent

        /// <summary>
        /// Builds and lays out every control. Layout is suspended, and the track bar's BeginInit is
        /// called, until all properties are set; the matching Resume and EndInit calls come at the
        /// end.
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
            this.groupBoxManualFieldOfView = new System.Windows.Forms.GroupBox();
            this.labelFieldOfViewValue = new System.Windows.Forms.Label();
            this.labelFieldOfViewMaximum = new System.Windows.Forms.Label();
            this.labelFieldOfViewMinimum = new System.Windows.Forms.Label();
            this.trackBarFieldOfView = new Library.Forms.TrackBarNoFocus();
            this.checkBoxManualFieldOfView = new System.Windows.Forms.CheckBox();
            this.groupBoxVersion.SuspendLayout();
            this.groupBoxAspectRatio.SuspendLayout();
            this.groupBoxManualFieldOfView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFieldOfView)).BeginInit();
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
            this.buttonSaveSettings.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonSaveSettings.Location = new System.Drawing.Point(55, 277);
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
            this.buttonCloseWindow.Location = new System.Drawing.Point(155, 277);
            this.buttonCloseWindow.Name = "buttonCloseWindow";
            this.buttonCloseWindow.Size = new System.Drawing.Size(90, 23);
            this.buttonCloseWindow.TabIndex = 11;
            this.buttonCloseWindow.Text = "Close Window";
            this.buttonCloseWindow.UseVisualStyleBackColor = true;
            this.buttonCloseWindow.Click += new System.EventHandler(this.ButtonCloseWindow_Click);
            // 
            // groupBoxManualFieldOfView
            // 
            this.groupBoxManualFieldOfView.Controls.Add(this.labelFieldOfViewValue);
            this.groupBoxManualFieldOfView.Controls.Add(this.labelFieldOfViewMaximum);
            this.groupBoxManualFieldOfView.Controls.Add(this.labelFieldOfViewMinimum);
            this.groupBoxManualFieldOfView.Controls.Add(this.trackBarFieldOfView);
            this.groupBoxManualFieldOfView.Controls.Add(this.checkBoxManualFieldOfView);
            this.groupBoxManualFieldOfView.Location = new System.Drawing.Point(12, 173);
            this.groupBoxManualFieldOfView.Name = "groupBoxManualFieldOfView";
            this.groupBoxManualFieldOfView.Size = new System.Drawing.Size(270, 97);
            this.groupBoxManualFieldOfView.TabIndex = 12;
            this.groupBoxManualFieldOfView.TabStop = false;
            this.groupBoxManualFieldOfView.Text = "Field-of-View";
            // 
            // labelFieldOfViewValue
            // 
            this.labelFieldOfViewValue.Location = new System.Drawing.Point(45, 74);
            this.labelFieldOfViewValue.Name = "labelFieldOfViewValue";
            this.labelFieldOfViewValue.Size = new System.Drawing.Size(180, 13);
            this.labelFieldOfViewValue.TabIndex = 4;
            this.labelFieldOfViewValue.Text = "1.0";
            this.labelFieldOfViewValue.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelFieldOfViewMaximum
            // 
            this.labelFieldOfViewMaximum.AutoSize = true;
            this.labelFieldOfViewMaximum.Location = new System.Drawing.Point(242, 74);
            this.labelFieldOfViewMaximum.Name = "labelFieldOfViewMaximum";
            this.labelFieldOfViewMaximum.Size = new System.Drawing.Size(22, 13);
            this.labelFieldOfViewMaximum.TabIndex = 3;
            this.labelFieldOfViewMaximum.Text = "1.5";
            this.labelFieldOfViewMaximum.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelFieldOfViewMinimum
            // 
            this.labelFieldOfViewMinimum.AutoSize = true;
            this.labelFieldOfViewMinimum.Location = new System.Drawing.Point(6, 74);
            this.labelFieldOfViewMinimum.Name = "labelFieldOfViewMinimum";
            this.labelFieldOfViewMinimum.Size = new System.Drawing.Size(22, 13);
            this.labelFieldOfViewMinimum.TabIndex = 2;
            this.labelFieldOfViewMinimum.Text = "0.1";
            this.labelFieldOfViewMinimum.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // trackBarFieldOfView
            // 
            this.trackBarFieldOfView.Location = new System.Drawing.Point(6, 42);
            this.trackBarFieldOfView.Maximum = 1500;
            this.trackBarFieldOfView.Minimum = 100;
            this.trackBarFieldOfView.Name = "trackBarFieldOfView";
            this.trackBarFieldOfView.Size = new System.Drawing.Size(258, 45);
            this.trackBarFieldOfView.TabIndex = 1;
            this.trackBarFieldOfView.TickFrequency = 50;
            this.trackBarFieldOfView.Value = 1000;
            this.trackBarFieldOfView.Scroll += new System.EventHandler(this.TrackBarFieldOfView_Scroll);
            // 
            // checkBoxManualFieldOfView
            // 
            this.checkBoxManualFieldOfView.AutoSize = true;
            this.checkBoxManualFieldOfView.Location = new System.Drawing.Point(59, 19);
            this.checkBoxManualFieldOfView.Name = "checkBoxManualFieldOfView";
            this.checkBoxManualFieldOfView.Size = new System.Drawing.Size(150, 17);
            this.checkBoxManualFieldOfView.TabIndex = 0;
            this.checkBoxManualFieldOfView.Text = "Manually Set Field-of-View";
            this.checkBoxManualFieldOfView.UseVisualStyleBackColor = true;
            this.checkBoxManualFieldOfView.CheckedChanged += new System.EventHandler(this.CheckBoxManualFieldOfView_CheckedChanged);
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 306);
            this.Controls.Add(this.groupBoxManualFieldOfView);
            this.Controls.Add(this.buttonCloseWindow);
            this.Controls.Add(this.buttonSaveSettings);
            this.Controls.Add(this.groupBoxAspectRatio);
            this.Controls.Add(this.groupBoxVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(300, 334);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 334);
            this.Name = "Configuration";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configuration";
            this.groupBoxVersion.ResumeLayout(false);
            this.groupBoxAspectRatio.ResumeLayout(false);
            this.groupBoxAspectRatio.PerformLayout();
            this.groupBoxManualFieldOfView.ResumeLayout(false);
            this.groupBoxManualFieldOfView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFieldOfView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
