using BRINOFEN.Common;

namespace BRINOFEN.ObjectModel.Actions
{
    /// <summary>A file on the host's side: its path, and whether the host found it valid.</summary>
    public class FileName
    {
        public string file = string.Empty;
        public bool valid = false;

        public bool Empty
        {
            get { return file.IsNullOrEmpty(); }
        }

        /// <summary>Reads "file" and "valid"; a null or empty object gives an empty file name.</summary>
        public void ReadJsonObject(JsonObject json)
        {
            file = json.Get<string>("file", string.Empty);
            valid = json.Get<bool>("valid", false);
        }

        public JsonObject ToJsonObject()
        {
            JsonObject json = new JsonObject();
            json.Set("file", file);
            json.Set("valid", valid);
            return json;
        }

        public override bool Equals(object obj)
        {
            FileName other = obj as FileName;
            return other != null && other.file == file && other.valid == valid;
        }

        public override int GetHashCode()
        {
            return (file ?? string.Empty).GetHashCode() ^ valid.GetHashCode();
        }
    }
}
