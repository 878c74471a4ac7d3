/*
 * Each test lays out a fake game process with StandIn from address, type and value entries (a
 * leading plus is an offset from StandIn.Base, as the Halo checks show), picks that game's plugin,
 * and sets it up through its Configuration form. It then calls Enable, Disable or the window's
 * UpdatePlugins tick and reads the fake memory back. In the specs, each int entry holds an address
 * that the next entry sits just past, which chains the specs down to the field-of-view floats.
 */
using System.Linq;
using System.Windows.Forms;
using Library.Math;
using Library.Plugin.Interfaces;
using Xunit;

namespace Fixer.Tests
{
    /// <summary>
    /// Battlefield 2, Battlefield 2142, Halo and Unreal Tournament 3: the main window applies
    /// them again every tick, and they rewrite only the game's stock values.
    /// </summary>
    public class StockFieldOfViewTests
    {
        /// <summary>
        /// Version 0 with auto-detection off, so the ratio comes from the combo box index: 17 gives
        /// the 48:9 target checked for Battlefield 2, and 11 gives the 32:9 target checked for
        /// Halo.
        /// </summary>
        private static void ChooseRatio(IFixer plugin, int index) => Ui.Configure(plugin, form =>
        {
            Ui.Choose(form, "comboBoxGameVersion", 0);
            Ui.Check(form, "checkBoxAutoDetectAspectRatio", false);
            Ui.Choose(form, "comboBoxAspectRatio", index);
        });

        [Fact]
        public void Battlefield2WidensStockValuesOnEveryTickAndRestores()
        {
            // The chain runs from base+0x608F60 to 0x2400000, then from 0x2400060 to 0x2500000,
            // where the stock value 1.1 sits at 0xC4 and 0.5 at 0xC8.
            using (StandIn game = new StandIn("bf2", "+0x608F60 int 0x2400000", "0x2400060 int 0x2500000", "0x25000C4 float 1.1", "0x25000C8 float 0.5"))
            using (MainWindow window = new MainWindow(PluginLoader.Load(System.AppDomain.CurrentDomain.BaseDirectory)))
            {
                window.Show();
                IFixer plugin = StandInPlugin(window, "Battlefield 2");
                ChooseRatio(plugin, 17);
                // One tick reads the stock value, so Values[0] shows it as text.
                window.UpdatePlugins();
                Assert.Equal("1.1", plugin.Values[0]);

                plugin.Enable();
                // Stock 4:3 widened to 48:9 from 1.1 radians.
                float widened = MathFunctions.CalculateFOVRadians(4f / 3, 48f / 9, 1.1f);
                Assert.Equal(widened, game.Float(0x25000C4));
                // Enable also sets the neighbouring float from 0.5 to zero.
                Assert.Equal(0f, game.Float(0x25000C8));

                // A widened value is left alone; a stock one the game puts back is widened again.
                window.UpdatePlugins();
                Assert.Equal(widened, game.Float(0x25000C4));
                // Stands in for the game putting a stock value of its own back.
                game.Write(0x25000C4, System.BitConverter.GetBytes(1.2f));
                window.UpdatePlugins();
                Assert.Equal(MathFunctions.CalculateFOVRadians(4f / 3, 48f / 9, 1.2f), game.Float(0x25000C4));

                plugin.Disable();
                // Disable puts back 1.1, the value read before Enable, not the 1.2 the game wrote
                // later.
                Assert.Equal(1.1f, game.Float(0x25000C4));
                Assert.False(plugin.Enabled);
                window.UpdatePlugins();
                // A tick after Disable leaves the restored value alone.
                Assert.Equal(1.1f, game.Float(0x25000C4));
            }
        }

        /// <summary>
        /// Single throws unless exactly one list row has this text, and selecting that row is what
        /// sets SelectedPlugin.
        /// </summary>
        private static IFixer StandInPlugin(MainWindow window, string name)
        {
            ListView plugins = Ui.Field<ListView>(window, "listViewPlugins");
            plugins.Items.Cast<ListViewItem>().Single(item => item.Text == name).Selected = true;
            return window.SelectedPlugin;
        }

