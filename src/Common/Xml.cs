using System.Globalization;

namespace BRINOFEN.Common
{
    public static class Xml
    {
        /// <summary>True, with the value set, only when the whole text parses in the invariant culture.</summary>
        public static bool Parse(string text, ref double value)
        {
            double parsed;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                value = parsed;
                return true;
            }
            return false;
        }

        public static bool Parse(string text, ref int value)
        {
            int parsed;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                value = parsed;
                return true;
            }
            return false;
        }
    }
}
