/*
 * Runs four field-of-view plugins against StandIn game images, setting options directly or through
 * the configuration dialog, then checking the floats that Enable writes and Disable restores.
 * BioShock and Ghost Recon follow pointer chains to their floats, while Darkest of Days writes at
 * a fixed offset from StandIn.Base. Ghost Recon and Sonic Generations also hook code through caves
 * whose layout the tests inspect.
 */
using System;
using System.Windows.Forms;
using Library.Math;
using Library.Plugin.Interfaces;
using Xunit;

namespace Fixer.Tests
{
    /// <summary>
    /// BioShock, Darkest of Days, Ghost Recon and Sonic Generations.
    /// </summary>
    public class FieldOfViewTests
    {
        private const int Heap = 0x2400000;

        [Fact]
        public void BioShockShowsWritesAndRestoresTheFieldOfView()
        {
            // The chain for version 0: base+0x85B068 holds 0x2400000, 0x2401C60 holds 0x2500000,
            // and the two floats sit at 0x25000AC and 0x25000B0.
            using (StandIn game = new StandIn("BioShock", "+0x85B068 int 0x2400000", "0x2401C60 int 0x2500000", "0x25000AC float 1.0", "0x25000B0 float 1.0"))
            {
                IFixer plugin = StandIn.Plugin("BioShock");
                var settings = StandIn.Settings(plugin);
                settings["GameVersion"] = 0;
                settings["ManualFieldOfView"] = CheckState.Unchecked;
                settings["AutoDetection"] = CheckState.Checked;
                plugin.UpdateValues();
                // The first value is the 1.0 read through the chain, and the third is empty.
                Assert.Equal(new[] { "1", "0x400000", string.Empty }, plugin.Values);

                // Automatic: the screen's 16:9 against 4:3.
                plugin.Enable();
                Assert.True(plugin.Enabled);
                // 16/9 divided by 4/3 is 4/3, written to both floats.
                Assert.Equal(4f / 3, game.Float(0x25000AC), 5);
                Assert.Equal(4f / 3, game.Float(0x25000B0), 5);

                // Chosen: 3 x 16:9 against 4:3.
                settings["AutoDetection"] = CheckState.Unchecked;
                settings["AspectRatio"] = 17;
                // Enable runs again while the plugin is already enabled, and it picks up the
                // changed settings: 48/9 divided by 4/3 is 4.
                plugin.Enable();
                Assert.Equal(4f, game.Float(0x25000AC), 5);

                // Manual field of view, from the dialog.
                Ui.Configure(plugin, form =>
                {
                    Ui.Check(form, "checkBoxManualFieldOfView", true);
                    Ui.Field<TrackBar>(form, "trackBarFieldOfView").Value = 1500;
                });
                plugin.Enable();
                // The manual track bar is divided by 1000, so 1500 becomes 1.5 in the second
                // float.
                Assert.Equal(1.5f, game.Float(0x25000B0));

                plugin.Disable();
                // Both floats return to their starting 1.0.
                Assert.Equal(1f, game.Float(0x25000AC));
                Assert.Equal(1f, game.Float(0x25000B0));
                Assert.False(plugin.Enabled);
            }
        }

        [Fact]
        public void BioShockDirectX9FollowsItsOwnChain()
        {
            // Version 1 uses its own chain: base+0x8339BC, then 0x24021D0, then the float at
            // 0x25000AC.
            using (StandIn game = new StandIn("BioShock", "+0x8339BC int 0x2400000", "0x24021D0 int 0x2500000", "0x25000AC float 1.0"))
            {
                IFixer plugin = StandIn.Plugin("BioShock");
                StandIn.Settings(plugin)["GameVersion"] = 1;
                StandIn.Settings(plugin)["ManualFieldOfView"] = CheckState.Checked;
                StandIn.Settings(plugin)["TrackBarValue"] = 1250;
                plugin.Enable();
                // 1250 divided by 1000 is 1.25.
                Assert.Equal(1.25f, game.Float(0x25000AC));
                // Returns GameVersion to 0 after the version 1 run, so the setting does not stay
                // at 1 for whatever reads it next.
                StandIn.Settings(plugin)["GameVersion"] = 0;
            }
        }

        [Fact]
        public void DarkestOfDaysWritesTheSliderAndRestores45()
        {
            // The float sits directly at base+0x3DF1E8, with no pointer chain.
            using (StandIn game = new StandIn("darkestofdays", "+0x3DF1E8 float 45"))
            {
                IFixer plugin = StandIn.Plugin("Darkest of Days");
                plugin.UpdateValues();
                Assert.Equal("45", plugin.Values[0]);

                // Here the track bar is divided by 10, so 900 gives 90.
                Ui.Configure(plugin, form => Ui.Field<TrackBar>(form, "trackBarFieldOfView").Value = 900);
                plugin.Enable();
                Assert.Equal(90f, game.Float(StandIn.Base + 0x3DF1E8));

                plugin.Disable();
                // Disable writes back 45, the value UpdateValues read.
                Assert.Equal(45f, game.Float(StandIn.Base + 0x3DF1E8));
            }
        }

