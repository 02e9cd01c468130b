using System.Windows.Controls;
using BRINOFEN.Common;

namespace BRINOFEN.UI
{
    /// <summary>The output area: it has the build-type states and, as yet, no settings to show.</summary>
    public partial class OuputPanel : UserControl
    {
        public OuputPanel()
        {
            InitializeComponent();
        }

        public void ProcessRequest(string name, JsonObject json)
        {
            SceneManager.DebugOut("name: " + name);
        }

        public void ProcessResponse(string name, JsonObject json)
        {
            SceneManager.DebugOut("name: " + name);
        }

        public void EmptyUI()
        {
            // Nothing is shown that could be emptied.
        }
    }
}
