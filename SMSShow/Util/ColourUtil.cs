/*
 * Converts colours between hex strings, HSL values and RGB. hexStringToColor reads eight hex
 * digits as alpha, red, green and blue. hslToRgb and rgbToHsl convert between 0–1 hue, saturation
 * and lightness and the byte channels of a Color.
 */
namespace SMSShow.Util
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    public class ColourUtil
    {
        public static System.Windows.Media.Color hexStringToColor(string str)
        {
            byte a = 0;
            byte r = 0;
            byte g = 0;
            byte b = 0;
            // A leading # is stripped by taking exactly the next eight characters, so the input
            // must be #AARRGGBB or AARRGGBB, and fewer characters make Substring throw. Example:
            // "#FF102030" gives a=255, r=16, g=32, b=48.
            if (str.StartsWith("#")) 
            {
                str = str.Substring(1, 8);
            }
            a = Convert.ToByte(Int32.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            r = Convert.ToByte(Int32.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            g = Convert.ToByte(Int32.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            b = Convert.ToByte(Int32.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.AllowHexSpecifier));

            return Color.FromArgb(a, r, g, b);
        }
        /// <summary>
        /// HSL to RGB
        /// </summary>
        /// <param name="h">0~1</param>
        /// <param name="sl">0~1</param>
        /// <param name="l">0~1</param>
        public static Color hslToRgb(double h, double sl, double l)
        {
            double r = l;
            double g = l;
            double b = l;
            // v becomes the largest channel and m below the smallest; for l = 0.5 and sl = 1 they
            // are 1 and 0.
            double v = (l <= .5) ? (l * (1 + sl)) : (l + sl - l * sl);
            double m, sv;
            int sextant;
            double fract, vsf, mid1, mid2;
            // With inputs in 0–1, v is 0 only when l is 0, and r, g and b then stay at 0.
            if (v > 0)
            {
                m = l + l - v;
                sv = (v - m) / v;
                // Scaling h to 0–6 makes its integer part pick one of six hue sectors and fract
                // the position inside it. Example: h = 0, sl = 1, l = 0.5 lands in sector 0 with
                // fract 0, giving r = 1, g = 0, b = 0. h = 1 lands in sector 6, the same hue as 0.
                h *= 6.0;
                sextant = (int)h;
                fract = h - sextant;
                vsf = v * sv * fract;
                mid1 = m + vsf;
                mid2 = v - vsf;
                switch (sextant)
                {
                    case 0:
                    case 6:
                        r = v; g = mid1; b = m;
                        break;
                    case 1:
                        r = mid2; g = v; b = m;
                        break;
                    case 2:
                        r = m; g = v; b = mid1;
                        break;
                    case 3:
                        r = m; g = mid2; b = v;
                        break;
                    case 4:
                        r = mid1; g = m; b = v;
                        break;
                    case 5:
                        r = v; g = m; b = mid2;
                        break;
                }
            }
            // Starting from Colors.Black leaves alpha fully opaque; each channel is scaled to
            // 0–255, capped at 255 and truncated by the byte cast.
            Color c = Colors.Black;
           
           c.R = (byte)Math.Min(r * 255.0, 255.0);
           c.G = (byte)Math.Min(g * 255.0, 255.0);
           c.B = (byte)Math.Min(b * 255.0, 255.0);
            
            return c;
        }

        /// <summary>
        /// RGB to HSL
        /// </summary>
        public static void rgbToHsl(Color rgb, out double h, out double s, out double l)
        {
            double r = (rgb.R / 255.0);
            double g = (rgb.G / 255.0);
            double b = (rgb.B / 255.0);
            h = 0;
            s = 0;
            l = 0;
            double v = Math.Max(Math.Max(r, g), b);
            double m = Math.Min(Math.Min(r, g), b);
            // Lightness is the midpoint of the largest and smallest channel; black returns with h,
            // s and l all 0, and a grey with equal channels returns with h and s at 0.
            l = (m + v) / 2.0f;
            if (l <= 0.0)
            {
                return;
            }
            double vm = v - m;
            s = vm;
            if (s <= 0.0)
            {
                return;
            }
            s /= (l <= 0.5f) ? (v + m) : (2.0f - v - m);
            double r2 = (v - r) / vm;
            double g2 = (v - g) / vm;
            double b2 = (v - b) / vm;
            // Hue comes from which channel is largest and where the others sit, then is divided by
            // 6 into 0–1. Example: pure green (0,255,0) gives 1 + r2 = 2, so h = 1/3.
            if (r == v)
            {
                h = (g == m ? 5.0f + b2 : 1.0f - g2);
            }
            else if (g == v)
            {
                h = (b == m ? 1.0f + r2 : 3.0f - b2);
            }
            else 
            {
                h = (r == m ? 3.0f + g2 : 5.0f - r2);
            }
            h /= 6.0f;
        }
    }
}
