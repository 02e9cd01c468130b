/*
 * Keeps the application's colour scheme as a state whose Color fields are found by reflection, so
 * one field list drives applying, writing and reading. Apply turns each field into a brush in the
 * application's resources, and the JSON methods store each colour under its field name beside
 * "name". Preset reads stored states of a kind from a JSON array held in the settings.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using BRINOFEN.Common;

namespace BRINOFEN.ObjectModel.State
{
    /// <summary>
    /// The application's colours, one public Color field a resource; the defaults are the "Dark"
    /// colours. Apply puts each as a SolidColorBrush into the application's resources under its
    /// field name.
    /// </summary>
    public class AppColorState : AbstractState
    {
        public Color LabelText = Color.FromRgb(177, 177, 177);
        public Color ControlText = Color.FromRgb(211, 211, 211);
        public Color HeaderText = Color.FromRgb(188, 188, 188);
        public Color LabelBackground = Color.FromRgb(48, 48, 48);
        public Color ControlBackground = Color.FromRgb(66, 66, 66);
        public Color HeaderBackground = Color.FromRgb(55, 55, 55);
        public Color HeaderAccent = Color.FromRgb(61, 61, 61);
        public Color SliderValue = Color.FromRgb(67, 105, 130);
        public Color TabBackground = Color.FromRgb(89, 89, 89);
        public Color TabBorder = Color.FromRgb(55, 55, 55);
        public Color PanelBackground = Color.FromRgb(44, 44, 44);
        public Color DropDownBackground = Color.FromRgb(33, 33, 33);
        public Color WindowBackground = Color.FromRgb(33, 33, 33);

        public AppColorState()
        {
            name = "Dark";
        }

        /// <summary>
        /// Every public field of type Color, in the order reflection gives it; the string name
        /// field is left out. Adding a Color field therefore adds a resource and a JSON key with no
        /// other change.
        /// </summary>
        private IEnumerable<FieldInfo> ColorFields
        {
            get
            {
                foreach (FieldInfo info in typeof(AppColorState).GetFields())
                {
                    if (info.FieldType == typeof(Color))
                        yield return info;
                }
            }
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public void Apply()
        {
            // A new brush replaces any resource with the same key, so a later Apply overwrites the
            // brushes of an earlier one.
            foreach (FieldInfo field in ColorFields)
                Application.Current.Resources[field.Name] = new SolidColorBrush((Color)field.GetValue(this));
        }

        protected override void OnWriteJsonObject(ref JsonObject json)
        {
            json.Set("name", name);
            // The boxed Color itself goes into the object, not a string.
            foreach (FieldInfo field in ColorFields)
                json.Set(field.Name, field.GetValue(this));
        }

        /// <summary>A colour missing from the JSON keeps its current value.</summary>
        protected override bool OnReadJsonObject(JsonObject json)
        {
            name = json.Get<string>("name", name);
            // The field's current value is the default, so a partial object changes only the
            // colours it names: an object holding only "WindowBackground" leaves the other twelve
            // fields as they were.
            foreach (FieldInfo field in ColorFields)
                field.SetValue(this, json.Get<Color>(field.Name, (Color)field.GetValue(this)));
            return true;
        }
    }

    /// <summary>A stored state of the kind T, as the setting "AppColorPresets" lists them.</summary>
    public class Preset<T> where T : AbstractState, new()
    {
        public T State { get; private set; }

        /// <summary>The presets read from the setting, a JSON array of T's JSON objects.</summary>
        public static List<Preset<T>> Presets
        {
            get
            {
                List<Preset<T>> presets = new List<Preset<T>>();
                string data;

                // The key is "AppColorPresets" whatever T is; without the setting the list is
                // empty.
                if (Settings.Get<string>("AppColorPresets", out data))
                {
                    JsonArray array = JSON.JsonDecode(data) as JsonArray;
                    // Data that doesn't decode to an array gives no presets. An entry that isn't
                    // an object reaches ReadJsonObject as null and is skipped.
                    foreach (object entry in array ?? new JsonArray())
                    {
                        T state = new T();
                        if (state.ReadJsonObject(entry as JsonObject))
                            presets.Add(new Preset<T> { State = state });
                    }
                }

                return presets;
            }
        }
    }
}
