using System.Globalization;
using System.Windows;
using BRINOFEN.ObjectModel.State;

namespace BRINOFEN.Common
{
    public static class ExtensionMethods
    {
        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }

        public static bool IsNull(this object obj)
        {
            return obj == null;
        }

        /// <summary>
        /// A stored value that already is a T is returned as it is; any other goes through
        /// JsonObject.Get's conversion. A null object or a missing key gives default(T).
        /// </summary>
        public static T Get<T>(this JsonObject json, string key)
        {
            return json.Get<T>(key, default(T));
        }

        public static T Get<T>(this JsonObject json, string key, T defaultValue)
        {
            T target;
            if (json != null && json[key] is T)
                return (T)json[key];

            JsonObject.Get<T>(json, key, out target, defaultValue);
            return target;
        }

        public static bool Has(this JsonObject json, string key)
        {
            return json != null && !string.IsNullOrEmpty(key) && json.ContainsKey(key);
        }

        public static bool IsEmpty(this JsonObject json)
        {
            return json == null || json.Count == 0;
        }

        /// <summary>A state is stored as its JSON object.</summary>
        public static void Set(this JsonObject json, string key, object value)
        {
            AbstractState state = value as AbstractState;
            json[key] = (state != null) ? state.ToJsonObject() : value;
        }

        public static void Set(this JsonObject json, string key, object value, bool onlyIf)
        {
            if (onlyIf)
                json.Set(key, value);
        }

        /// <summary>The point as "x,y" with four places, in the invariant culture.</summary>
        public static string ToJsonString(this Point point, bool quoted)
        {
            string text = point.X.ToString("F4", CultureInfo.InvariantCulture) + "," + point.Y.ToString("F4", CultureInfo.InvariantCulture);
            return quoted ? "\"" + text + "\"" : text;
        }

        public static bool ReadJsonString(string text, out Point point)
        {
            point = new Point();
            double x = 0, y = 0;
            string[] parts = (text ?? string.Empty).Split(',');

            if (parts.Length != 2 || !Xml.Parse(parts[0], ref x) || !Xml.Parse(parts[1], ref y))
                return false;

            point = new Point(x, y);
            return true;
        }
    }
}