        [Fact]
        public void Battlefield2142FindsItsSecondExeAndWritesForTheDetectedScreen()
        {
            // Same layout as Battlefield 2, but the pointer sits at +0x68E238 and the next hop is
            // at offset 0x6C.
            using (StandIn game = new StandIn("bf2142pace", "+0x68E238 int 0x2400000", "0x240006C int 0x2500000", "0x25000C4 float 0.95", "0x25000C8 float 0.5"))
            {
                IFixer plugin = StandIn.Plugin("Battlefield 2142");
                Ui.Configure(plugin, form =>
                {
                    Ui.Choose(form, "comboBoxGameVersion", 1);
                    Ui.Check(form, "checkBoxAutoDetectAspectRatio", true);
                });
                // The combo box index is stored as the GameVersion setting.
                Assert.Equal(1, StandIn.Settings(plugin)["GameVersion"]);
                plugin.UpdateValues();
                Assert.Equal("0.95", plugin.Values[0]);

                plugin.Enable();
                Assert.True(plugin.Enabled);
                // With auto-detection on, the target here is 16:9 and the stock ratio is written
                // as 1.333333333.
                Assert.Equal(MathFunctions.CalculateFOVRadians(1.333333333f, 16f / 9, 0.95f), game.Float(0x25000C4));
                Assert.Equal(0f, game.Float(0x25000C8));

                plugin.Disable();
                // Disable writes 1 here, not the stock 0.95.
                Assert.Equal(1f, game.Float(0x25000C4));
                // Puts GameVersion back to the index 0 that the other tests choose.
                StandIn.Settings(plugin)["GameVersion"] = 0;
            }
        }

        [Fact]
        public void HaloNopsOnceAndWritesTheWidenedFieldOfView()
        {
            using (StandIn game = new StandIn("halo", "+0x48EA7 bytes 89 93 AC 00 00 00", "+0x2AC728 float 1.2217305"))
            {
                IFixer plugin = StandIn.Plugin("Halo");
                ChooseRatio(plugin, 11);
                plugin.UpdateValues();
                // The stock 1.2217305 is shown rounded to six significant digits.
                Assert.Equal("1.22173", plugin.Values[0]);

                plugin.Enable();
                // Enable overwrites all six bytes at the site with 0x90.
                Assert.Equal("90 90 90 90 90 90", game.Hex(StandIn.Base + 0x48EA7, 6));
                // The widened value goes 0x20 below the address the stock value was read from.
                Assert.Equal(MathFunctions.CalculateFOVRadians(4f / 3, 32f / 9, 1.2217305f), game.Float(StandIn.Base + 0x2AC708));

                // Later ticks write the field of view but do not patch again.
                game.Write(StandIn.Base + 0x48EA7, new byte[] { 0x89, 0x93 });
                // Only the two restored bytes come back unpatched, which shows a second Enable
                // writes no patch.
                plugin.Enable();
                Assert.Equal("89 93 90 90 90 90", game.Hex(StandIn.Base + 0x48EA7, 6));

                plugin.Disable();
                // Disable restores all six original bytes.
                Assert.Equal("89 93 AC 00 00 00", game.Hex(StandIn.Base + 0x48EA7, 6));
            }
        }

        [Fact]
        public void UnrealTournament3WidensOnlyStockFieldsOfView()
        {
            // Three hops: base+0x19FC7F4 to 0x2400000, 0x240030C to 0x2500000, and 0x2500000 to
            // 0x2600000, where the two 90-degree values sit.
            string[] image = { "+0x19FC7F4 int 0x2400000", "0x240030C int 0x2500000", "0x2500000 int 0x2600000", "0x2600304 float 90", "0x2600308 float 90" };
            using (StandIn game = new StandIn("UT3", image))
            {
                IFixer plugin = StandIn.Plugin("Unreal Tournament 3");
                Ui.Configure(plugin, form =>
                {
                    Ui.Choose(form, "comboBoxGameVersion", 0);
                    Ui.Check(form, "checkBoxAutoDetectAspectRatio", false);
                    Ui.Field<TextBox>(form, "numericTextBoxAspectRatioX").Text = "21";
                    Ui.Field<TextBox>(form, "numericTextBoxAspectRatioY").Text = "9";
                });
                plugin.UpdateValues();
                // Both stock fields of view, then a third value shown as a hex address.
                Assert.Equal(new[] { "90", "90", "0x400000" }, plugin.Values);

                plugin.Enable();
                // Degrees here, from 4:3 to the 21:9 typed into the form.
                float widened = MathFunctions.CalculateFOVDegrees(4f / 3, 21f / 9, 90);
                Assert.Equal(widened, game.Float(0x2600304));
                Assert.Equal(widened, game.Float(0x2600308));
                plugin.Enable();
                // A second Enable leaves an already widened value as it is instead of widening it
                // again.
                Assert.Equal(widened, game.Float(0x2600308));

                plugin.Disable();
                Assert.Equal(90f, game.Float(0x2600304));
                // Disable puts both stock 90s back.
                Assert.Equal(90f, game.Float(0x2600308));
            }
        }
    }
}
