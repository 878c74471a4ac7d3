/*
 * Presents a fixed-size dialog that loads six user settings into its controls, keeps those
 * controls consistent with each other as the user changes them, and writes them back. Load fills
 * the controls from Properties.Settings.Default, and the change handlers then decide which
 * aspect-ratio boxes are visible or editable and whether the HUD checkbox can be changed. When
 * auto detection is on, the ratio shown is the display resolution reduced by its greatest common
 * divisor. SaveSettings copies the controls back, storing a fixed fallback for any value that
 * throws, and runs both from the save button and whenever the form closes.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Library.DetectDisplays;
using Library.Math;

namespace Plugin.Sonic_Generations
{
    public partial class Configuration : Form
    {
        /// <summary>
        /// Wires the remaining events and fills both lists; item order matters because the settings
        /// store positions and the handlers test positions, not texts.
        /// </summary>
        public Configuration()
        {
            InitializeComponent();

            //-------------------------------------------------//

            // Events //

            Load += Configuration_Load;
            // Closing by any route, including the close button, saves the current control values.
            FormClosed += Configuration_FormClosed;
            // Both lists use OwnerDrawFixed, so their items are painted only by these DrawItem
            // handlers.
            comboBoxGameVersion.DrawItem += ComboBoxGameVersion_DrawItem;
            comboBoxAspectRatio.DrawItem += ComboBoxAspectRatio_DrawItem;

            //-------------------------------------------------//

            // ComboBoxGameVersion //

            comboBoxGameVersion.Items.Add("Steam");
            // Index 0 is the only version for which the HUD checkbox stays editable.
            comboBoxGameVersion.Items.Add("Fairlight Crack");

            //-------------------------------------------------//

            // ComboBoxAspectRatio //

            comboBoxAspectRatio.Items.Add("1 x 5:4");
            comboBoxAspectRatio.Items.Add("1 x 4:3");
            comboBoxAspectRatio.Items.Add("1 x 16:10");
            comboBoxAspectRatio.Items.Add("1 x 15:9");
            comboBoxAspectRatio.Items.Add("1 x 17:10");
            comboBoxAspectRatio.Items.Add("1 x 16:9");

            // Entries run 0 to 5, 6 to 11 and 12 to 17 for the three multipliers, so the stored
            // default of 17 selects "3 x 16:9".
            comboBoxAspectRatio.Items.Add("2 x 5:4");
            comboBoxAspectRatio.Items.Add("2 x 4:3");
            comboBoxAspectRatio.Items.Add("2 x 16:10");
            comboBoxAspectRatio.Items.Add("2 x 15:9");
            comboBoxAspectRatio.Items.Add("2 x 17:10");
            comboBoxAspectRatio.Items.Add("2 x 16:9");

            comboBoxAspectRatio.Items.Add("3 x 5:4");
            comboBoxAspectRatio.Items.Add("3 x 4:3");
            comboBoxAspectRatio.Items.Add("3 x 16:10");
            comboBoxAspectRatio.Items.Add("3 x 15:9");
            comboBoxAspectRatio.Items.Add("3 x 17:10");
            comboBoxAspectRatio.Items.Add("3 x 16:9");

            // These two must stay at indices 18 and 19, because the handlers enable the X and Y
            // boxes only for index 19.
            comboBoxAspectRatio.Items.Add("Cinema (2.39:1)");
            comboBoxAspectRatio.Items.Add("Custom");
        }

        private void Configuration_Load(object sender, EventArgs e)
        {
            // Setting SelectedIndex raises the SelectedIndexChanged handlers; the aspect handler
            // still sees the designer's Checked auto-detect state here, so it disables the X and Y
            // boxes until the checkbox is set below.
            comboBoxGameVersion.SelectedIndex = Properties.Settings.Default.GameVersion;
            comboBoxAspectRatio.SelectedIndex = Properties.Settings.Default.AspectRatio;
            numericTextBoxAspectRatioX.Text = Properties.Settings.Default.AspectX.ToString(CultureInfo.InvariantCulture);
            numericTextBoxAspectRatioY.Text = Properties.Settings.Default.AspectY.ToString(CultureInfo.InvariantCulture);
           
            // This branch repeats the checkbox handler's work because assigning Checked when the
            // designer already set Checked raises no change event.
            if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
            {
                checkBoxAutoDetectAspectRatio.CheckState = CheckState.Checked;
                labelAspectRatio.Text = "Auto Aspect-Ratio:";
                comboBoxAspectRatio.Enabled = false;
                numericTextBoxAspectRatioX.Visible = false;
                numericTextBoxAspectRatioY.Visible = false;
                numericTextBoxAutoAspectRatioX.Visible = true;
                numericTextBoxAutoAspectRatioY.Visible = true;
                var displayInfo = new DetectDisplays();
                // Example: 1920 by 1080 has a divisor of 120, giving 16 and 9; 1680 by 1050 has
                // 210, giving 8 and 5 rather than 16 and 10.
                int gcd = MathFunctions.GreatestCommonDivisor(displayInfo.HorizontalResolution, displayInfo.VerticalResolution);
                numericTextBoxAutoAspectRatioX.Text = (displayInfo.HorizontalResolution / gcd).ToString(CultureInfo.InvariantCulture);
                numericTextBoxAutoAspectRatioY.Text = (displayInfo.VerticalResolution / gcd).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // Unchecking does change the state, so the checkbox handler also runs and enables
                // the X and Y boxes if index 19 is selected.
                checkBoxAutoDetectAspectRatio.CheckState = CheckState.Unchecked;
                labelAspectRatio.Text = "Custom Aspect-Ratio:";
                comboBoxAspectRatio.Enabled = true;
                numericTextBoxAspectRatioX.Visible = true;
                numericTextBoxAspectRatioY.Visible = true;
                numericTextBoxAutoAspectRatioX.Visible = false;
                numericTextBoxAutoAspectRatioY.Visible = false;
            }

            // Tests the stored value, which was just copied into the version list above.
            if (Properties.Settings.Default.GameVersion.Equals(0))
            {
                checkBoxHUDScale.Enabled = true;
                checkBoxHUDScale.CheckState = Properties.Settings.Default.ScaleHUD;
            }
            else
            {
                // Every other version forces HUD scaling on and locks the checkbox.
                checkBoxHUDScale.Enabled = false;
                checkBoxHUDScale.CheckState = CheckState.Checked;
            }
        }

        private void Configuration_FormClosed(object sender, EventArgs e)
        {
            SaveSettings();
        }


        private void ComboBoxGameVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching back to index 0 only re-enables the checkbox; it keeps the Checked state
            // forced by another version instead of restoring the saved one.
            if (comboBoxGameVersion.SelectedIndex.Equals(0))
            {
                checkBoxHUDScale.Enabled = true;
            }
            else
            {
                checkBoxHUDScale.Enabled = false;
                checkBoxHUDScale.CheckState = CheckState.Checked;
            }
        }

        private void ComboBoxAspectRatio_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The X and Y boxes are editable only when auto detection is off and Custom is chosen;
            // their visibility is set by the checkbox handler.
            if (checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked) == false)
            {
                if (comboBoxAspectRatio.SelectedIndex.Equals(19))
                {
                    numericTextBoxAspectRatioX.Enabled = true;
                    numericTextBoxAspectRatioY.Enabled = true;
                }
                else
                {
                    numericTextBoxAspectRatioX.Enabled = false;
                    numericTextBoxAspectRatioY.Enabled = false;
                }
            }
            else
            {
                numericTextBoxAspectRatioX.Enabled = false;
                numericTextBoxAspectRatioY.Enabled = false;
            }
        }

        private void ComboBoxGameVersion_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Index is -1 when there is no item to draw, so only the background and focus
            // rectangle are painted.
            if (e.Index >= 0)
            {
                string itemText = (string)comboBoxGameVersion.Items[e.Index];
                // Text is drawn one pixel below the item's top edge in the item's fore color, and
                // the brush is disposed after each draw.
                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(itemText, e.Font, brush, new System.Drawing.Point(e.Bounds.X, e.Bounds.Y + 1));
            }
        }

        private void ComboBoxAspectRatio_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index >= 0)
            {
                // Uses the same drawing as the version list, reading from the aspect list instead.
                string itemText = (string)comboBoxAspectRatio.Items[e.Index];
                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(itemText, e.Font, brush, new System.Drawing.Point(e.Bounds.X, e.Bounds.Y + 1));
            }
        }

        /// <summary>
        /// Each value is copied in its own try so a failure in one cannot stop the others from
        /// being stored.
        /// </summary>
        private void SaveSettings()
        {
            try { Properties.Settings.Default.GameVersion = comboBoxGameVersion.SelectedIndex; }
            catch { Properties.Settings.Default.GameVersion = 0; }

            try { Properties.Settings.Default.AspectRatio = comboBoxAspectRatio.SelectedIndex; }
            catch { Properties.Settings.Default.AspectRatio = 17; }

            try { Properties.Settings.Default.AutoDetection = checkBoxAutoDetectAspectRatio.CheckState; }
            catch { Properties.Settings.Default.AutoDetection = CheckState.Checked; }

            // Convert.ToInt32 throws on empty, non-numeric or out-of-range text; the catch then
            // stores 16 here and 3 for Y below.
            try { Properties.Settings.Default.AspectX = Convert.ToInt32(numericTextBoxAspectRatioX.Text); }
            catch { Properties.Settings.Default.AspectX = 16; }

            try { Properties.Settings.Default.AspectY = Convert.ToInt32(numericTextBoxAspectRatioY.Text); }
            catch { Properties.Settings.Default.AspectY = 3; }

            try { Properties.Settings.Default.ScaleHUD = checkBoxHUDScale.CheckState; }
            catch { Properties.Settings.Default.ScaleHUD = CheckState.Checked; }

            // Persists the user-scoped values; without Save the assignments above last only for
            // this run.
            Properties.Settings.Default.Save();
        }

        private void CheckBoxAutoDetectAspectRatio_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxAutoDetectAspectRatio.CheckState.Equals(CheckState.Checked))
            {
                labelAspectRatio.Text = "Auto Aspect-Ratio:";
                comboBoxAspectRatio.Enabled = false;
                numericTextBoxAspectRatioX.Visible = false;
                numericTextBoxAspectRatioY.Visible = false;
                numericTextBoxAutoAspectRatioX.Visible = true;
                numericTextBoxAutoAspectRatioY.Visible = true;
                // Detection runs again each time the box is checked, so the ratio reflects the
                // resolution at that moment.
                var displayInfo = new DetectDisplays();
                int gcd = MathFunctions.GreatestCommonDivisor(displayInfo.HorizontalResolution, displayInfo.VerticalResolution);
                numericTextBoxAutoAspectRatioX.Text = (displayInfo.HorizontalResolution / gcd).ToString(CultureInfo.InvariantCulture);
                numericTextBoxAutoAspectRatioY.Text = (displayInfo.VerticalResolution / gcd).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                labelAspectRatio.Text = "Custom Aspect-Ratio:";
                comboBoxAspectRatio.Enabled = true;
                numericTextBoxAspectRatioX.Visible = true;
                numericTextBoxAspectRatioY.Visible = true;
                numericTextBoxAutoAspectRatioX.Visible = false;
                numericTextBoxAutoAspectRatioY.Visible = false;
                // Rechecks the Custom index because the list's own handler does not run when only
                // this checkbox changes.
                if (comboBoxAspectRatio.SelectedIndex.Equals(19))
                {
                    numericTextBoxAspectRatioX.Enabled = true;
                    numericTextBoxAspectRatioY.Enabled = true;
                }
                else
                {
                    numericTextBoxAspectRatioX.Enabled = false;
                    numericTextBoxAspectRatioY.Enabled = false;
                }
            }
        }

        private void ButtonSaveSettings_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void ButtonCloseWindow_Click(object sender, EventArgs e)
        {
            // Close raises FormClosed, which saves, so this button also stores the current values.
            Close();
        }
    }
}
