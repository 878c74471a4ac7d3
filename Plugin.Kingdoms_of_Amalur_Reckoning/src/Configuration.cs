/*
 * Extends the shared display dialog, whose three version labels map by index to the saved
 * GameVersion, with a field-of-view slider, its value label and a one-character hotkey box. The
 * overrides move these extra values in and out of the settings around the base load and save.
 */
using System.Windows.Forms;
using Library.Forms;

namespace Plugin.Kingdoms_of_Amalur_Reckoning
{
    /// <summary>
    /// Configuration Window. The version order is the saved GameVersion: 0 Steam, 1 Origin, 2
    /// Demo, as Kingdoms_of_Amalur_Reckoning.UpdateOffsets reads it.
    /// </summary>
    public class Configuration : DisplayConfiguration
    {
        /// <summary>
        /// The slider holds tenths: 450 to 1750 shows 45 to 175, and 1300 shows 130.
        /// </summary>
        private readonly TrackBarNoFocus trackBarFieldOfView = new TrackBarNoFocus { Minimum = 450, Maximum = 1750, TickFrequency = 50, Width = 150, Value = 1300 };
        private readonly Label labelTrackBarValue = new Label { AutoSize = true };
        private readonly TextBox textBoxHotkey = new TextBox { MaxLength = 1, Width = 30, CharacterCasing = CharacterCasing.Upper };

        public Configuration()
            : base(Properties.Settings.Default, "Steam 1.0.0/1.0.1", "Origin 1.0.1", "Demo (Steam & Origin)")
        {
            AddRow("Field-of-View:", trackBarFieldOfView);
            AddRow(string.Empty, labelTrackBarValue);
            AddRow("Quest Dialog Hotkey:", textBoxHotkey);
            trackBarFieldOfView.Scroll += (sender, e) => labelTrackBarValue.Text = string.Format("{0}", trackBarFieldOfView.Value / 10.0f);
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();
            // A stored value outside 450 to 1750 makes the TrackBar setter throw.
            trackBarFieldOfView.Value = Properties.Settings.Default.TrackBarValue;
            labelTrackBarValue.Text = string.Format("{0}", Properties.Settings.Default.TrackBarValue / 10.0f);
            textBoxHotkey.Text = ((char)Properties.Settings.Default.Hotkey).ToString();
        }

        /// <summary>
        /// The hotkey is kept as its virtual-key code, which for a letter or digit is its
        /// upper-case character.
        /// </summary>
        protected override void SaveSettings()
        {
            Properties.Settings.Default.TrackBarValue = trackBarFieldOfView.Value;
            Properties.Settings.Default.LabelTrackBarValue = string.Format("{0}", trackBarFieldOfView.Value / 10.0f);
            // An empty box keeps the previous hotkey.
            if (textBoxHotkey.Text.Length == 1)
            {
                Properties.Settings.Default.Hotkey = char.ToUpperInvariant(textBoxHotkey.Text[0]);
            }

            // The base save runs only after the extra values are set on the same settings object.
            base.SaveSettings();
        }
    }
}
