using System;
using System.Drawing;

namespace SkinPackage.Util
{
    /// <summary>
    /// Colour conversions of the skin.
    /// </summary>
    public static class ColorUtil
    {
        /// <summary>
        /// Builds a colour from hue in degrees and saturation and brightness in 0–255: the inverse
        /// of Color.GetHue, GetSaturation and GetBrightness, the last two scaled by 255.
        /// </summary>
        /// <param name="alpha">The alpha, 0–255.</param>
        /// <param name="hue">The hue in degrees.</param>
        /// <param name="saturation">The saturation, 0–255.</param>
        /// <param name="brightness">The brightness, 0–255.</param>
        /// <returns>The colour.</returns>
        public static Color HSBtoRGB(int alpha, int hue, int saturation, int brightness)
        {
            double h = (((hue % 360) + 360) % 360) / 360.0;
            double s = saturation / 255.0;
            double l = brightness / 255.0;
            double q = l < 0.5 ? l * (1.0 + s) : l + s - l * s;
            double p = 2.0 * l - q;
            return Color.FromArgb(alpha, ToByte(p, q, h + 1.0 / 3.0), ToByte(p, q, h), ToByte(p, q, h - 1.0 / 3.0));
        }

        private static int ToByte(double p, double q, double t)
        {
            t = t < 0.0 ? t + 1.0 : (t > 1.0 ? t - 1.0 : t);
            double value = t < 1.0 / 6.0 ? p + (q - p) * 6.0 * t
                : t < 0.5 ? q
                : t < 2.0 / 3.0 ? p + (q - p) * (2.0 / 3.0 - t) * 6.0
                : p;
            return (int)Math.Round(Math.Max(0.0, Math.Min(1.0, value)) * 255.0);
        }
    }
}
