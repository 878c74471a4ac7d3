/*
 * Checks that The Darkness II's configuration dialog saves each of its six choices into the
 * plugin's settings, and that a later Enable still leaves the plugin disabled.
 */
using System.Windows.Forms;
using Library.Plugin.Interfaces;
using Xunit;

namespace Fixer.Tests
{
    public class DarknessIITests
    {
        [Fact]
        public void ConfigurationOpensFromTheMainWindowAndSavesEveryChoice()
        {
            IFixer plugin = StandIn.Plugin("The Darkness II");
            Assert.NotNull(plugin.Icon);
            Ui.Configure(plugin, form =>
            {
                Ui.Check(form, "checkBoxAutoDetectAspectRatio", false);
                Ui.Choose(form, "comboBoxAspectRatio", 11);
                // The track bar value is stored unscaled: 600 is saved as TrackBarValue 600.
                Ui.Field<TrackBar>(form, "trackBarFieldOfView").Value = 600;
                Ui.Check(form, "checkBoxAspectRatioFix", false);
                Ui.Check(form, "checkBoxInterfaceClippingFix", true);
                Ui.Check(form, "checkBoxFieldOfViewFix", false);
            });
            var settings = StandIn.Settings(plugin);
            // AutoDetection and the three fix switches are saved as CheckState values, not
            // booleans.
            Assert.Equal(CheckState.Unchecked, settings["AutoDetection"]);
            Assert.Equal(11, settings["AspectRatio"]);
            Assert.Equal(600, settings["TrackBarValue"]);
            Assert.Equal(CheckState.Unchecked, settings["EnableAspectRatioFix"]);
            Assert.Equal(CheckState.Checked, settings["EnableInterfaceClippingFix"]);
            Assert.Equal(CheckState.Unchecked, settings["EnableFieldOfViewFix"]);
            plugin.Enable();
            // Even with every choice saved, Enable does not set Enabled.
            Assert.False(plugin.Enabled);
        }
    }
}
