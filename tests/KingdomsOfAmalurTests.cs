/*
 * Patches a StandIn game at fixed retail or demo offsets, then checks which bytes were
 * overwritten, what the caves hold and that Disable restores the original bytes. The retail test
 * sets its options through the form and enables the plugin. After Disable, it compares every run
 * in Retail with AssertHolds. The demo test picks version 2 and calls UpdateOffsets, and it
 * expects only the demo's two sites to change.
 */
using System;
using System.Windows.Forms;
using Library.Plugin.Interfaces;
using Xunit;

namespace Fixer.Tests
{
    /// <summary>
    /// The two Kingdoms of Amalur plugins: Plugin.Kingdoms_of_Amalure_Reckoning (its own IFixer)
    /// and Plugin.Kingdoms_of_Amalur_Reckoning (BasePlugin, with a thread and a hotkey).
    /// </summary>
    public class KingdomsOfAmalurTests
    {
        /// <summary>
        /// These are the original byte runs at the four retail sites, read again by AssertHolds
        /// after Disable.
        /// </summary>
        private static readonly string[] Retail =
        {
            "+0x56D52A bytes F3 0F 11 41 2C", "+0x56D5A6 bytes F3 0F 11 41 2C",
            "+0x56D591 bytes F3 0F 10 49 2C", "+0x3B669 bytes 8B 8A 38 03 00 00"
        };


        [Fact]
        public void ReckoningRetailHooksBothCavesAndRestores()
        {
            using (StandIn game = new StandIn("Reckoning", Retail))
            {
                IFixer plugin = StandIn.Plugin("Kingdoms of Amalure - Reckoning");
                Ui.Configure(plugin, form =>
                {
                    Ui.Choose(form, "comboBoxGameVersion", 1);
                    Ui.Field<TextBox>(form, "numericFov").Text = "150";
                    Ui.Field<TextBox>(form, "numericTextBoxNormalX").Text = "5760";
                });
                plugin.UpdateValues();
                // Values holds an empty first entry, the typed 150 and the base address in hex.
                Assert.Equal(new[] { string.Empty, "150", "0x400000" }, plugin.Values);

                plugin.Enable();
                // Both five-byte runs become five 0x90 bytes.
                Assert.Equal("90 90 90 90 90", game.Hex(StandIn.Base + 0x56D52A, 5));
                Assert.Equal("90 90 90 90 90", game.Hex(StandIn.Base + 0x56D5A6, 5));
                int cave1 = game.Cave(StandIn.Base + 0x56D591);
                // The first cave keeps the float 50 three bytes in.
                Assert.Equal(50f, game.Float(cave1 + 3));
                // The rel32 at cave1 + 13 is counted from cave1 + 17, where a five-byte
                // instruction starting at cave1 + 12 ends, and it must reach site + 5, just past
                // the five bytes replaced.
                Assert.Equal(StandIn.Base + 0x56D591 + 5, cave1 + 17 + game.Int(cave1 + 13));
                int cave2 = game.Cave(StandIn.Base + 0x3B669);
                // The second cave holds 960 as a 16-bit value at offset 6.
                Assert.Equal(960, BitConverter.ToInt16(game.Read(cave2 + 6, 2), 0));

                plugin.Disable();
                Assert.False(plugin.Enabled);
                // Disable clears Enabled and writes back every run listed in Retail.
                game.AssertHolds(Retail);
            }
        }

        [Fact]
        public void ReckoningDemoPatchesOnlyItsOwnSites()
        {
            using (StandIn game = new StandIn("ReckoningDemo", "+0x573B1A bytes F3 0F 11 41 2C", "+0x573B05 bytes F3 0F 10 49 2C"))
            {
                IFixer plugin = StandIn.Plugin("Kingdoms of Amalure - Reckoning");
                // UpdateOffsets runs while version 2 is set. GameVersion then goes straight back
                // to 0 because Settings.Default outlives this test, and the demo sites are still
                // the ones patched below.
                StandIn.Settings(plugin)["GameVersion"] = 2;
                plugin.UpdateOffsets();
                StandIn.Settings(plugin)["GameVersion"] = 0;

                plugin.Enable();
                Assert.True(plugin.Enabled);
                Assert.Equal("90 90 90 90 90", game.Hex(StandIn.Base + 0x573B1A, 5));
                game.Cave(StandIn.Base + 0x573B05);
                // The retail sites are not in this image and still read zero, so nothing was
                // written there.
                Assert.Equal(0, game.Int(StandIn.Base + 0x56D5A6));
                Assert.Equal(0, game.Int(StandIn.Base + 0x3B669));

                plugin.Disable();
                // Disable restores both demo runs.
                Assert.Equal("F3 0F 11 41 2C", game.Hex(StandIn.Base + 0x573B1A, 5));
                Assert.Equal("F3 0F 10 49 2C", game.Hex(StandIn.Base + 0x573B05, 5));
                Assert.Equal(0, game.Int(StandIn.Base + 0x56D5A6));
            }
        }
    }
}
