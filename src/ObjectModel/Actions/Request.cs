using BRINOFEN.Common;

namespace BRINOFEN.ObjectModel.Actions
{
    /// <summary>A message between this UI and the host: {"type": ..., "name": ..., "data": ...}.</summary>
    public abstract class Message
    {
        public string name;
        public object data;
        private string type;

        protected Message(string type, string name, object data)
        {
            this.type = type;
            this.name = name;
            this.data = data;
        }

        public bool IsValid()
        {
            return !name.IsNullOrEmpty();
        }

        /// <summary>The whole message, with its "data".</summary>
        public JsonObject ToJsonObject()
        {
            JsonObject json = new JsonObject();
            json.Set("type", type);
            json.Set("name", name);
            json.Set("data", data);
            return json;
        }

        public string ToJsonString()
        {
            return JSON.JsonEncode(ToJsonObject());
        }
    }

    public class Request : Message
    {
        public Request(string name, object data) : base("request", name, data) { }
    }

    public class Response : Message
    {
        public Response(string name, object data) : base("response", name, data) { }
    }
}
