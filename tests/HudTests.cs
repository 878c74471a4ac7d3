/*
 * Runs the multi-display HUD plugins against StandIn game processes and reads the game's memory
 * back to check what Enable writes and what Disable puts back: the aspect ratio, the HUD edges and
 * the scale floats. Options reach a plugin in one of two ways. Ui.Configure sets them through its
 * form controls, and the other way writes them straight into the plugin's Settings object.
 * UpdateValues followed by Values shows what the plugin reads from the running game.
 * Settings.Default is one object for the whole run, so tests that change GameVersion or Crosshair
 * set them back before they end, and later tests start from version 0.
 */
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
        /// <summary>
        /// Writes manual display options straight into the plugin's Settings, without the form:
        /// auto-detection off, the display count, and the normal and corrected widths, with both
        /// heights fixed at 1080; the next Enable picks them up.
        /// </summary>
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
            // ratio is where the image puts 1.7777778; the HUD and scale floats checked below all
            // sit at fixed byte distances from left.
            const int ratio = StandIn.Base + 5222064, left = StandIn.Base + 15960168;
            // A "+offset" image line is placed at Base + offset, so this float lands on ratio and
            // gives Values and Disable a known value to read and restore.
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
                // Values then holds the game's ratio to six decimals, the base address in hex and
                // an empty third entry.
                plugin.UpdateValues();
                Assert.Equal(new[] { "1.777778", "0x400000", string.Empty }, plugin.Values);

                plugin.Enable();
                // 48/9 is three times 16/9, the corrected 5760 over 1080.
                Assert.Equal(48f / 9, game.Float(ratio));
                // Three displays: the middle slice of the normal width, moved in from the edge.
                foreach (int pair in new[] { 0, -0x78, 0x70, 0xE0 })
                {
                    // 2560 and 3200 lie 320 either side of 2880, the middle of 5760, so each pair
                    // is a 640-wide span centred on the three-display width.
                    Assert.Equal(2560f, game.Float(left + pair));
                    Assert.Equal(3200f, game.Float(left + pair + 8));
                }

                // The scale floats come as the reciprocal pair 480/1080 and 1080/480.
                Assert.Equal(480f / 1080, game.Float(left - 0x44));
                Assert.Equal(1080f / 480, game.Float(left - 0x54));
                Assert.Equal(480f / 1080, game.Float(left + 0x9C));

                // Disable writes back the ratio read before and gives the last pair 0 and the full
                // corrected width of 5760.
                plugin.Disable();
                Assert.Equal(1.7777778f, game.Float(ratio));
                Assert.Equal(0f, game.Float(left + 0xE0));
                Assert.Equal(5760f, game.Float(left + 0xE8));
            }
        }

        [Fact]
        public void ModernWarfare3SinglePlayerHonoursTheCrosshairAndTwoDisplays()
        {
            // In single player the HUD is at another address, and the ratio is written at Base +
            // 4807440.
            const int left = StandIn.Base + 6767656;
            using (StandIn game = new StandIn("iw5sp"))
            {
                IFixer plugin = StandIn.Plugin("Call of Duty: Modern Warfare 3");
                var settings = StandIn.Settings(plugin);
                // settings and Manual work on the same Settings.Default object, so GameVersion 6
                // and the Crosshair choice are added to the manual values.
                Manual(plugin, 2, 3840, 3840);
                settings["GameVersion"] = 6;
                settings["Crosshair"] = CheckState.Unchecked;
                plugin.Enable();
                // Two displays of 1920 give 3840/1080, that is 2 × 16/9, compared to five
                // decimals.
                Assert.Equal(2f * 16 / 9, game.Float(StandIn.Base + 4807440), 5);
                // With two displays there is no middle screen, so the HUD runs from 0 to the full
                // 3840.
                Assert.Equal(0f, game.Float(left));
                Assert.Equal(3840f, game.Float(left + 8));
                // With Crosshair unchecked, the 480/1080 float at left - 0x44 stays zero, but its
                // reciprocal at left - 0x54 is still written.
                Assert.Equal(0f, game.Float(left - 0x44));
                Assert.Equal(1080f / 480, game.Float(left - 0x54));

                // Version 8 takes no crosshair choice: H is written.
                settings["GameVersion"] = 8;
                // Version 8 uses the HUD base Base + 6763432 instead of Base + 6767656, and its
                // 480/1080 float is checked there.
                plugin.Enable();
                Assert.Equal(480f / 1080, game.Float(StandIn.Base + 6763432 - 0x44));
                // Both settings go back to their defaults because Settings.Default outlives this
                // test.
                settings["GameVersion"] = 0;
                settings["Crosshair"] = CheckState.Checked;
            }
        }
    
        /// <summary>
        /// The two cases are multiplayer at version 0 and single player at version 15; the
        /// expectations below treat any version of 15 or more as single player.
        /// </summary>
        [Theory]
        [InlineData("BlackOpsMP", 0, 9761092, 33318480)]
        [InlineData("BlackOps", 15, 46093092, 8883712)]
        public void BlackOpsWritesRatioHudAndScalesThenRestores(string exe, int version, int ratio, int offsetLeft)
        {
            int left = StandIn.Base + offsetLeft;
            bool singlePlayer = version >= 15;
            // The image stores 0x2400000 at Base + ratio, and the ratio floats the test expects
            // changed are at 0x2400010 and 0x2400100, which are 16 and 256 bytes past that value.
            using (StandIn game = new StandIn(exe, $"+{ratio} int 0x2400000", "0x2400010 float 1.7777778", "0x2400100 float 1.7777778"))
            {
                IFixer plugin = StandIn.Plugin("Call of Duty: Black Ops");
                Ui.Configure(plugin, form =>
                {
                    Ui.Choose(form, "comboBoxGameVersion", version);
                    Ui.Check(form, "checkBoxAutoDetectDisplay", false);
                    Ui.Field<TextBox[]>(form, "numericTextBoxes")[0].Text = "3";
                    Ui.Field<TextBox[]>(form, "numericTextBoxes")[1].Text = "5760";
                    Ui.Field<TextBox[]>(form, "numericTextBoxes")[3].Text = "6056";
                    Ui.Field<TextBox[]>(form, "numericTextBoxes")[4].Text = "1080";
                });
                plugin.UpdateValues();
                Assert.Equal("1.777778", plugin.Values[0]);

                plugin.Enable();
                // The written ratio uses the corrected width: 6056 / 1080.
                Assert.Equal(6056f / 1080, game.Float(0x2400010));
                // Only single player also rewrites the second float; multiplayer leaves 1.7777778
                // there.
                Assert.Equal(singlePlayer ? 6056f / 1080 : 1.7777778f, game.Float(0x2400100));
                // Three displays: 148 in from the edge, then one normal screen across.
                Assert.Equal(2068f, game.Float(left));
                // 148 is (6056 - 5760) / 2, so the left edge is 148 + 1920 = 2068 and the right
                // edge is 2068 + 1920 = 3988.
                Assert.Equal(3988f, game.Float(left + 8));
                // The same two edges are also expected 16 bytes below left.
                Assert.Equal(2068f, game.Float(left - 16));
                Assert.Equal(3988f, game.Float(left - 8));
                // Only single player writes 2308 at left + 16, and multiplayer leaves zero there.
                Assert.Equal(singlePlayer ? 2308f : 0f, game.Float(left + 16));
                Assert.Equal(480f / 1080, game.Float(left - 80));
                Assert.Equal(480f / 1080, game.Float(left - 76));
                Assert.Equal(1080f / 480, game.Float(left - 96));
                Assert.Equal(1080f / 480, game.Float(left - 92));
                Assert.Equal(1080f / 480, game.Float(left + 24));

                // Disable resets the ratio and sets the HUD to 0 and the full 6056. GameVersion
                // returns to 0 for later tests.
                plugin.Disable();
                Assert.Equal(1.7777778f, game.Float(0x2400010));
                Assert.Equal(0f, game.Float(left));
                Assert.Equal(6056f, game.Float(left + 8));
                StandIn.Settings(plugin)["GameVersion"] = 0;
            }
        }

        [Fact]
        public void BlackOpsWithTwoDisplaysSpansTheNormalWidth()
        {
            using (StandIn game = new StandIn("BlackOpsMP"))
            {
                IFixer plugin = StandIn.Plugin("Call of Duty: Black Ops");
                Manual(plugin, 2, 3840, 3840);
                StandIn.Settings(plugin)["GameVersion"] = 0;
                plugin.Enable();
                // The image has no lines, so these floats start as zero memory. With two equal
                // displays the HUD spans 0 to 3840 with no margin.
                Assert.Equal(0f, game.Float(StandIn.Base + 33318480));
                Assert.Equal(3840f, game.Float(StandIn.Base + 33318480 + 8));
            }
        }

        /// <summary>
        /// A "+offset int value" line stores a pointer at Base + offset, and the lines without a
        /// prefix write into the blocks those pointers lead to. The chain from Base + 0x167BF18
        /// ends at 0x2490000, whose float at +0x200 starts as 1.25. The bytes line holds the six
        /// bytes at Base + 0x300735, and the window line gives a 3840 × 1024 client area.
        /// </summary>
        private static readonly string[] SpaceMarine =
        {
            "+0x167BF6C int 0x2400000", "0x2400010 int 0x2410000", "0x2400014 int 0x2420000",
            "+0x167BF38 int 0x2430000", "0x2430008 int 0x2440000",
            "+0x167BF18 int 0x2450000", "0x24500F4 int 0x2460000", "0x24600B8 int 0x2470000", "0x2470004 int 0x2480000", "0x2480088 int 0x2490000",
            "0x2490200 float 1.25", "+0x300735 bytes D9 42 40 D9 58 40", "window 3840 1024 SpaceMarine|Space Marine"
        };

        /// <summary>
        /// Reads the six HUD ints reached through the three pointer chains, in the order of the
        /// expected arrays below.
        /// </summary>
        private static int[] SpaceMarineHud(StandIn game) => new[]
        {
            game.Int(0x24000D4), game.Int(0x24000DC), game.Int(0x24100DC), game.Int(0x24200DC), game.Int(0x24400D4), game.Int(0x24400DC)
        };

        [Fact]
        public void SpaceMarineTakesThreeFiveByFourScreensFromTheWindowAndRestores()
        {
            const int site = StandIn.Base + 0x300735;
            using (StandIn game = new StandIn("spacemarine", SpaceMarine))
            {
                IFixer plugin = StandIn.Plugin("Warhammer 40,000: Space Marine");
                var settings = StandIn.Settings(plugin);
                settings["GameVersion"] = 0;
                settings["AutoDetection"] = CheckState.Checked;
                settings["ResolutionSetting"] = 0u;
                settings["CorrectedX"] = 6056;
                // With auto-detection on and ResolutionSetting 0, the width comes from the
                // window's client area; CorrectedX 6056 is not used here but reappears on Disable.
                plugin.Enable();
                // 3840 x 1024 is 3.75, three 5:4 screens: the HUD is one screen's share.
                Assert.Equal(new[] { 3840, 3840, 3840, 3840, 3840, 3840 }, SpaceMarineHud(game));
                int cave = game.Cave(site);
                // The cave holds the address 0x2490190, 0x70 below the 1.25 float, as plain data.
                // After it come the detected ratio 3.75, the int 2 and 16/9 at fixed offsets.
                Assert.Equal(0x2490190, game.Int(cave + 14));
                Assert.Equal(3.75f, game.Float(cave + 104));
                Assert.Equal(2, game.Int(cave + 100));
                Assert.Equal(1.7777778f, game.Float(cave + 108));
                // The rel32 at cave + 84, counted from cave + 88, must reach site + 6, just past
                // the six bytes replaced at the site.
                Assert.Equal(site + 6, cave + 88 + game.Int(cave + 84));
                plugin.UpdateValues();
                // Values shows the detected width twice, then the 1.25 read at the end of the
                // pointer chain.
                Assert.Equal(new[] { "3840", "3840", "1.25" }, plugin.Values);

                plugin.Disable();
                // Disable writes 0 into the first and fifth ints and the CorrectedX setting 6056
                // into the rest, and puts the six original bytes back.
                Assert.Equal(new[] { 0, 6056, 6056, 6056, 0, 6056 }, SpaceMarineHud(game));
                Assert.Equal("D9 42 40 D9 58 40", game.Hex(site, 6));
            }
        }

        [Fact]
        public void SpaceMarineTakesTheDetectedDisplaysOrTheTypedResolution()
        {
            const int site = StandIn.Base + 0x300735;
            using (StandIn game = new StandIn("spacemarine", SpaceMarine))
            {
                IFixer plugin = StandIn.Plugin("Warhammer 40,000: Space Marine");
                Ui.Configure(plugin, form =>
                {
                    Ui.Choose(form, "comboBoxGameVersion", 0);
                    Ui.Check(form, "checkBoxAutoDetectDisplay", true);
                    Ui.Choose(form, "comboBoxResolutionSetting", 1);
                });
                // Choosing index 1 in the combo box stores 1u, the same unsigned type the previous
                // test assigned directly.
                Assert.Equal(1u, StandIn.Settings(plugin)["ResolutionSetting"]);
                plugin.Enable();
                // Setting 1 takes the detected displays, which here are one 1920 × 1080 screen, so
                // the edges are 0 and 1920 and the ratio is 16/9.
                Assert.Equal(new[] { 0, 1920, 1920, 1920, 0, 1920 }, SpaceMarineHud(game));
                int cave = game.Cave(site);
                Assert.Equal(16f / 9, game.Float(cave + 104));

                Manual(plugin, 3, 5760, 5880);
                plugin.Enable();
                // Enabling again reuses the jump already at the site, so the cave address does not
                // change.
                Assert.Equal(cave, game.Cave(site));
                // 1980 is (5880 - 5760) / 2 + 1920: a 60-pixel margin plus one 1920 screen.
                Assert.Equal(new[] { 1980, 1920, 1920, 1920, 1980, 1920 }, SpaceMarineHud(game));
                // The ratio now follows the corrected width: 5880 / 1080.
                Assert.Equal(5880f / 1080, game.Float(cave + 104));

                Manual(plugin, 2, 3840, 3840);
                plugin.Enable();
                // Two displays of equal width leave no margin, so the HUD runs from 0 to the full
                // 3840.
                Assert.Equal(new[] { 0, 3840, 3840, 3840, 0, 3840 }, SpaceMarineHud(game));
            }
        }
    }
}
