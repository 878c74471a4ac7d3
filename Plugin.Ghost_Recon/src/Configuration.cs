/*
 * Edits the plugin's stored settings for game version, aspect ratio and zoom speed, all kept in
 * Properties.Settings.Default. The constructor fills the combo boxes in a fixed order, because
 * each box's selected index is the value that gets stored. On load the stored values are pushed
 * into the controls. SaveSettings writes them back, and it runs both from the save button and
 * whenever the form closes. In auto-detect mode the aspect ratio shown is the current display
 * resolution reduced by its greatest common divisor, and the custom X/Y boxes are hidden.
 */
namespace Plugin.Ghost_Recon
{
    #region NameSpaces

    // NameSpaces
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Library.Forms;
    using Library.DetectDisplays;
    using Library.Math;

    #endregion NameSpaces

    public partial class Configuration : Form
    {
        // Constructors
        public Configuration()
        {
            // Runs first because it creates the controls that the handler subscriptions and item
            // lists below use.
            this.InitializeComponent();
            Load += new EventHandler(this.Configuration_Load);
            FormClosed += new FormClosedEventHandler(this.Configuration_FormClosed);
            // DrawItem is raised only when the combo box is owner-drawn, so these handlers paint
            // the item text themselves.
            this.comboBoxGameVersion.DrawItem += new DrawItemEventHandler(this.ComboBoxGameVersion_DrawItem);
            // The only version, at index 0, which is the GameVersion value that gets stored.
            this.comboBoxGameVersion.Items.Add("v1.4.0.0");
            this.comboBoxAspectRatio.DrawItem += new DrawItemEventHandler(this.ComboBoxAspectRatio_DrawItem);
            // The order fixes the stored AspectRatio indices: 0–5 are one screen, 6–11 two, 12–17
            // three, 18 is Cinema and 19 is Custom. The checks for index 19 and the fallback of 17
            // ("3 x 16:9") depend on this order, so inserting an item shifts every saved value.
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

        // Form Events
        private void Configuration_Load(Object sender, EventArgs e)
        {
            // Setting SelectedIndex raises SelectedIndexChanged, and a stored index outside the
            // item range throws, so the items must already exist.
            this.comboBoxGameVersion.SelectedIndex = Properties.Settings.Default.GameVersion;
            this.comboBoxAspectRatio.SelectedIndex = Properties.Settings.Default.AspectRatio;
            // The custom X/Y values are loaded in either mode, so they are in place if
            // auto-detection is turned off later.
            this.numericTextBoxAspectRatioX.Text = Properties.Settings.Default.AspectX.ToString();
            this.numericTextBoxAspectRatioY.Text = Properties.Settings.Default.AspectY.ToString();
            // This block matches the checked branch of
            // CheckBoxAutoDetectAspectRatio_CheckedChanged, and the two must stay in sync.
            if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
            {
                this.checkBoxAutoDetectAspectRatio.CheckState = CheckState.Checked;
                this.labelAspectRatio.Text = "Auto Aspect-Ratio:";
                this.comboBoxAspectRatio.Enabled = false;
                this.numericTextBoxAspectRatioX.Visible = false;
                this.numericTextBoxAspectRatioY.Visible = false;
                this.numericTextBoxAutoAspectRatioX.Visible = true;
                this.numericTextBoxAutoAspectRatioY.Visible = true;
                DetectDisplays displays = new DetectDisplays();
                // For example, 1920x1080 gives a divisor of 120 and shows 16:9. 1680x1050 gives
                // 210 and shows 8:5, not 16:10.
                int divisor = MathFunctions.GreatestCommonDivisor(displays.HorizontalResolution, displays.VerticalResolution);
                this.numericTextBoxAutoAspectRatioX.Text = (displays.HorizontalResolution / divisor).ToString();
                this.numericTextBoxAutoAspectRatioY.Text = (displays.VerticalResolution / divisor).ToString();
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
            // 0 means normal and 1 means instant. Any other stored value leaves both radio buttons
            // as they were.
            if (Properties.Settings.Default.ZoomSpeed.Equals(0))
            {
                this.radioButtonZoomSpeedNormal.Checked = true;
            }
            if (Properties.Settings.Default.ZoomSpeed.Equals(1))
            {
                this.radioButtonZoomSpeedInstant.Checked = true;
            }
        }
        /// <summary>
        /// Closing always saves, so the close button also persists the current control values.
        /// </summary>
        private void Configuration_FormClosed(Object sender, EventArgs e)
        {
            this.SaveSettings();
        }

        // ComboBox Events
        private void ComboBoxAspectRatio_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // The X/Y boxes are editable only in manual mode with the last item, Custom at index
            // 19, selected.
            if (!this.checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked) && this.comboBoxAspectRatio.SelectedIndex == 19)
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
        private void ComboBoxGameVersion_DrawItem(Object sender, DrawItemEventArgs e)
        {
            // The background and focus rectangle are drawn first, then the text in the item's
            // foreground colour, one pixel below the top of its bounds. Index is -1 when there is
            // no item to draw.
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index >= 0)
            {
                String Item = (String)this.comboBoxGameVersion.Items[e.Index];
                using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(Item, e.Font, brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
            }
        }
        /// <summary>
        /// Same drawing as the game version list, applied to the aspect-ratio items.
        /// </summary>
        private void ComboBoxAspectRatio_DrawItem(Object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index >= 0)
            {
                String item = (String)this.comboBoxAspectRatio.Items[e.Index];
                using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(item, e.Font, brush, new Point(e.Bounds.X, e.Bounds.Y + 1));
            }
        }

