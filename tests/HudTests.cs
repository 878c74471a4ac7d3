using System;
using System.Windows.Forms;
using Library.Plugin.Interfaces;
using Xunit;

namespace Fixer.Tests
{
    /// <summary>
    /// The multi-display HUD plugins: Modern Warfare 3, Black Ops and Space Marine.
    /// </summary>
    public class HudTests
    {
        private static void Manual(IFixer plugin, int displays, int normalX, int correctedX)
        {
            var settings = StandIn.Settings(plugin);
            settings["AutoDetection"] = CheckState.Unchecked;
            settings["DisplayCount"] = displays;
            settings["NormalX"] = normalX;
            settings["NormalY"] = 1080;
            settings["CorrectedX"] = correctedX;
            settings["CorrectedY"] = 1080;
        }

        [Fact]
        public void ModernWarfare3MultiPlayerWritesRatioHudAndScalesThenRestores()
        {
            const int ratio = StandIn.Base + 5222064, left = StandIn.Base + 15960168;
            using (StandIn game = new StandIn("iw5mp", "+5222064 float 1.7777778"))
            {
                IFixer plugin = StandIn.Plugin("Call of Duty: Modern Warfare 3");
                Ui.Configure(plugin, form =>
                {
                    Ui.Choose(form, "comboBoxGameVersion", 0);
                    Ui.Check(form, "checkBoxAutoDetectDisplay", false);
                    Ui.Field<TextBox>(form, "numericTextBoxDisplayCount").Text = "3";
                    Ui.Field<TextBox>(form, "numericTextBoxNormalX").Text = "1920";
                    Ui.Field<TextBox>(form, "numericTextBoxCorrectedX").Text = "5760";
                    Ui.Field<TextBox>(form, "numericTextBoxCorrectedY").Text = "1080";
                });
                plugin.UpdateValues();
                Assert.Equal(new[] { "1.777778", "0x400000", string.Empty }, plugin.Values);

                plugin.Enable();
                Assert.Equal(48f / 9, game.Float(ratio));
                // Three displays: the middle slice of the normal width, moved in from the edge.
                foreach (int pair in new[] { 0, -0x78, 0x70, 0xE0 })
                {
                    Assert.Equal(2560f, game.Float(left + pair));
                    Assert.Equal(3200f, game.Float(left + pair + 8));
                }

                Assert.Equal(480f / 1080, game.Float(left - 0x44));
                Assert.Equal(1080f / 480, game.Float(left - 0x54));
                Assert.Equal(480f / 1080, game.Float(left + 0x9C));

                plugin.Disable();
                Assert.Equal(1.7777778f, game.Float(ratio));
                Assert.Equal(0f, game.Float(left + 0xE0));
                Assert.Equal(5760f, game.Float(left + 0xE8));
            }
        }

        [Fact]
        public void ModernWarfare3SinglePlayerHonoursTheCrosshairAndTwoDisplays()
        {
            const int left = StandIn.Base + 6767656;
            using (StandIn game = new StandIn("iw5sp"))
            {
                IFixer plugin = StandIn.Plugin("Call of Duty: Modern Warfare 3");
                var settings = StandIn.Settings(plugin);
                Manual(plugin, 2, 3840, 3840);
                settings["GameVersion"] = 6;
                settings["Crosshair"] = CheckState.Unchecked;
                plugin.Enable();
                Assert.Equal(2f * 16 / 9, game.Float(StandIn.Base + 4807440), 5);
                Assert.Equal(0f, game.Float(left));
                Assert.Equal(3840f, game.Float(left + 8));
                Assert.Equal(0f, game.Float(left - 0x44));
                Assert.Equal(1080f / 480, game.Float(left - 0x54));

                // Version 8 takes no crosshair choice: H is written.
                settings["GameVersion"] = 8;
                plugin.Enable();
                Assert.Equal(480f / 1080, game.Float(StandIn.Base + 6763432 - 0x44));
                settings["GameVersion"] = 0;
                settings["Crosshair"] = CheckState.Checked;
            }
        }
    }
}
