using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;
using BRINOFEN.ObjectModel.State;

namespace BRINOFEN.UI
{
    /// <summary>
    /// A texture: its file's path box, its picture, and push and pull buttons that assign the file
    /// to the host's material or get the host's texture for this ActionPath.
    /// </summary>
    public partial class TextureControl : UserControl
    {
        private string actionPath;
        private string actionDescription;
        private string shownPath = string.Empty;
        private ImageBrush buttonEffect;

        public TextureControl()
        {
            InitializeComponent();
        }

        /// <summary>The path box's action path is this one with ".file" added, its check box's with ".enabled".</summary>
        public string ActionPath
        {
            get { return actionPath; }
            set
            {
                actionPath = value;
                tbPath.ActionPath = value + ".file";
                tbPath.checkBox.ActionPath = value + ".enabled";
            }
        }

        public string ActionDescription
        {
            get { return actionDescription; }
            set
            {
                actionDescription = value;
                tbPath.ActionDescription = value + " File";
                tbPath.checkBox.ActionDescription = value + " Enabled";
            }
        }

        public FileName FileName
        {
            get { return tbPath.FileName; }
            set { tbPath.FileName = value; }
        }

        public event FileNameChangedEventHandler FileNameChanged
        {
            add { tbPath.FileNameChanged += value; }
            remove { tbPath.FileNameChanged -= value; }
        }

        public bool AllowBrowsing
        {
            get { return tbPath.btnBrowse.IsEnabled; }
            set { tbPath.btnBrowse.IsEnabled = value; }
        }

        public bool DirectActionsEnabled
        {
            get { return tbPath.IsActiveActionSource; }
            set { tbPath.IsActiveActionSource = tbPath.checkBox.IsActiveActionSource = value; }
        }

        public void ReadState(TextureState state)
        {
            tbPath.FileName = state.file;
            tbPath.IsCheckBoxChecked = state.enabled;
        }

        public void WriteState(TextureState state)
        {
            state.file = tbPath.FileName;
            state.enabled = tbPath.IsCheckBoxChecked;
        }

        /// <summary>The host's answer to browsing: the file's JSON object is the message's data.</summary>
        public void ProcessResponse(string name, JsonObject json)
        {
            FileName file = new FileName();
            file.ReadJsonObject(json.Get<JsonObject>("data"));
            FileName = file;
        }

        public void PushPullTextureEnabled(bool enabled)
        {
            btnPush.IsEnabled = enabled;
            btnPull.IsEnabled = enabled;
        }

        /// <summary>The brush also shows this control's picture from now on.</summary>
        public void SetButtonEffect(ImageBrush effect)
        {
            buttonEffect = effect;
            effect.ImageSource = image.Source;
        }

        /// <summary>Shows the file's picture; the same file is read again only when forced.</summary>
        public void SetImage(FileName file, bool forceInvalidate)
        {
            string path = (file != null) ? file.file : string.Empty;

            if (forceInvalidate || path != shownPath)
            {
                shownPath = path;
                image.Source = LoadImage(path, forceInvalidate);

                if (buttonEffect != null)
                    buttonEffect.ImageSource = image.Source;
            }
        }

        /// <summary>The picture in the file, or null when there is none or it can't be read.</summary>
        public static ImageSource LoadImage(string path, bool ignoreCache)
        {
            if (path.IsNullOrEmpty())
                return null;

            try
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                if (ignoreCache)
                    bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                bitmap.EndInit();
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private JsonObject PathData()
        {
            JsonObject data = new JsonObject();
            data.Set("path", ActionPath);
            return data;
        }

        private void btnPush_Click(object sender, RoutedEventArgs e)
        {
            JsonObject data = PathData();
            data.Set("file", FileName.ToJsonObject());
            SceneManager.SendRequest("material.assign_texture", data);
        }

        private void btnPull_Click(object sender, RoutedEventArgs e)
        {
            SceneManager.SendRequest("material.get_texture", PathData());
        }
    }
}
