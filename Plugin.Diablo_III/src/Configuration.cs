/*
 * A fixed-size dialog that edits the Diablo III settings: the game version text, the auto-detect
 * flag and a typed resolution. On Load, LoadSettings copies the stored values into the controls.
 * ShowResolution then swaps the typed width and height boxes for disabled boxes showing the
 * detected resolution whenever auto-detect is checked. SaveSettings runs from the Save button and
 * again from FormClosed, so closing the window also stores the current control values.
 */
using System.Drawing;
using System.Windows.Forms;
using Library.DetectDisplays;
using Library.Forms;
using Plugin.Diablo_III.Properties;

namespace Plugin.Diablo_III
{
    /// <summary>
    /// Configuration Window. The version is saved as its text, which Diablo_III.UpdateOffsets
    /// switches on.
    /// </summary>
    public class Configuration : Form
    {
        private readonly ComboBoxNoFocus comboBoxGameVersion = new ComboBoxNoFocus { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 270, TabIndex = 0 };
        private readonly CheckBoxNoFocus checkBoxAutoDetectResolution = new CheckBoxNoFocus { AutoSize = true, Location = new Point(12, 42), Text = "Automatically Detect Resolution", TabIndex = 1 };
        private readonly NumericTextBox numericTextBoxWidth = new NumericTextBox { Location = new Point(12, 68), Width = 80, TabIndex = 2 };
        private readonly NumericTextBox numericTextBoxHeight = new NumericTextBox { Location = new Point(100, 68), Width = 80, TabIndex = 3 };
        /// <summary>
        /// These disabled boxes sit at the same points as the typed boxes; ShowResolution makes
        /// exactly one pair visible.
        /// </summary>
        private readonly NumericTextBox numericTextBoxAutoWidth = new NumericTextBox { Location = new Point(12, 68), Width = 80, Enabled = false };
        private readonly NumericTextBox numericTextBoxAutoHeight = new NumericTextBox { Location = new Point(100, 68), Width = 80, Enabled = false };

        public Configuration()
        {
            // LoadSettings selects by matching the saved string, so a stored version missing from
            // this list leaves no item selected.
            comboBoxGameVersion.Items.AddRange(new object[]
            {
                "v1.0.1.9558", "v1.0.2.9749", "v1.0.2.9858", "v1.0.2.9950", "v1.0.2.9991",
                "v1.0.3.10057", "v1.0.3.10235", "v1.0.3.10485", "v1.0.4.11327", "v1.0.5.12480",
                "v1.0.5.12811", "v1.0.6.13644", "v1.0.7.14633", "v1.0.7.15295", "v1.0.8.16603"
            });
            // Each toggle re-runs detection as well as swapping which pair of boxes is visible.
            checkBoxAutoDetectResolution.CheckedChanged += (sender, e) => ShowResolution();

            ButtonNoFocus buttonSaveSettings = new ButtonNoFocus { Location = new Point(50, 102), Size = new Size(90, 23), Text = "Save Settings", TabIndex = 4 };
            buttonSaveSettings.Click += (sender, e) => SaveSettings();
            ButtonNoFocus buttonCloseWindow = new ButtonNoFocus { Location = new Point(150, 102), Size = new Size(90, 23), Text = "Close Window", TabIndex = 5 };
            buttonCloseWindow.Click += (sender, e) => Close();

            Controls.AddRange(new Control[] { comboBoxGameVersion, checkBoxAutoDetectResolution, numericTextBoxWidth, numericTextBoxHeight, numericTextBoxAutoWidth, numericTextBoxAutoHeight, buttonSaveSettings, buttonCloseWindow });
            ClientSize = new Size(294, 137);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Configuration";

            Load += (sender, e) => LoadSettings();
            // Because of this, Close Window keeps edits instead of discarding them.
            FormClosed += (sender, e) => SaveSettings();
        }

        private void LoadSettings()
        {
            comboBoxGameVersion.SelectedItem = Settings.Default.GameVersion;
            numericTextBoxWidth.Text = Settings.Default.HorizontalResolution.ToString();
            numericTextBoxHeight.Text = Settings.Default.VerticalResolution.ToString();
            // The box starts unchecked, so a saved Unchecked state raises no CheckedChanged; the
            // explicit ShowResolution call below covers that case.
            checkBoxAutoDetectResolution.CheckState = Settings.Default.AutoDetectResolution;
            ShowResolution();
        }

        /// <summary>
        /// Auto shows the detected resolution read-only in place of the typed one.
        /// </summary>
        private void ShowResolution()
        {
            bool auto = checkBoxAutoDetectResolution.CheckState == CheckState.Checked;
            // A new detector on each call reads the displays as they are at that moment.
            DetectDisplays detectDisplays = new DetectDisplays();
            numericTextBoxAutoWidth.Text = detectDisplays.HorizontalResolution.ToString();
            numericTextBoxAutoHeight.Text = detectDisplays.VerticalResolution.ToString();
            numericTextBoxWidth.Visible = !auto;
            numericTextBoxHeight.Visible = !auto;
            numericTextBoxAutoWidth.Visible = auto;
            numericTextBoxAutoHeight.Visible = auto;
        }

        private void SaveSettings()
        {
            // With nothing selected the cast gives null, and the previously stored version is
            // kept.
            Settings.Default.GameVersion = (string)comboBoxGameVersion.SelectedItem ?? Settings.Default.GameVersion;
            Settings.Default.AutoDetectResolution = checkBoxAutoDetectResolution.CheckState;
            // Empty or non-numeric text leaves the stored value as it was. The typed boxes are
            // parsed even while hidden under auto-detect.
            if (int.TryParse(numericTextBoxWidth.Text, out int width))
            {
                Settings.Default.HorizontalResolution = width;
            }

            if (int.TryParse(numericTextBoxHeight.Text, out int height))
            {
                Settings.Default.VerticalResolution = height;
            }

            Settings.Default.Save();
        }
    }
}
