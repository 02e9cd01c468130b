// Stand-in for Silverlight's IsolatedStorageSettings: the application's settings, kept as JSON in a
// file of the user's isolated storage so that they outlive a run.
using System.Collections.Generic;
using System.Text.Json;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "settings.json";
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ?? (applicationSettings = new IsolatedStorageSettings()); }
        }

        private IsolatedStorageSettings()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                if (store.FileExists(FileName))
                {
                    using (var stream = store.OpenFile(FileName, FileMode.Open, FileAccess.Read))
                    {
                        foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(stream))
                            values[entry.Key] = entry.Value;
                    }
                }
            }
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            if (values.TryGetValue(key, out object stored))
            {
                if (stored is JsonElement element)
                {
                    // A value read back from the file takes the type it is first asked for.
                    stored = element.Deserialize<T>();
                    values[key] = stored;
                }

                if (stored is T typed)
                {
                    value = typed;
                    return true;
                }
            }

            value = default(T);
            return false;
        }

        public object this[string key]
        {
            set
            {
                // Each set writes all values to the file at once in this stub, while Silverlight
                // keeps changes in memory until Save is called or the application exits.
                values[key] = value;

                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
                using (var stream = store.OpenFile(FileName, FileMode.Create, FileAccess.Write))
                {
                    JsonSerializer.Serialize(stream, values);
                }
            }
        }
    }
}
