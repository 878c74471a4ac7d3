/*
 * Exercises the Call of Duty 2 plugin through its titles, its configuration dialog and the main
 * window. In the window test, the plugin is selected, its values are refreshed, and two clicks on
 * the enable button write and then replace the ratio float at the multiplayer offset. A last test
 * checks that the single-player executable uses its own offset.
 */
using System.Linq;
using System.Windows.Forms;
using Library.Plugin.Interfaces;
using Xunit;

namespace Fixer.Tests
{
    public class CallOfDuty2Tests
    {
        [Fact]
        public void MainWindowLoadsCallOfDuty2WithItsIcon()
        {
            IFixer plugin = StandIn.Plugin("Call of Duty 2");
            Assert.NotNull(plugin.Icon);
            Assert.Equal(new[] { "Aspect-Ratio", "Base Address", string.Empty }, plugin.ValuesTitles);
        }

        [Fact]
        public void ConfigurationSavesVersionAndAspectRatio()
        {
            IFixer plugin = StandIn.Plugin("Call of Duty 2");
            Ui.Configure(plugin, form =>
            {
                Ui.Choose(form, "comboBoxGameVersion", 1);
                Ui.Choose(form, "comboBoxAspectRatio", 13);
            });
            // The settings keep the raw combo indices: version 1 and ratio 13.
            Assert.Equal(1, StandIn.Settings(plugin)["GameVersion"]);
            Assert.Equal(13, StandIn.Settings(plugin)["AspectRatio"]);
        }

        [Fact]
        public void MainWindowShowsValuesThenEnableAndDisableWriteTheRatio()
        {
            // MainWindow is given the plugins that PluginLoader.Load returns for the test's base
            // directory, and it is disposed together with the game image.
            using (StandIn game = new StandIn("cod2mp_s", "+0x10E5714 float 1.3333334"))
            using (MainWindow window = new MainWindow(PluginLoader.Load(System.AppDomain.CurrentDomain.BaseDirectory)))
            {
                ListView plugins = Ui.Field<ListView>(window, "listViewPlugins");
                ListView values = Ui.Field<ListView>(window, "listViewValues");
                Button enable = Ui.Field<Button>(window, "buttonEnable");
                window.Show();
                // The Call of Duty 2 row is selected before SelectedPlugin is read, and the
                // settings below are written only after that.
                plugins.Items.Cast<ListViewItem>().Single(item => item.Text == "Call of Duty 2").Selected = true;
                IFixer plugin = window.SelectedPlugin;
                StandIn.Settings(plugin)["GameVersion"] = 0;
                StandIn.Settings(plugin)["AutoDetection"] = CheckState.Unchecked;
                StandIn.Settings(plugin)["AspectRatio"] = 17;

                // UpdatePlugins fills listViewValues: row 0 shows the ratio read from memory, and
                // row 1 shows the base address.
                window.UpdatePlugins();
                Assert.Equal("1.333333", values.Items[0].SubItems[1].Text);
                Assert.Equal("0x400000", values.Items[1].SubItems[1].Text);

                enable.PerformClick();
                // Ratio index 17 gives 48/9, about 5.333.
                Assert.Equal(48f / 9, game.Float(StandIn.Base + 0x10E5714));
                Assert.Equal("&Disable", enable.Text);

                enable.PerformClick();
                // The second click writes 1.7777778, not the 1.3333334 the image started with, and
                // the button label returns to &Enable.
                Assert.Equal(1.7777778f, game.Float(StandIn.Base + 0x10E5714));
                Assert.Equal("&Enable", enable.Text);
            }
        }

        [Fact]
        public void SinglePlayerVersionWritesItsOwnOffset()
        {
            using (StandIn game = new StandIn("cod2sp_s", "+0xB56A90 float 1.3333334"))
            {
                IFixer plugin = StandIn.Plugin("Call of Duty 2");
                // Version 1 selects the cod2sp_s offset 0xB56A90 instead of the multiplayer
                // 0x10E5714.
                StandIn.Settings(plugin)["GameVersion"] = 1;
                StandIn.Settings(plugin)["AutoDetection"] = CheckState.Checked;
                // Enable is called without UpdateValues first, and auto-detection gives 16/9.
                plugin.Enable();
                Assert.Equal(16f / 9, game.Float(StandIn.Base + 0xB56A90));
            }
        }
    }
}