        [Fact]
        public void GhostReconHooksOnceThenOnlyRewritesZoomSpeedAndFieldOfView()
        {
            // Two chains: base+0x4D20FC leads to the float at 0x24000E8, and absolute 0x4DDE34
            // starts a four-step chain that ends at 0x2800000; the two byte strings are the hook
            // sites.
            string[] image =
            {
                "+0x4D20FC int 0x2400000", "0x24000E8 float 1.5707964",
                "0x4DDE34 int 0x2500000", "0x25004B4 int 0x2600000", "0x2600004 int 0x2700000", "0x2700358 int 0x2800000",
                "+0x41E937 bytes DE E1 D8 54 24 0C", "+0x41E951 bytes DE C1 D8 54 24 0C"
            };
            using (StandIn game = new StandIn("GhostRecon", image))
            {
                IFixer plugin = StandIn.Plugin("Ghost Recon");
                var settings = StandIn.Settings(plugin);
                plugin.UpdateValues();
                // Only the leading "90" is compared, because converting 1.5707964 radians to
                // degrees may carry trailing digits.
                Assert.Equal("90", plugin.Values[0].Substring(0, 2));

                Ui.Configure(plugin, form =>
                {
                    Ui.Check(form, "checkBoxAutoDetectAspectRatio", false);
                    Ui.Choose(form, "comboBoxAspectRatio", 5);
                    Ui.Field<RadioButton>(form, "radioButtonZoomSpeedNormal").Checked = true;
                });
                plugin.Enable();
                // The expected value widens 90 degrees from 4:3 to 16:9 (index 5) and converts it
                // to radians; it is written at both chain ends.
                float widened = MathFunctions.DegreesToRadians(MathFunctions.CalculateFOVDegrees(4f / 3, 16f / 9, 90));
                Assert.Equal(widened, game.Float(0x24000E8));
                Assert.Equal(widened, game.Float(0x2800000));
                int caveIn = game.Cave(StandIn.Base + 0x41E937);
                int caveOut = game.Cave(StandIn.Base + 0x41E951);
                // Each cave keeps its zoom-speed constant at cave+26, and normal speed stores
                // 0.05.
                Assert.Equal(0.05f, game.Float(caveIn + 26));
                Assert.Equal(0.05f, game.Float(caveOut + 26));
                Assert.Equal("D9 C9 DD D8 D9 05", game.Hex(caveIn, 6));

                settings["ZoomSpeed"] = 1;
                plugin.Enable();
                // A second Enable reuses the existing cave and only rewrites its constant:
                // ZoomSpeed 1 stores 5.
                Assert.Equal(caveIn, game.Cave(StandIn.Base + 0x41E937));
                Assert.Equal(5f, game.Float(caveIn + 26));

                plugin.Disable();
                // Disable restores both six-byte sites and writes DegreesToRadians(90) to both
                // field-of-view floats.
                Assert.Equal("DE E1 D8 54 24 0C", game.Hex(StandIn.Base + 0x41E937, 6));
                Assert.Equal("DE C1 D8 54 24 0C", game.Hex(StandIn.Base + 0x41E951, 6));
                Assert.Equal(MathFunctions.DegreesToRadians(90), game.Float(0x24000E8));
                Assert.Equal(MathFunctions.DegreesToRadians(90), game.Float(0x2800000));
            }
        }


        [Fact]
        public void SonicGenerationsHooksTheCaveAndScalesTheHudOnlyForSteam()
        {
            // Each version has its own seven-byte hook site. The chain base+0x1723208 to
            // 0x2400000, then 0x24000A0 to 0x2500000, then 0x2500000 to 0x2600000 leads to the HUD
            // floats.
            string[] image =
            {
                "+0x2F23C8 bytes D8 75 10 D9 5C 24 14", "+0x2F2358 bytes D8 75 10 D9 5C 24 14",
                "+0x1723208 int 0x2400000", "0x24000A0 int 0x2500000", "0x2500000 int 0x2600000"
            };
            using (StandIn game = new StandIn("SonicGenerations", image))
            {
                IFixer plugin = StandIn.Plugin("Sonic Generations");
                var settings = StandIn.Settings(plugin);
                settings["AutoDetection"] = CheckState.Unchecked;
                settings["AspectRatio"] = 17;
                plugin.UpdateValues();
                Assert.Equal("0x400000", plugin.Values[0]);

                // Fairlight: no HUD scaling, whatever ScaleHUD says.
                settings["GameVersion"] = 1;
                settings["ScaleHUD"] = CheckState.Checked;
                plugin.Enable();
                // Version 1 hooks at base+0x2F2358, and the ratio 48/9 (index 17) sits at cave+20,
                // the address stored at cave+2.
                int cave = game.Cave(StandIn.Base + 0x2F2358);
                Assert.Equal("90 90", game.Hex(StandIn.Base + 0x2F2358 + 5, 2));
                Assert.Equal(48f / 9, game.Float(cave + 20));
                Assert.Equal(cave + 20, game.Int(cave + 2));
                // The HUD float at 0x2600000+0x2F8 stays at its unset 0, because version 1 never
                // scales.
                Assert.Equal(0f, game.Float(0x26002F8));
                plugin.Disable();
                Assert.Equal("D8 75 10 D9 5C 24 14", game.Hex(StandIn.Base + 0x2F2358, 7));

                // Steam with Scale HUD chosen in the dialog.
                Ui.Configure(plugin, form =>
                {
                    Ui.Choose(form, "comboBoxGameVersion", 0);
                    Ui.Check(form, "checkBoxHUDScale", true);
                });
                plugin.Enable();
                // Version 0 hooks base+0x2F23C8 instead, and the returned cave is not needed.
                game.Cave(StandIn.Base + 0x2F23C8);
                // With HUD scaling on, the three floats at 0x2F8, 0x344 and 0x428 past 0x2600000
                // are set to 1.
                Assert.Equal(1f, game.Float(0x26002F8));
                Assert.Equal(1f, game.Float(0x2600344));
                Assert.Equal(1f, game.Float(0x2600428));
                plugin.Disable();
                Assert.Equal("D8 75 10 D9 5C 24 14", game.Hex(StandIn.Base + 0x2F23C8, 7));
                // Disable leaves 0x2600428 at 1.7777778 rather than the 1 that Enable wrote.
                Assert.Equal(1.7777778f, game.Float(0x2600428));
            }
        }
    }
}
