// Plain stand-in for the host 3D application behind the page's send function. It is not the host:
// it answers a "ui.load" request with the scene read from the JSON file that the SCENE_FILE
// environment variable names (by default sample-scene.json beside the program), always as a "demo"
// (unpaid) build, and writes every other message to the console.
using System.IO;
using System.Text.Json.Nodes;

namespace System.Windows.Browser
{
    internal class HostApplication
    {
        public void Receive(string json)
        {
            JsonObject message = JsonNode.Parse(json) as JsonObject;

            if ((string)message["type"] == "request" && (string)message["name"] == "ui.load")
            {
                string file = Environment.GetEnvironmentVariable("SCENE_FILE");
                if (string.IsNullOrEmpty(file))
                    file = Path.Combine(AppContext.BaseDirectory, "sample-scene.json");

                JsonObject scene = (JsonObject)JsonNode.Parse(File.ReadAllText(file));
                scene["build_type"] = "demo";

                var response = new JsonObject { ["type"] = "response", ["name"] = "ui.load", ["data"] = scene };

                // The page answers later, through the object the application registered as "MainUI".
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    HtmlPage.CallScriptableMember("MainUI", "OnMessageReceived", response.ToJsonString())));
            }
            else
            {
                Console.WriteLine("host: " + json);
            }
        }
    }
}
