using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BRINOFEN.UI.Controls
{
    /// <summary>A button that shows a picture through its ImageEffect brush.</summary>
    public class ImageEffectButton : Button
    {
        public ImageBrush ImageEffect { get; private set; }

        public ImageEffectButton()
        {
            ImageEffect = new ImageBrush { Stretch = Stretch.UniformToFill };
            Content = new Rectangle { Fill = ImageEffect, Width = 24, Height = 24 };
        }
    }
}
