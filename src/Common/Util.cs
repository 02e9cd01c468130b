using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace BRINOFEN.Common
{
    public static class Util
    {
        /// <summary>Returns the value clamped to min..max.</summary>
        public static double lim(double min, double max, double value)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>Clamps the value to min..max in place.</summary>
        public static void lim(double min, double max, ref double value)
        {
            value = lim(min, max, value);
        }

        public static double min(double a, double b, double c)
        {
            return Math.Min(a, Math.Min(b, c));
        }

        public static double max(double a, double b, double c)
        {
            return Math.Max(a, Math.Max(b, c));
        }

        public static T Get<T>(string text)
        {
            return Get<T>(text, default(T));
        }

        /// <summary>
        /// Converts text to T: numbers and bools in the invariant culture, a Color from "r,g,b" and a
        /// Point from "x,y". Text that can't be converted gives the default.
        /// </summary>
        public static T Get<T>(string text, T defaultValue)
        {
            try
            {
                if (typeof(T) == typeof(Color))
                {
                    string[] parts = text.Split(',');
                    if (parts.Length != 3)
                        return defaultValue;

                    return (T)(object)Color.FromRgb(byte.Parse(parts[0], CultureInfo.InvariantCulture),
                        byte.Parse(parts[1], CultureInfo.InvariantCulture), byte.Parse(parts[2], CultureInfo.InvariantCulture));
                }

                if (typeof(T) == typeof(Point))
                {
                    Point point;
                    return ExtensionMethods.ReadJsonString(text, out point) ? (T)(object)point : defaultValue;
                }

                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
