// Stand-ins for the Silverlight runtime: Deployment.Current.Dispatcher (the application's
// dispatcher), Application.Host.Settings (the plug-in's settings) and the SDK's XAML namespace,
// which maps onto WPF's own controls.
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls", AssemblyName = "PresentationFramework")]

namespace System.Windows
{
    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher
        {
            get { return Application.Current.Dispatcher; }
        }
    }

    public static class ApplicationHostExtensions
    {
        private static readonly SilverlightHost host = new SilverlightHost();

        extension(Application application)
        {
            public SilverlightHost Host
            {
                get { return host; }
            }
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public int MaxFrameRate { get; set; }
    }
}