        // User-Defined Methods
        private void SaveSettings()
        {
            // game version
            try
            {
                // Each setting has its own try block, so a failure on one falls back to its
                // default without skipping the rest. An empty selection stores -1 rather than
                // throwing.
                Properties.Settings.Default.GameVersion = this.comboBoxGameVersion.SelectedIndex;
            }
            catch
            {
                Properties.Settings.Default.GameVersion = 0;
            }

            // aspect ratio
            try
            {
                Properties.Settings.Default.AspectRatio = this.comboBoxAspectRatio.SelectedIndex;
            }
            catch
            {
                // 17 is "3 x 16:9" in the constructor's list.
                Properties.Settings.Default.AspectRatio = 17;
            }

            // auto detection
            try
            {
                Properties.Settings.Default.AutoDetection = this.checkBoxAutoDetectAspectRatio.CheckState;
            }
            catch
            {
                Properties.Settings.Default.AutoDetection = CheckState.Checked;
            }

            // aspect x
            try
            {
                // Convert.ToInt32 throws on text that is not a number or is out of Int32 range,
                // which stores 16 here. Null text converts to 0 instead.
                Properties.Settings.Default.AspectX = Convert.ToInt32(this.numericTextBoxAspectRatioX.Text);
            }
            catch
            {
                Properties.Settings.Default.AspectX = 16;
            }

            // aspect y
            try
            {
                Properties.Settings.Default.AspectY = Convert.ToInt32(this.numericTextBoxAspectRatioY.Text);
            }
            catch
            {
                // The fallback used when the Y text does not convert.
                Properties.Settings.Default.AspectY = 3;
            }

            // zoom speed
            try
            {
                // If neither button is checked, ZoomSpeed keeps its previous value.
                if (this.radioButtonZoomSpeedNormal.Checked)
                {
                    Properties.Settings.Default.ZoomSpeed = 0;
                }
                if (this.radioButtonZoomSpeedInstant.Checked)
                {
                    Properties.Settings.Default.ZoomSpeed = 1;
                }
            }
            catch
            {
                Properties.Settings.Default.ZoomSpeed = 0;
            }

            // save settings
            Properties.Settings.Default.Save();
        }

        // CheckBox Events
        private void CheckBoxAutoDetectAspectRatio_CheckedChanged(Object sender, EventArgs e)
        {
            // In auto mode the display resolution is detected again on every switch, so the shown
            // ratio follows the current screen.
            if (this.checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked))
            {
                this.labelAspectRatio.Text = "Auto Aspect-Ratio:";
                this.comboBoxAspectRatio.Enabled = false;
                this.numericTextBoxAspectRatioX.Visible = false;
                this.numericTextBoxAspectRatioY.Visible = false;
                this.numericTextBoxAutoAspectRatioX.Visible = true;
                this.numericTextBoxAutoAspectRatioY.Visible = true;
                DetectDisplays displays = new DetectDisplays();
                int divisor = MathFunctions.GreatestCommonDivisor(displays.HorizontalResolution, displays.VerticalResolution);
                this.numericTextBoxAutoAspectRatioX.Text = (displays.HorizontalResolution / divisor).ToString();
                this.numericTextBoxAutoAspectRatioY.Text = (displays.VerticalResolution / divisor).ToString();
            }
            else
            {
                this.labelAspectRatio.Text = "Custom Aspect-Ratio:";
                this.comboBoxAspectRatio.Enabled = true;
                this.numericTextBoxAspectRatioX.Visible = true;
                this.numericTextBoxAspectRatioY.Visible = true;
                this.numericTextBoxAutoAspectRatioX.Visible = false;
                this.numericTextBoxAutoAspectRatioY.Visible = false;
                // Repeats the Custom-index rule from the SelectedIndexChanged handler. Re-enabling
                // the combo box does not raise that event, so the X/Y boxes would otherwise keep
                // their old enabled state.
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

        // Button Events
        private void ButtonSaveSettings_Click(Object sender, EventArgs e)
        {
            // Saves without closing. Closing later saves again with whatever the controls hold
            // then.
            this.SaveSettings();
        }
        private void ButtonCloseWindow_Click(Object sender, EventArgs e)
        {
            // Close raises FormClosed, which calls SaveSettings before the form goes away.
            Close();
        }
    }
}
