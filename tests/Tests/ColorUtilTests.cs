/*
 * Checks that ColorUtil.HSBtoRGB rebuilds a colour from the hue, saturation and brightness that
 * System.Drawing.Color reports, keeping alpha exact and each channel within three steps.
 */
using System.Drawing;
using SkinPackage.Util;
using Xunit;

namespace Tests
{
    public class ColorUtilTests
    {
        [Theory]
        [InlineData(255, 233, 195)]
        [InlineData(10, 200, 90)]
        [InlineData(128, 128, 128)]
        [InlineData(40, 20, 250)]
        public void ColourTakenApartAndRebuiltComesBack(int r, int g, int b)
        {
            var color = Color.FromArgb(200, r, g, b);

            // GetHue gives 0 to 360 degrees and saturation and brightness run 0 to 1, so the last
            // two are scaled to 0 to 255; every int cast truncates, which is why the channels are
            // held only to ±3.
            var rebuilt = ColorUtil.HSBtoRGB(color.A, (int)color.GetHue(), (int)(color.GetSaturation() * 255), (int)(color.GetBrightness() * 255));

            Assert.Equal(200, rebuilt.A);
            Assert.InRange(rebuilt.R - r, -3, 3);
            Assert.InRange(rebuilt.G - g, -3, 3);
            Assert.InRange(rebuilt.B - b, -3, 3);
        }
    }
}
