using System;
using System.Windows.Controls;
using System.Windows.Media;
using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;
using BRINOFEN.ObjectModel.State;
using BRINOFEN.UI;
using BRINOFEN.UI.Controls;

namespace BRINOFEN
{
    /// <summary>
    /// A material's character: a metal preset, which hands its colour on, and the complex IOR, HDRI
    /// and IES files, whose path boxes act under ActionPath + ".complexior", ".hdri" and ".ies".
    /// </summary>
    public partial class CharacterUI : UserControl, IActionSource
    {
        private string actionPath;
        private string actionDescription;

        public CharacterUI()
        {
            InitializeComponent();
        }

        public event EventHandler<ColorChangedEventArgs> MetalPresetSelected;

        public string ActionPath
        {
            get { return actionPath; }
            set
            {
                actionPath = value;
                tbComplexIor.ActionPath = value + ".complexior";
                tbHdri.ActionPath = value + ".hdri";
                tbIes.ActionPath = value + ".ies";
            }
        }

        public string ActionDescription
        {
            get { return actionDescription; }
            set
            {
                actionDescription = value;
                tbComplexIor.ActionDescription = value + " Complex IOR";
                tbHdri.ActionDescription = value + " HDRI";
                tbIes.ActionDescription = value + " IES";
            }
        }

        public bool DirectActionsEnabled
        {
            get { return tbComplexIor.IsActiveActionSource; }
            set
            {
                tbComplexIor.IsActiveActionSource = value;
                tbHdri.IsActiveActionSource = value;
                tbIes.IsActiveActionSource = value;
            }
        }

        public void ReadState(CharacterState state)
        {
            tbComplexIor.FileName = state.complexior;
            tbHdri.FileName = state.hdri;
            tbIes.FileName = state.ies;
        }

        public void WriteState(CharacterState state)
        {
            state.complexior = tbComplexIor.FileName;
            state.hdri = tbHdri.FileName;
            state.ies = tbIes.FileName;
        }

        /// <summary>The host's answer to browsing sets the file of the path box of that name.</summary>
        public void ProcessResponse(string name, JsonObject json)
        {
            FileName file = new FileName();
            file.ReadJsonObject(json.Get<JsonObject>("data"));

            foreach (CustomTextBox box in new[] { tbComplexIor, tbHdri, tbIes })
            {
                if (box.ActionPath == name)
                    box.FileName = file;
            }
        }

        private void cbMetal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = cbMetal.SelectedItem as ComboBoxItem;

            if (DirectActionsEnabled && item != null && MetalPresetSelected != null)
                MetalPresetSelected(this, new ColorChangedEventArgs(Util.Get<Color>((string)item.Tag)));
        }
    }
}
