/*
 * Drives four aspect-ratio plugins against StandIn game images. Each test builds memory from spec
 * strings, sets the ratio through the configuration dialog or the settings, then checks what
 * UpdateValues reports, what Enable writes and what Disable puts back. A spec with a leading + is
 * read back at StandIn.Base plus that offset, and a spec without one at its absolute address.
 */
using System.Windows.Forms;
using Library.Plugin.Interfaces;
using Xunit;

namespace Fixer.Tests
{
    /// <summary>
    /// Rainbow Six Vegas 2, SEGA Rally Revo, SkyDrift and Wolfenstein.
    /// </summary>
    public class AspectRatioTests
    {
        /// <summary>
        /// Clears checkBoxAutoDetectAspectRatio before it sets comboBoxAspectRatio to index, so
        /// Enable writes the chosen ratio; the Rainbow Six, SEGA and Wolfenstein tests share it.
        /// </summary>
        private static void ChooseRatio(IFixer plugin, int index) => Ui.Configure(plugin, form =>
        {
            Ui.Check(form, "checkBoxAutoDetectAspectRatio", false);
            Ui.Choose(form, "comboBoxAspectRatio", index);
        });

        [Fact]
        public void RainbowSixVegas2HooksACaveHoldingTheRatio()
        {
            const int site = StandIn.Base + 0x20DB76;
            using (StandIn game = new StandIn("R6Vegas2_Game", "+0x20DB76 bytes D9 04 85 B8 2A 17 12"))
            {
                IFixer plugin = StandIn.Plugin("Rainbow Six: Vegas 2");
                // Index 14 yields 4.8, the float asserted inside the cave below.
                ChooseRatio(plugin, 14);
                plugin.UpdateValues();
                Assert.Equal("0x400000", plugin.Values[0]);

                plugin.Enable();
                Assert.True(plugin.Enabled);
                // cave is the address game.Cave returns for the hooked site; the checks below pin
                // down the cave's layout.
                int cave = game.Cave(site);
                // Bytes site+5 and site+6 are overwritten as well, so all seven original bytes are
                // replaced.
                Assert.Equal("90 90", game.Hex(site + 5, 2));
                Assert.Equal("D9 05", game.Hex(cave, 2));
                // The 4-byte address stored at cave+2 is cave+0x10, where the ratio float lives.
                Assert.Equal(cave + 0x10, game.Int(cave + 2));
                Assert.Equal(0xE9, game.Read(cave + 6, 1)[0]);
                // The 32-bit value at cave+7 counts from cave+11, the end of that field, and must
                // land on site+7, just past the seven replaced bytes.
                Assert.Equal(site + 7, cave + 11 + game.Int(cave + 7));
                Assert.Equal(4.8f, game.Float(cave + 0x10), 5);

                plugin.Disable();
                Assert.False(plugin.Enabled);
                // Disable puts all seven original bytes back at site.
                Assert.Equal("D9 04 85 B8 2A 17 12", game.Hex(site, 7));
            }
        }

        [Fact]
        public void SegaRallyRevoWritesTheRatioBehindItsPointer()
        {
            // The pointer at base+0x554088 leads to 0x2400000, and the ratio float sits at
            // 0x2400010, pointer plus 0x10.
            using (StandIn game = new StandIn("SEGA Rally", "+0x554088 int 0x2400000", "0x2400010 float 1.7777778"))
            {
                IFixer plugin = StandIn.Plugin("SEGA Rally Revo");
                // Index 2 gives 1.6, which replaces the 1.7777778 that the pointer target held.
                ChooseRatio(plugin, 2);
                plugin.UpdateValues();
                Assert.Equal("1.777778", plugin.Values[0]);
                plugin.Enable();
                Assert.Equal(1.6f, game.Float(0x2400010));
                plugin.Disable();
                Assert.Equal(1.7777778f, game.Float(0x2400010));
            }
        }

        [Fact]
        public void SkyDriftWritesTheRatioAndRestoresOne()
        {
            // Two-step chain: base+0x54547C holds 0x2400000, 0x2400040 holds 0x2500000, and the
            // ratio float is at 0x2500000+0xC8.
            using (StandIn game = new StandIn("SkyDrift", "+0x54547C int 0x2400000", "0x2400040 int 0x2500000", "0x25000C8 float 1"))
            {
                IFixer plugin = StandIn.Plugin("SkyDrift");
                Ui.Configure(plugin, form => Ui.Check(form, "checkBoxAutoDetectAspectRatio", true));
                Assert.Equal(CheckState.Checked, StandIn.Settings(plugin)["AutoDetection"]);
                plugin.UpdateValues();
                Assert.Equal("1", plugin.Values[0]);
                plugin.Enable();
                // With auto-detection the written ratio is 16/9, the same screen ratio the
                // BioShock test relies on.
                Assert.Equal(16f / 9, game.Float(0x25000C8));
                plugin.Disable();
                // Disable writes back 1, the value UpdateValues read before Enable.
                Assert.Equal(1f, game.Float(0x25000C8));
            }
        }

        [Fact]
        public void WolfensteinRedirectsBothPointersOnceUntilReset()
        {
            const int module = 0x20000000;
            // gamex86.dll is mapped at 0x20000000 with size 0x100000, and the pointers at
            // module+0x6E03C and module+0x6E044 start out at a 4 and a 3 float.
            string[] image =
            {
                "module gamex86.dll 0x20000000 0x100000", "0x2006E036 bytes 76 12",
                "0x2006E03C int 0x20080000", "0x2006E044 int 0x20080004", "0x20080000 float 4", "0x20080004 float 3"
            };
            using (StandIn game = new StandIn("Wolf2", image))
            {
                IFixer plugin = StandIn.Plugin("Wolfenstein");
                // Index 17 is written as the pair 48 and 9, not as one quotient.
                ChooseRatio(plugin, 17);
                plugin.UpdateValues();
                // The first value joins the two floats as 4/3, and the last is the module's base.
                Assert.Equal(new[] { "4/3", "0x400000", "0x20000000" }, plugin.Values);

                plugin.Enable();
                Assert.Equal("90 90", game.Hex(module + 0x6E036, 2));
                // Enable points the first pointer at a new block and the second at block+4, so
                // both floats come from that block.
                int block = game.Int(module + 0x6E03C);
                Assert.Equal(block + 4, game.Int(module + 0x6E044));
                Assert.Equal(48f, game.Float(block));
                Assert.Equal(9f, game.Float(block + 4));

                // A second Enable without Reset keeps the first block and the saved originals.
                plugin.Enable();
                Assert.Equal(block, game.Int(module + 0x6E03C));

                plugin.Disable();
                Assert.Equal("76 12", game.Hex(module + 0x6E036, 2));
                Assert.Equal(0x20080000, game.Int(module + 0x6E03C));
                Assert.Equal(0x20080004, game.Int(module + 0x6E044));
            }
        }
    }
}
