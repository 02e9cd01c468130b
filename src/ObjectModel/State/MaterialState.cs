/*
 * Holds a material's settings as a tree of states: the material, its colour and bump textures, and
 * the files of its character, each reading and writing its own JSON object. Writing leaves out
 * each plain key that equals its default, and reading fills a missing key with that default, so
 * the written object carries only what differs from a new state. The nested states are always
 * written as objects, which may be empty.
 */
using System.Windows.Media;
using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;

namespace BRINOFEN.ObjectModel.State
{
    /// <summary>
    /// A material's settings as MaterialUI shows them. Each key is written only when it differs from
    /// its default, and a missing key reads back as that default.
    /// </summary>
    public class MaterialState : AbstractState
    {
        public string color_mode = "app";
        public Color color = Colors.White;
        public TextureState colorTexture = new TextureState();
        public TextureState bumpTexture = new TextureState();
        public CharacterState character = new CharacterState();

        public override bool IsValid
        {
            get { return true; }
        }

        protected override void OnWriteJsonObject(ref JsonObject json)
        {
            json.Set("name", name, !name.IsNullOrEmpty());
            json.Set("color_mode", color_mode, color_mode != "app");
            json.Set("color", color, color != Colors.White);
            // Set stores each nested state as its ToJsonObject result with no condition, so a
            // default material writes {"colorTexture":{},"bumpTexture":{},"character":{}}.
            json.Set("colorTexture", colorTexture);
            json.Set("bumpTexture", bumpTexture);
            json.Set("character", character);
        }

        /// <summary>
        /// Every field is overwritten, either from the object or with its default, so nothing read
        /// earlier into this state survives.
        /// </summary>
        protected override bool OnReadJsonObject(JsonObject json)
        {
            name = json.Get<string>("name", string.Empty);
            color_mode = json.Get<string>("color_mode", "app");
            color = json.Get<Color>("color", Colors.White);
            // A missing nested object is replaced by an empty one rather than null: ReadJsonObject
            // gives up on null and would keep the previous texture, while an empty object resets
            // each of its fields to its default.
            colorTexture.ReadJsonObject(json.Get<JsonObject>("colorTexture") ?? new JsonObject());
            bumpTexture.ReadJsonObject(json.Get<JsonObject>("bumpTexture") ?? new JsonObject());
            character.ReadJsonObject(json.Get<JsonObject>("character") ?? new JsonObject());
            return true;
        }
    }

    /// <summary>
    /// A texture: the material's own file, the host application's file (app), which of the two is
    /// used (source "specific" or "app"), whether the texture is enabled, and for a bump texture its
    /// strength and mode.
    /// </summary>
    public class TextureState : AbstractState
    {
        public FileName file = new FileName();
        public FileName app = new FileName();
        public string source = "app";
        public bool enabled = false;
        public double strength = 0.0;
        public string mode = "bump";

        public override bool IsValid
        {
            get { return true; }
        }

        protected override void OnWriteJsonObject(ref JsonObject json)
        {
            // A FileName is written through its own ToJsonObject, and only when its path is set.
            json.Set("file", file.ToJsonObject(), !file.Empty);
            json.Set("app", app.ToJsonObject(), !app.Empty);
            json.Set("source", source, source != "app");
            // enabled is written only as true; its absence reads back as false.
            json.Set("enabled", enabled, enabled);
            // The comparison is exact, so any strength other than 0.0, however small, is written.
            json.Set("strength", strength, strength != 0.0);
            json.Set("mode", mode, mode != "bump");
        }

        protected override bool OnReadJsonObject(JsonObject json)
        {
            // A missing "file" or "app" key hands null to FileName.ReadJsonObject, which leaves an
            // empty file name, so no fallback object is needed here.
            file.ReadJsonObject(json.Get<JsonObject>("file"));
            app.ReadJsonObject(json.Get<JsonObject>("app"));
            source = json.Get<string>("source", "app");
            enabled = json.Get<bool>("enabled", false);
            strength = json.Get<double>("strength", 0.0);
            mode = json.Get<string>("mode", "bump");
            return true;
        }
    }

    /// <summary>The files of a material's character: complex IOR, HDRI and IES.</summary>
    public class CharacterState : AbstractState
    {
        public FileName complexior = new FileName();
        public FileName hdri = new FileName();
        public FileName ies = new FileName();

        public override bool IsValid
        {
            get { return true; }
        }

        protected override void OnWriteJsonObject(ref JsonObject json)
        {
            json.Set("complexior", complexior.ToJsonObject(), !complexior.Empty);
            json.Set("hdri", hdri.ToJsonObject(), !hdri.Empty);
            json.Set("ies", ies.ToJsonObject(), !ies.Empty);
        }

        /// <summary>
        /// Each of the three files becomes empty when its key is missing, the same way as a
        /// texture's files.
        /// </summary>
        protected override bool OnReadJsonObject(JsonObject json)
        {
            complexior.ReadJsonObject(json.Get<JsonObject>("complexior"));
            hdri.ReadJsonObject(json.Get<JsonObject>("hdri"));
            ies.ReadJsonObject(json.Get<JsonObject>("ies"));
            return true;
        }
    }
}
