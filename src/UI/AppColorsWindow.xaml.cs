using System.Collections.Generic;
using System.Windows.Controls;
using BRINOFEN.ObjectModel.State;

namespace BRINOFEN.UI
{
    /// <summary>Lists the stored colour presets; choosing one applies it.</summary>
    public partial class AppColorsWindow : FloatingWindow
    {
        private List<Preset<AppColorState>> presets = Preset<AppColorState>.Presets;

        public AppColorsWindow()
        {
            InitializeComponent();

            foreach (Preset<AppColorState> preset in presets)
                lbPresets.Items.Add(preset.State.name);
        }

        private void lbPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lbPresets.SelectedIndex >= 0)
                presets[lbPresets.SelectedIndex].State.Apply();
        }
    }
}
