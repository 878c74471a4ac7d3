/*
 * Loads every plugin into a MainWindow, selects one by name, and lets window.UpdatePlugins apply
 * it once a StandIn with the game's process name is running, then reads what landed in memory.
 * Fall of Cybertron is applied again each time its game appears after quitting, until the user
 * clicks buttonEnable. After that, it stays off. Black Ops II finds its addresses by searching the
 * image for byte patterns, and its own thread keeps rewriting values the game changes until
 * Disable.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Library.Plugin.Interfaces;
using Xunit;

namespace Fixer.Tests
{
    /// <summary>
    /// Transformers: Fall of Cybertron and Call of Duty: Black Ops II, which apply themselves
    /// once the main window finds their game.
    /// </summary>
    public class LaunchTests
    {
        /// <summary>
        /// Shows the window so its list is filled, then marks as selected the one item whose text
        /// equals name (Single throws if there is none or more than one), and returns the window's
        /// SelectedPlugin.
        /// </summary>
        private static IFixer Select(MainWindow window, string name)
        {
            window.Show();
            Ui.Field<ListView>(window, "listViewPlugins").Items.Cast<ListViewItem>().Single(item => item.Text == name).Selected = true;
            return window.SelectedPlugin;
        }

        [Fact]
        public void FallOfCybertronAppliesItselfEachTimeTheGameStartsAndRestores()
        {
            const int site = StandIn.Base + 0x53E062;
            using (MainWindow window = new MainWindow(PluginLoader.Load(AppDomain.CurrentDomain.BaseDirectory)))
            {
                IFixer plugin = Select(window, "Transformers: Fall of Cybertron");
                Ui.Configure(plugin, form => Ui.Choose(form, "comboBoxGameVersion", 0));
                // No TFOC process runs yet, so UpdatePlugins leaves the plugin off.
                window.UpdatePlugins();
                Assert.False(plugin.Enabled);

                using (StandIn game = new StandIn("TFOC", "+0x53E062 bytes D9 99 28 03 00 00 C3 CC CC CC CC CC"))
                {
                    window.UpdatePlugins();
                    Assert.True(plugin.Enabled);
                    // The site now starts with 0xE8 and a rel32, and the first seven original
                    // bytes have moved five bytes further on, into the CC padding.
                    Assert.Equal(0xE8, game.Read(site, 1)[0]);
                    Assert.Equal("D9 99 28 03 00 00 C3", game.Hex(site + 5, 7));
                    int cave = game.Cave(site);
                    // After three fixed bytes, the cave holds an int pointing 64 bytes in, to its
                    // data block.
                    Assert.Equal("50 55 BD", game.Hex(cave, 3));
                    Assert.Equal(cave + 64, game.Int(cave + 3));
                    // The data block holds the int 2 at +4, 180 at +8, 16/9 at +12 and 1.7777778
                    // at +16.
                    Assert.Equal(2, game.Int(cave + 64 + 4));
                    Assert.Equal(180, game.Int(cave + 64 + 8));
                    Assert.Equal(16f / 9, game.Float(cave + 64 + 12));
                    Assert.Equal(1.7777778f, game.Float(cave + 64 + 16));
                    // Until +20 and +24 are written, the first two Values read N/A; the third is
                    // the base address.
                    Assert.Equal(new[] { "N/A", "N/A", "0x400000" }, plugin.Values.Take(3));

                    // What the game's code would store there is shown.
                    game.Write(cave + 64 + 20, BitConverter.GetBytes(90f));
                    game.Write(cave + 64 + 24, BitConverter.GetBytes(105.5f));
                    window.UpdatePlugins();
                    // Values prints the floats without trailing zeros: "90" and "105.5".
                    Assert.Equal(new[] { "90", "105.5" }, plugin.Values.Take(2));
                }

                // The game quits while the fix is on and starts again: it is applied again.
                window.UpdatePlugins();
                // With no game running, the plugin still counts as enabled.
                Assert.True(plugin.Enabled);
                using (StandIn game = new StandIn("TFOC", "+0x53E062 bytes D9 99 28 03 00 00 C3 CC CC CC CC CC"))
                {
                    window.UpdatePlugins();
                    Assert.Equal(0xE8, game.Read(site, 1)[0]);

                    // Once applied, it stays off when the user disables it.
                    Ui.Field<Button>(window, "buttonEnable").PerformClick();
                    // Clicking buttonEnable while enabled turns the plugin off and restores all 12
                    // bytes, and the next UpdatePlugins does not apply it again.
                    Assert.False(plugin.Enabled);
                    Assert.Equal("D9 99 28 03 00 00 C3 CC CC CC CC CC", game.Hex(site, 12));
                    window.UpdatePlugins();
                    Assert.False(plugin.Enabled);
                }
            }
        }

        /// <summary>
        /// The window line gives a 1920 × 1080 client area and the title searched for. The byte
        /// runs at 0x100 steps are the patterns the plugin searches for, and the int at 0x2400100
        /// points to 0x2410000.
        /// </summary>
        private static readonly string[] BlackOps2 =
        {
            "window 1920 1080 |Call of Duty®: Black Ops II - Multiplayer",
            "+0x100000 bytes 7D 01 F3 0F 10 05 00 00 40 02 F3 0F 11 05 00 00 00 00 EB 01",
            "+0x100100 bytes 57 8B 3D 00 01 40 02 72", "0x2400100 int 0x2410000",
            "+0x100200 bytes 8B 0D 00 00 00 00 F3 0F 10 05 20 00 40 02 F3 0F 59 05 C3",
            "+0x100300 bytes E8 00 00 00 00 D9 5C 24 04 8B 0D 04 00 42 02 00 E8 00 00 00 00 D9 5C 24 08 F3 0F 10 05 00 00 00 00 8B",
            "+0x100400 bytes 00 01 00 00 C7 05 00 00 00 00 FF FF FF FF F3"
        };

        [Fact]
        public void BlackOpsIIFindsItsTargetsAndKeepsWritingThemUntilDisabled()
        {
            // hud is the address the plugin reports as its third value.
            const int hud = 0x2420000;
            using (MainWindow window = new MainWindow(PluginLoader.Load(AppDomain.CurrentDomain.BaseDirectory)))
            {
                IFixer plugin = Select(window, "Call of Duty: Black Ops II");
                Ui.Configure(plugin, form =>
                {
                    Ui.Check(form, "checkBoxAutoDetectDisplay", false);
                    Ui.Field<TextBox[]>(form, "numericTextBoxes")[0].Text = "3";
                    Ui.Field<TextBox[]>(form, "numericTextBoxes")[1].Text = "5760";
                    Ui.Field<TextBox[]>(form, "numericTextBoxes")[2].Text = "1080";
                    Ui.Field<TextBox[]>(form, "numericTextBoxes")[3].Text = "5760";
                    Ui.Field<TextBox[]>(form, "numericTextBoxes")[4].Text = "1080";
                    Ui.Check(form, "checkBoxIncreaseRenderWidth", true);
                });
                window.UpdatePlugins();
                Assert.False(plugin.Enabled);

                using (StandIn game = new StandIn("t6mp", BlackOps2))
                {
                    window.UpdatePlugins();
                    Assert.True(plugin.Enabled);
                    // Waits for the plugin thread's last writes: the HUD right edge, 8192 at Base
                    // + 0x100400 and a nonzero ratio at 0x2410010. Eventually stops silently after
                    // ten seconds, so a timeout shows up as wrong values in the asserts below.
                    StandIn.Eventually(() => game.Float(hud + 352) == 3840f && game.Int(StandIn.Base + 0x100400) == 8192 && game.Float(0x2410010) != 0f);
                    window.UpdatePlugins();
                    // Values lists the base address and the three addresses found by searching, in
                    // hex.
                    Assert.Equal(new[] { "0x400000", "0x2410010", "0x2420000", $"0x{StandIn.Base + 0x100400:X}" }, plugin.Values.Take(4));

                    // 48/9 is 5760/1080, compared to five decimals. 0x2400020 is expected to hold
                    // 16/9.
                    Assert.Equal(48f / 9, game.Float(0x2400000), 5);
                    Assert.Equal(48f / 9, game.Float(0x2410010), 5);
                    Assert.Equal(16f / 9, game.Float(0x2400020), 5);
                    Assert.Equal(8192, game.Int(StandIn.Base + 0x100400));
                    // The HUD is the middle screen of three 1920 screens, 1920 to 3840, written at
                    // two places.
                    Assert.Equal(1920f, game.Float(hud + 104));
                    Assert.Equal(3840f, game.Float(hud + 112));
                    Assert.Equal(1920f, game.Float(hud + 344));
                    Assert.Equal(3840f, game.Float(hud + 352));
                    // The objective rectangle: 144 in from the HUD's edges, 81 from the top and bottom.
                    Assert.Equal(2064f, game.Float(hud + 88));
                    // 2064 is 1920 + 144, 3696 is 3840 - 144 and 999 is 1080 - 81; 144 and 81 are
                    // each 7.5% of 1920 and 1080.
                    Assert.Equal(81f, game.Float(hud + 92));
                    Assert.Equal(3696f, game.Float(hud + 96));
                    Assert.Equal(999f, game.Float(hud + 100));

                    // The game resets a ratio; the write thread puts it back.
                    game.Write(0x2410010, BitConverter.GetBytes(1f));
                    // The write thread is expected to overwrite the 1f within the wait, after
                    // which the ratio is 48/9 again.
                    StandIn.Eventually(() => game.Float(0x2410010) != 1f);
                    Assert.Equal(48f / 9, game.Float(0x2410010), 5);

                    // Disable restores the 16/9 ratios and the full 0 to 5760 HUD. The objective's
                    // left edge becomes 432, which is 7.5% of 5760.
                    plugin.Disable();
                    Assert.Equal(16f / 9, game.Float(0x2400000), 5);
                    Assert.Equal(16f / 9, game.Float(0x2410010), 5);
                    Assert.Equal(0f, game.Float(hud + 104));
                    Assert.Equal(5760f, game.Float(hud + 112));
                    Assert.Equal(432f, game.Float(hud + 88));
                }
            }
        }
    }
}
