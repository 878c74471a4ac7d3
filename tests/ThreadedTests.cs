/*
 * Drives two plugins against StandIn processes: Diablo III, whose two resolution pairs are written
 * from the form or from detection, and Kingdoms of Amalur: Reckoning, whose byte patches, write
 * thread and hotkey are checked. Key presses go through xdotool, and StandIn.Eventually waits for
 * values that the plugin's thread writes on its own schedule. In the Reckoning tests, Disable runs
 * in finally, so patches are undone even when an assertion fails partway through.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Library.Plugin.Interfaces;
using Xunit;

namespace Fixer.Tests
{
    /// <summary>
    /// The plugins on BasePlugin's newer members: Diablo III, and Kingdoms of Amalur: Reckoning
    /// with its write thread and hotkey.
    /// </summary>
    public class ThreadedTests
    {
        /// <summary>
        /// Two pointers, at decimal offsets from the base, each lead to a 1920x1080 width and
        /// height pair.
        /// </summary>
        private static readonly string[] Diablo =
        {
            "+15770440 int 0x2400000", "0x24004F4 int 1920", "0x24004F8 int 1080",
            "+15761900 int 0x2500000", "0x2500218 int 1920", "0x250021C int 1080"
        };

        [Fact]
        public void DiabloIIIShowsAndWritesBothResolutions()
        {
            using (StandIn game = new StandIn("Diablo III", Diablo))
            {
                IFixer plugin = StandIn.Plugin("Diablo III");
                plugin.UpdateValues();
                // The base address, both current resolutions, and two empty slots.
                Assert.Equal(new[] { "0x400000", "1920x1080", "1920x1080", string.Empty, string.Empty }, plugin.Values);

                Ui.Configure(plugin, form =>
                {
                    // The version is chosen by item text, and unlike the index-based plugins, that
                    // text is what gets stored.
                    Ui.Field<ComboBox>(form, "comboBoxGameVersion").SelectedItem = "v1.0.8.16603";
                    Ui.Check(form, "checkBoxAutoDetectResolution", false);
                    Ui.Field<TextBox>(form, "numericTextBoxWidth").Text = "5760";
                    Ui.Field<TextBox>(form, "numericTextBoxHeight").Text = "1200";
                });
                Assert.Equal("v1.0.8.16603", StandIn.Settings(plugin)["GameVersion"]);
                plugin.Enable();
                Assert.True(plugin.Enabled);
                Assert.Equal(5760, game.Int(0x24004F4));
                Assert.Equal(1200, game.Int(0x24004F8));
                Assert.Equal(5760, game.Int(0x2500218));
                Assert.Equal(1200, game.Int(0x250021C));

                // Auto-detection is turned back on through the settings alone, without the form,
                // and the next Enable writes the detected 1920x1080 over 5760x1200.
                StandIn.Settings(plugin)["AutoDetectResolution"] = CheckState.Checked;
                plugin.Enable();
                Assert.Equal(1920, game.Int(0x24004F4));
                Assert.Equal(1080, game.Int(0x250021C));
                plugin.UpdateValues();
                Assert.Equal("1920x1080", plugin.Values[1]);
            }
        }

        /// <summary>
        /// Five original byte sites, which AssertHolds compares against after Disable.
        /// </summary>
        private static readonly string[] Retail =
        {
            "+0x56D52A bytes F3 0F 11 41 2C", "+0x56D5A6 bytes F3 0F 11 41 2C", "+0x56D591 bytes F3 0F 10 49 2C",
            "+0x3B669 bytes 8B 8A 38 03 00 00", "+0x5F6A9A bytes 66 89 54 24 02"
        };


        /// <summary>
        /// Each xdotool run is awaited and the key is held for 150 ms, so a press is finished
        /// before the next step reads memory.
        /// </summary>
        private static void Press(string key)
        {
            Process.Start("xdotool", "keydown " + key).WaitForExit();
            Thread.Sleep(150);
            Process.Start("xdotool", "keyup " + key).WaitForExit();
        }

        [Fact]
        public void ReckoningRewritesTheFieldOfViewAndTogglesTheQuestHookWithItsHotkey()
        {
            // The last Retail site, where the hotkey acts.
            const int poke3 = StandIn.Base + 0x5F6A9A;
            IFixer plugin = StandIn.Plugin("Kingdoms of Amalur: Reckoning");
            Ui.Configure(plugin, form =>
            {
                Ui.Choose(form, "comboBoxGameVersion", 0);
                Ui.Check(form, "checkBoxAutoDetectDisplay", true);
                Ui.Field<TrackBar>(form, "trackBarFieldOfView").Value = 1200;
                Ui.Field<TextBox>(form, "textBoxHotkey").Text = "k";
            });
            // The typed lowercase k is stored as the uppercase key code.
            Assert.Equal((int)'K', StandIn.Settings(plugin)["Hotkey"]);

            // Enabled with no game, the fix stays off, and so does its hotkey once the game starts.
            plugin.Enable();
            // With no game running, Enable leaves the plugin off.
            Assert.False(plugin.Enabled);
            using (StandIn game = new StandIn("Reckoning", Retail))
            {
                plugin.UpdateValues();
                Press("k");
                // The hotkey does nothing while the fix is off.
                Assert.Equal("66 89 54 24 02", game.Hex(poke3, 5));

                plugin.Enable();
                try
                {
                    Assert.True(plugin.Enabled);
                    // Both five-byte sites are overwritten with 0x90.
                    Assert.Equal("90 90 90 90 90", game.Hex(StandIn.Base + 0x56D52A, 5));
                    Assert.Equal("90 90 90 90 90", game.Hex(StandIn.Base + 0x56D5A6, 5));
                    int cave1 = game.Cave(StandIn.Base + 0x56D591);
                    int cave2 = game.Cave(StandIn.Base + 0x3B669);
                    Assert.Equal(960, game.Int(cave2 + 6));
                    // The thread writes the value after Enable returns, so the test polls; a
                    // slider value of 1200 reads back as 120.
                    StandIn.Eventually(() => game.Float(cave1 + 3) == 120f);
                    Assert.Equal(120f, game.Float(cave1 + 3));

                    // The thread keeps the field of view as the slider says.
                    StandIn.Settings(plugin)["TrackBarValue"] = 900;
                    StandIn.Eventually(() => game.Float(cave1 + 3) == 90f);
                    Assert.Equal(90f, game.Float(cave1 + 3));

                    Press("k");
                    // The press turns the site into a jump, which the thread does asynchronously.
                    StandIn.Eventually(() => game.Read(poke3, 1)[0] == 0xE9);
                    int cave3 = game.Cave(poke3);
                    // The moved original five bytes follow other code in the cave and are followed
                    // by a jump.
                    Assert.Equal("66 BA B8 0B 66 89 54 24 02 E9", game.Hex(cave3, 10));
                    Press("k");
                    // A second press puts the original first byte back.
                    StandIn.Eventually(() => game.Read(poke3, 1)[0] == 0x66);
                    Assert.Equal("66 89 54 24 02", game.Hex(poke3, 5));
                }
                finally
                {
                    plugin.Disable();
                }

                Assert.False(plugin.Enabled);
                game.AssertHolds(Retail);
            }
        }

        [Fact]
        public void ReckoningDemoAfterARetailChoicePatchesNoRetailSiteAndWritesAFiniteFieldOfView()
        {
            using (StandIn game = new StandIn("ReckoningDemo", "+0x573B1A bytes F3 0F 11 41 2C", "+0x573B05 bytes F3 0F 10 49 2C"))
            {
                IFixer plugin = StandIn.Plugin("Kingdoms of Amalur: Reckoning");
                var settings = StandIn.Settings(plugin);
                // UpdateOffsets loads the offsets for version 1, then the version changes to 2
                // without another UpdateOffsets, and Enable must still patch only the version 2
                // sites.
                settings["GameVersion"] = 1;
                plugin.UpdateOffsets();
                settings["GameVersion"] = 2;
                settings["AutoDetection"] = CheckState.Unchecked;
                settings["DisplayCount"] = 3;
                // With three displays, 1500 reads back as 50, one tenth of the slider value split
                // across them.
                settings["TrackBarValue"] = 1500;
                plugin.Enable();
                try
                {
                    Assert.True(plugin.Enabled);
                    Assert.Equal("90 90 90 90 90", game.Hex(StandIn.Base + 0x573B1A, 5));
                    int cave1 = game.Cave(StandIn.Base + 0x573B05);
                    StandIn.Eventually(() => game.Float(cave1 + 3) == 50f);
                    Assert.Equal(50f, game.Float(cave1 + 3));
                    foreach (int retail in new[] { 0x56BD0A, 0x56BD86, 0x56BD71, 0x3B6E9, 0x5F527A })
                    {
                        // The retail sites read zero, so nothing was written there.
                        Assert.Equal(0, game.Int(StandIn.Base + retail));
                    }
                }
                finally
                {
                    plugin.Disable();
                    // Restores the version index 0 that the other tests expect.
                    settings["GameVersion"] = 0;
                }

                Assert.Equal("F3 0F 11 41 2C", game.Hex(StandIn.Base + 0x573B1A, 5));
                Assert.Equal("F3 0F 10 49 2C", game.Hex(StandIn.Base + 0x573B05, 5));
            }
        }
    }
}
