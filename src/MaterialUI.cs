/*
 * Links a material's settings to this control in both directions: ReadState pushes a MaterialState
 * into the child controls, and WriteState and the State getter copy the values back out.
 * ProcessRequest and ProcessResponse apply named JSON messages. Three FileName fields hold the
 * color slot's own texture, the texture supplied by app messages and the bump slot's texture, and
 * UpdateTextureState picks which one each preview shows, based on the use-specific checkboxes.
 * While ReadState runs, inputLock makes the change handlers skip their refreshes, and ReadState
 * refreshes once at its end instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using BRINOFEN.ObjectModel.State;
using BRINOFEN.ObjectModel.Actions;
using BRINOFEN.Common;
using BRINOFEN.UI;

namespace BRINOFEN
{
    public partial class MaterialUI : UserControl
    {
        /// <summary>
        /// Held for the span of ReadState. Handlers test IsLocked to skip work while state is being
        /// applied, and a nested ReadState call returns without doing anything.
        /// </summary>
        private Locker.Lock inputLock = new Locker.Lock();
        private bool _directActionsEnabled;
        private bool loaded;
        /// <summary>
        /// colorFileName and bumpFileName follow the files chosen in the two texture controls.
        /// appFileName is the texture delivered by material.* requests, and it is shown when a slot
        /// does not use a specific texture.
        /// </summary>
        private FileName colorFileName;
        private FileName appFileName;
        private FileName bumpFileName;

        public void ReadState(MaterialState state)
        {
            if (inputLock.IsLocked)
                return;

            using (new Locker(inputLock))
            {
                if (state != null)
                {
                    // Action sources stay switched off while the values are copied in and are
                    // switched back on only at the end. A null state leaves them untouched.
                    this.DirectActionsEnabled = false;

                    this.colorTextureControl.ReadState(state.colorTexture);
                    this.bumpTextureControl.ReadState(state.bumpTexture);

                    // These fields are set after the child ReadState calls, so they replace
                    // anything the FileNameChanged handlers stored in the meantime. They are set
                    // before UpdateTextureState, which reads them.
                    this.colorFileName = state.colorTexture.file;
                    this.appFileName = state.colorTexture.app;
                    this.bumpFileName = state.bumpTexture.file;

                    // Only the exact string "specific" turns a checkbox on; any other value,
                    // including null, turns it off.
                    this.UseSpecificColor = state.color_mode == "specific";
                    this.UseSpecificColorTexture = state.colorTexture.source == "specific";
                    this.UseSpecificBumpTexture = state.bumpTexture.source == "specific";

                    this.colorPicker.Color = state.color;
                    this.nsBump.Value = state.bumpTexture.strength;
                    this.cbBumpType.SetSelectedItemByTag(state.bumpTexture.mode);

                    this.characterUI.ReadState(state.character);
                    // forceInvalidate is false here; only material.change_color passes true.
                    this.UpdateTextureState(false);

                    this.DirectActionsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Unlike ReadState, this neither checks inputLock nor turns off actions; a null state is
        /// ignored.
        /// </summary>
        public void WriteState(MaterialState state)
        {
            if (state != null)
            {
                this.colorTextureControl.WriteState(state.colorTexture);
                this.bumpTextureControl.WriteState(state.bumpTexture);

                state.color_mode = this.chbUseSpecificColor.ActionIsCheckedString;
                state.colorTexture.source = this.chbUseSpecificColorTexture.ActionIsCheckedString;
                state.bumpTexture.source = this.chbUseSpecificBumpTexture.ActionIsCheckedString;

                state.color = this.colorPicker.Color;
                state.bumpTexture.strength = this.nsBump.Value;
                
                this.cbBumpType.GetSelectedItemTag(ref state.bumpTexture.mode);
                this.characterUI.WriteState(state.character);
            }
        }

        /// <summary>
        /// Passes the flag on to every child that can emit actions: the character UI, the picker,
        /// the bump strength and type controls, the three checkboxes and both texture controls.
        /// </summary>
        public bool DirectActionsEnabled
        {
            get
            {
                return this._directActionsEnabled;
            }

            set
            {
                this._directActionsEnabled = value;

                this.characterUI.DirectActionsEnabled = value;

                this.colorPicker.IsActiveActionSource = value;
                this.nsBump.IsActiveActionSource = value;

                this.cbBumpType.IsActiveActionSource = value;

                this.chbUseSpecificColor.IsActiveActionSource = value;
                this.chbUseSpecificColorTexture.IsActiveActionSource = value;
                this.chbUseSpecificBumpTexture.IsActiveActionSource = value;

                this.colorTextureControl.DirectActionsEnabled = value;
                this.bumpTextureControl.DirectActionsEnabled = value;
            }
        }

        public MaterialState State
        {
            get
            {
                // Each read builds and fills a new MaterialState.
                MaterialState state = new MaterialState();
                this.WriteState(state);
                return state;
            }

            set
            {
                // Goes through ReadState, so a null value is ignored, and a set made while
                // inputLock is held is dropped.
                this.ReadState(value);
            }
        }

        public void ProcessRequest(string name, JsonObject json)
        {
            // Names that none of the branches below match are ignored.
            SceneManager.DebugOut("name: " + name);

            // The incoming color is applied only when the specific-color checkbox is off, but the
            // previews are refreshed with forced invalidation in either case.
            if (name == "material.change_color")
            {
                if (!this.UseSpecificColor)
                {
                    JsonObject data = json.Get<JsonObject>("data");

                    if (data.Has("color"))
                        this.colorPicker.Color = data.Get<Color>("color");
                }

                this.UpdateTextureState(true);
            }
            else if (name == "material.assign_texture")
            {
                // assign_texture and change_texture are handled the same way: the file object
                // under data is read into appFileName, and then the previews are refreshed.
                JsonObject data = json.Get<JsonObject>("data");
                this.appFileName.ReadJsonObject(data.Get<JsonObject>("file"));
                this.UpdateTextureState(false);
            }
            else if (name == "material.clear_texture")
            {
                // Clearing puts in a new, empty FileName instead of editing the old one.
                this.appFileName = new FileName();
                this.UpdateTextureState(false);
            }
            else if (name == "material.change_texture")
            {
                JsonObject data = json.Get<JsonObject>("data");
                this.appFileName.ReadJsonObject(data.Get<JsonObject>("file"));
                this.UpdateTextureState(false);
            }
        }

        public void ProcessResponse(string name, JsonObject json)
        {
            SceneManager.DebugOut("name: " + name);

            if (name == "material.character.complexior")
            {
                this.characterUI.ProcessResponse(name, json);
            }
            else if (name == "material.character.hdri")
            {
                this.characterUI.ProcessResponse(name, json);
            }
            else if (name == "material.character.ies")
            {
                this.characterUI.ProcessResponse(name, json);
            }
            else if (name == "material.textures.color.file")
            {
                this.colorTextureControl.ProcessResponse(name, json);
            }
            else if (name == "material.textures.bump.file")
            {
                this.bumpTextureControl.ProcessResponse(name, json);
            }
            else if (name == "material.get_texture")
            {
                // Empty data is ignored. Otherwise the path field, which defaults to an empty
                // string, is matched against each texture control's ActionPath to choose which
                // control gets the file; a path that matches neither is dropped.
                JsonObject data = json.Get<JsonObject>("data");

                if (!data.IsEmpty())
                {
                    FileName file = new FileName();
                    file.ReadJsonObject(data);
                    string path = data.Get<string>("path", string.Empty);

                    if (path == this.colorTextureControl.ActionPath)
                    {
                        this.colorTextureControl.FileName = file;
                    }
                    else if (path == this.bumpTextureControl.ActionPath)
                    {
                        this.bumpTextureControl.FileName = file;
                    }
                }
            }
            else if (name == "material.get_color")
            {
                // Answers the material.get_color request sent when the specific-color checkbox
                // changes, and is applied whatever that checkbox's state.
                JsonObject data = json.Get<JsonObject>("data");
                if (data.Has("color"))
                    this.colorPicker.Color = data.Get<Color>("color");
            }
        }

        public MaterialUI()
        {
            this.InitializeComponent();
            // Starts in the Hidden visual state; MaterialUI_Loaded later switches to the saved
            // section.
            VisualStateManager.GoToState(this, this.Hidden.Name, false);

            this.AddInputHandlers();
        }

        #region Event handler methods

        private void AddInputHandlers()
        {
            this.ExpandedStateGroup.CurrentStateChanged += this.ExpandedStateGroup_CurrentStateChanged;

            this.colorTextureControl.FileNameChanged += this.colorTextureControl_FileNameChanged;
            this.colorTextureControl.tbPath.IsCheckBoxCheckedChanged += this.tbPath_IsCheckBoxCheckedChanged;

            this.bumpTextureControl.FileNameChanged += this.bumpTextureControl_FileNameChanged;

            this.chbUseSpecificColor.IsCheckedChanged += this.chbUseSpecificColor_IsCheckedChanged;
            this.chbUseSpecificColorTexture.IsCheckedChanged += this.chbUseSpecificColorTexture_IsCheckedChanged;
            this.chbUseSpecificBumpTexture.IsCheckedChanged += this.chbUseSpecificBumpTexture_IsCheckedChanged;

            this.characterUI.MetalPresetSelected += this.characterUI_MetalPresetSelected;
            this.cbBumpType.SelectionChanged += this.cbBumpType_SelectionChanged;

            this.Loaded += this.MaterialUI_Loaded;
        }

        private void MaterialUI_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF raises Loaded each time the control enters a visual tree, so this setup runs
            // only on the first one. The section state comes from the MaterialUIState setting and
            // falls back to CharacterActive when none is stored.
            if (!this.loaded)
            {
                this.UpdateTextureState(false);

                this.colorTextureControl.SetButtonEffect(this.btnTexture.ImageEffect);
                this.bumpTextureControl.SetButtonEffect(this.btnBump.ImageEffect);

                VisualStateManager.GoToState(this, Settings.Get<string>("MaterialUIState", this.CharacterActive.Name), false);
            }

            this.loaded = true;
        }

        private void cbBumpType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // mode starts as "bump" before the selected tag is read. A tag beginning with
            // "displacement" switches the strength to millimetres with a range of -10000 to 10000;
            // any other mode uses percent with a range of -100 to 100.
            string mode = "bump";
            this.cbBumpType.GetSelectedItemTag(ref mode);
            bool displacementIsSelected = !string.IsNullOrEmpty(mode) && mode.StartsWith("displacement");
            this.nsBump.Units = displacementIsSelected ? "mm" : "%";
            this.nsBump.Maximum = displacementIsSelected ? 10000.0 : 100.0;
            this.nsBump.Minimum = displacementIsSelected ? -10000.0 : -100.0;
        }

        private void sectionButton_Click(object sender, RoutedEventArgs e)
        {
            // Each header button's Tag names the section state that it shows.
            VisualStateManager.GoToState(this, (string)((FrameworkElement)sender).Tag, true);
        }

        private void characterUI_MetalPresetSelected(object sender, ColorChangedEventArgs e)
        {
            // A metal preset is applied by setting the picker's color.
            this.colorPicker.Color = e.SelectedColor;
        }

        #endregion

        #region properties and methods for internal use only

        /// <summary>
        /// These three flags have no field of their own and read and write the checkboxes directly,
        /// so each checkbox is the only record of its choice.
        /// </summary>
        public bool UseSpecificColor
        {
            get
            {
                return this.chbUseSpecificColor.IsChecked;
            }

            set
            {
                this.chbUseSpecificColor.IsChecked = value;
            }
        }

        public bool UseSpecificColorTexture
        {
            get
            {
                return this.chbUseSpecificColorTexture.IsChecked;
            }

            set
            {
                this.chbUseSpecificColorTexture.IsChecked = value;
            }
        }

        public bool UseSpecificBumpTexture
        {
            get
            {
                return this.chbUseSpecificBumpTexture.IsChecked;
            }

            set
            {
                this.chbUseSpecificBumpTexture.IsChecked = value;
            }
        }

        /// <summary>
        /// The color slot shows colorFileName when its checkbox is on; otherwise it shows
        /// appFileName with its path checkbox forced on. The bump slot shows bumpFileName when its
        /// own checkbox is on; otherwise it shows the same file as the color slot and copies the
        /// color path checkbox. Browsing and push/pull are enabled only for a slot that uses its
        /// own texture. Example: with both checkboxes off, both previews show appFileName and both
        /// path checkboxes end up checked.
        /// </summary>
        public void UpdateTextureState(bool forceInvalidate)
        {
            this.colorTextureControl.AllowBrowsing = this.UseSpecificColorTexture;

            if (this.UseSpecificColorTexture)
            {
                this.colorTextureControl.SetImage(this.colorFileName, forceInvalidate);
                this.colorTextureControl.PushPullTextureEnabled(true);
            }
            else
            {
                this.colorTextureControl.SetImage(this.appFileName, forceInvalidate);
                this.colorTextureControl.PushPullTextureEnabled(false);
                this.colorTextureControl.tbPath.IsCheckBoxChecked = true;
            }

            this.bumpTextureControl.AllowBrowsing = this.UseSpecificBumpTexture;

            if (this.UseSpecificBumpTexture)
            {
                this.bumpTextureControl.SetImage(this.bumpFileName, forceInvalidate);
                this.bumpTextureControl.PushPullTextureEnabled(true);
            }
            else
            {
                if (this.UseSpecificColorTexture)
                {
                    this.bumpTextureControl.SetImage(this.colorFileName, forceInvalidate);
                }
                else
                {
                    this.bumpTextureControl.SetImage(this.appFileName, forceInvalidate);
                }

                this.bumpTextureControl.PushPullTextureEnabled(false);
                this.bumpTextureControl.tbPath.IsCheckBoxChecked = this.colorTextureControl.tbPath.IsCheckBoxChecked;
            }
        }

        private void tbPath_IsCheckBoxCheckedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.inputLock.IsLocked)
                return;
            
            // While the bump slot follows the color source, its path checkbox mirrors the color
            // one. The bump control's direct actions are turned off for the copy and then restored
            // to their earlier setting.
            if (!this.chbUseSpecificBumpTexture.IsChecked)
            {
                bool directActionsEnabled = this.bumpTextureControl.DirectActionsEnabled;
                this.bumpTextureControl.DirectActionsEnabled = false;
                this.bumpTextureControl.tbPath.IsCheckBoxChecked = this.colorTextureControl.tbPath.IsCheckBoxChecked;
                this.bumpTextureControl.DirectActionsEnabled = directActionsEnabled;
            }
        }

        private void bumpTextureControl_FileNameChanged(object sender, FileNameChangedEventArgs e)
        {
            // The field is updated even while inputLock is held; only the refresh is skipped,
            // because ReadState refreshes once at its end.
            this.bumpFileName = e.NewFileName;

            if (!this.inputLock.IsLocked)
                this.UpdateTextureState(false);
        }

        private void colorTextureControl_FileNameChanged(object sender, FileNameChangedEventArgs e)
        {
            this.colorFileName = e.NewFileName;

            if (!this.inputLock.IsLocked)
                this.UpdateTextureState(false);
        }

        private void chbUseSpecificColor_IsCheckedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!this.inputLock.IsLocked)
            {
                this.UpdateTextureState(false);
                // Asks for the current color; the reply arrives as material.get_color in
                // ProcessResponse.
                SceneManager.SendRequest("material.get_color", null);
            }
        }

        private void chbUseSpecificColorTexture_IsCheckedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!this.inputLock.IsLocked)
                this.UpdateTextureState(false);
        }

        private void chbUseSpecificBumpTexture_IsCheckedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!this.inputLock.IsLocked)
                this.UpdateTextureState(false);
        }

        private void ExpandedStateGroup_CurrentStateChanged(object sender, VisualStateChangedEventArgs e)
        {
            // Saved so that MaterialUI_Loaded restores the same section next time.
            Settings.Set("MaterialUIState", e.NewState.Name);
        }

        #endregion
    }
}
