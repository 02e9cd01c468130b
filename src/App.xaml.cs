using System.Windows;
using BRINOFEN.UI;

namespace BRINOFEN
{
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            new Window { Content = new SceneManager() }.Show();
        }
    }
}
