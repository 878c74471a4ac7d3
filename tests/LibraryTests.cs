/*
 * Checks the Library helpers without a game: the aspect-ratio list and its custom fallback, the
 * field-of-view and ratio formulas, display detection on the test machine's screen and
 * NumericTextBox's key filter.
 */
using System.Windows.Forms;
using Library.DetectDisplays;
using Library.Forms;
using Library.Math;
using Xunit;

namespace Fixer.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void GetAspectRatioCoversTheListCustomAndAnIndexOffIt()
        {
            // The 19 entries are six single-screen ratios, the same six doubled and then tripled,
            // and finally 2.39; index 19 is the first past the list.
            float[] expected =
            {
                5f / 4, 4f / 3, 16f / 10, 15f / 9, 17f / 10, 16f / 9,
                10f / 4, 8f / 3, 32f / 10, 30f / 9, 34f / 10, 32f / 9,
                15f / 4, 4f, 48f / 10, 45f / 9, 51f / 10, 48f / 9, 2.39f
            };
            for (int index = 0; index < expected.Length; index++)
            {
                Assert.Equal(expected[index], MathFunctions.GetAspectRatio(index, 7, 2), 5);
                System.Drawing.PointF points = MathFunctions.GetAspectRatioPoints(index, 7, 2);
                Assert.Equal(expected[index], points.X / points.Y, 5);
            }

            // Any index past the list, 19 or 42, falls back to the custom ratio given by the last
            // two arguments, 7/2.
            Assert.Equal(3.5f, MathFunctions.GetAspectRatio(19, 7, 2), 5);
            Assert.Equal(3.5f, MathFunctions.GetAspectRatio(42, 7, 2), 5);
            // The points keep the unreduced pair, 48 and 9 rather than 16 and 3.
            Assert.Equal(new System.Drawing.PointF(48, 9), MathFunctions.GetAspectRatioPoints(17, 7, 2));
            Assert.Equal(new System.Drawing.PointF(7, 2), MathFunctions.GetAspectRatioPoints(19, 7, 2));
        }

        [Fact]
        public void FieldOfViewAndRatioFormulas()
        {
            // 90 degrees at 4:3 widens to 2 * atan(4), about 151.93 degrees, at 3 x 16:9.
            Assert.Equal(151.9275f, MathFunctions.CalculateFOVDegrees(4f / 3, 48f / 9, 90), 3);
            // tan(45°) is 1 and (48/9) / (4/3) is 4, which gives 2 × atan(4); the radian form
            // agrees to four decimals.
            Assert.Equal(MathFunctions.DegreesToRadians(151.9275f), MathFunctions.CalculateFOVRadians(4f / 3, 48f / 9, MathFunctions.DegreesToRadians(90)), 4);
            Assert.Equal(1.5707964f, MathFunctions.DegreesToRadians(90), 6);
            Assert.Equal(180f, MathFunctions.RadiansToDegrees((float)System.Math.PI), 4);
            // The relation is a quotient: (16/3) / (4/3) = 4.
            Assert.Equal(4f, MathFunctions.CalculateAspectRatioInRelationTo(4f / 3, 16f / 3), 5);
            // 1920 and 1080 over 120 give 16:9, and 1680 and 1050 over 210 give 8:5.
            Assert.Equal(120, MathFunctions.GreatestCommonDivisor(1920, 1080));
            Assert.Equal(210, MathFunctions.GreatestCommonDivisor(1680, 1050));
        }

        [Fact]
        public void DetectDisplaysReadsTheVirtualScreen()
        {
            // This environment has one 1920 × 1080 display, so the HUD is the whole screen
            // starting at 0.
            DetectDisplays displays = new DetectDisplays();
            Assert.Equal(1920, displays.HorizontalResolution);
            Assert.Equal(1080, displays.VerticalResolution);
            Assert.Equal(1, displays.DisplayCount);
            Assert.Equal(1920, displays.HUDWidth);
            Assert.Equal(1080, displays.HUDHeight);
            Assert.Equal(0, displays.HUDLeft);
            Assert.Equal(16f / 9, displays.AspectRatio, 5);
        }

        /// <summary>
        /// Box exposes the protected OnKeyPress; Handled set to true means the key is refused.
        /// </summary>
        private class Box : NumericTextBox
        {
            public bool Refuses(char key)
            {
                KeyPressEventArgs press = new KeyPressEventArgs(key);
                OnKeyPress(press);
                return press.Handled;
            }
        }

        [Fact]
        public void NumericTextBoxTakesDigitsPointAndBackspaceOnly()
        {
            Box box = new Box();
            Assert.False(box.Refuses('7'));
            Assert.False(box.Refuses('.'));
            Assert.False(box.Refuses('\b'));
            Assert.True(box.Refuses('a'));
            // A second point is refused, so the text stays one number.
            box.Text = "1.5";
            // The caret sits at the end of "1.5", after the existing point.
            box.SelectionStart = 3;
            Assert.True(box.Refuses('.'));
            Assert.True(box.Refuses(' '));
            // Space is refused until AllowSpace is set.
            box.AllowSpace = true;
            Assert.False(box.Refuses(' '));
        }
    }
}
