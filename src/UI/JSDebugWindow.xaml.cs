namespace BRINOFEN.UI
{
    /// <summary>Lists the messages that pass between the page and this UI while it is open.</summary>
    public partial class JSDebugWindow : FloatingWindow
    {
        public JSDebugWindow()
        {
            InitializeComponent();
        }

        public void AddEntry(string name, string text)
        {
            lbEntries.Items.Add(name + " " + text);
        }
    }
}
