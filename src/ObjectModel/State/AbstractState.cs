using BRINOFEN.Common;

namespace BRINOFEN.ObjectModel.State
{
    /// <summary>A part of the scene's settings that reads and writes itself as JSON.</summary>
    public abstract class AbstractState
    {
        public string name = string.Empty;

        public abstract bool IsValid { get; }

        protected abstract void OnWriteJsonObject(ref JsonObject json);

        protected abstract bool OnReadJsonObject(JsonObject json);

        protected virtual int GetHashCodeInternal()
        {
            return base.GetHashCode();
        }

        public override int GetHashCode()
        {
            return GetHashCodeInternal();
        }

        /// <summary>A null object changes nothing and gives false.</summary>
        public bool ReadJsonObject(JsonObject json)
        {
            return json != null && OnReadJsonObject(json);
        }

        public JsonObject ToJsonObject()
        {
            JsonObject json = new JsonObject();
            OnWriteJsonObject(ref json);
            return json;
        }
    }
}
