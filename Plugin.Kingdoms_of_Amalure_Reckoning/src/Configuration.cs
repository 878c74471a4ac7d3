/*
 * Dialog that loads the stored game version index, field of view and uncorrected resolution into
 * its controls, and writes them back to the application settings when Save is pressed or the
 * window closes. Each field is parsed on its own, so one bad entry falls back to its default
 * without losing the others.
 */
using System;
using System.Windows.Forms;

namespace Plugin.Kingdoms_of_Amalure_Reckoning
{
    public partial class Configuration : Form
    {
        public Configuration()
        {
            InitializeComponent();

            Load += Configuration_Load;
            FormClosed += Configuration_FormClosed;
            comboBoxGameVersion.DrawItem += ComboBoxGameVersion_DrawItem;
            // Item order is the stored GameVersion index: 0 is the demo, 1 to 3 the full releases,
            // matching the cases the plugin switches on.
            comboBoxGameVersion.Items.Add("Reckoning Demo - Steam & Origin");
            comboBoxGameVersion.Items.Add("Reckoning 1.0.0 - Steam");
            comboBoxGameVersion.Items.Add("Reckoning 1.0.1 - Steam");
            comboBoxGameVersion.Items.Add("Reckoning 1.0.1 - Origin");
        }

        private void Configuration_Load(object sender, EventArgs e)
        {
            // A stored index above 3 or below -1 makes this setter throw, since only four items
            // exist.
            comboBoxGameVersion.SelectedIndex = Properties.Settings.Default.GameVersion;
            numericTextBoxNormalX.Text = Properties.Settings.Default.NormalX.ToString();
            numericTextBoxNormalY.Text = Properties.Settings.Default.NormalY.ToString();
            numericFov.Text = Properties.Settings.Default.Fov.ToString();
        }

        /// <summary>
        /// Closing saves too, so edits persist even when Save was not pressed.
        /// </summary>
        private void Configuration_FormClosed(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void ComboBoxGameVersion_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Index is -1 when there is no item to draw, so only background and focus are painted;
            // text is drawn one pixel below the item's top.
            if (e.Index >= 0)
            {
                var text = (string)comboBoxGameVersion.Items[e.Index];
                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(text, e.Font, brush, new System.Drawing.Point(e.Bounds.X, e.Bounds.Y + 1));
            }
        }

        private void SaveSettings()
        {
            try
            {
                Properties.Settings.Default.GameVersion = comboBoxGameVersion.SelectedIndex;
            }
            catch
            {
                Properties.Settings.Default.GameVersion = 0;
            }

            try
            {
                // Empty or non-numeric text throws a FormatException and too-large numbers throw
                // an OverflowException, so "" or "abc" stores 120.
                Properties.Settings.Default.Fov = Convert.ToInt32(numericFov.Text);
            }
            catch
            {
                Properties.Settings.Default.Fov = 120;
            }

            try
            {
                Properties.Settings.Default.NormalX = Convert.ToInt32(numericTextBoxNormalX.Text);
            }
            catch
            {
                Properties.Settings.Default.NormalX = 5760;
            }

            try
            {
                Properties.Settings.Default.NormalY = Convert.ToInt32(numericTextBoxNormalY.Text);
            }
            catch
            {
                Properties.Settings.Default.NormalY = 1080;
            }

            // Without this call the changed values last only for the current run.
            Properties.Settings.Default.Save();
        }

        private void ButtonSaveSettings_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void ButtonCloseWindow_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
