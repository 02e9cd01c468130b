using System.Windows;
using System.Windows.Controls;
using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;

namespace BRINOFEN.UI
{
    /// <summary>
    /// The camera's film back and the film back presets; choosing a camera is an action on
    /// "camera.film_back" whose value is "width,height" in mm.
    /// </summary>
    public partial class CameraPanel : UserControl, IActionTarget
    {
        private string filmBack = string.Empty;

        public CameraPanel()
        {
            InitializeComponent();
            tvFilmBacks.ItemsSource = new FilmBackPresets().Makes.Nodes;
        }

        public void ProcessRequest(string name, JsonObject json)
        {
            SceneManager.DebugOut("name: " + name);
        }

        public void ProcessResponse(string name, JsonObject json)
        {
            if (name == "camera.load")
                ShowFilmBack(json.Get<JsonObject>("data").Get<string>("film_back", string.Empty));
        }

        public void EmptyUI()
        {
            ShowFilmBack(string.Empty);
        }

        public void OnActionExecuted(IAction action)
        {
            ShowFilmBack((string)action.NewValue);
        }

        public void OnActionUnExecuted(IAction action)
        {
            ShowFilmBack((string)action.OldValue);
        }

        private void ShowFilmBack(string value)
        {
            filmBack = value;
            lblFilmBack.Text = value.IsNullOrEmpty() ? string.Empty : value.Replace(",", " x ") + " mm";
        }

        private void tvFilmBacks_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            FilmBackPresets.CameraNode camera = e.NewValue as FilmBackPresets.CameraNode;

            if (camera != null && camera.IsSelectable)
            {
                string value = new Point(camera.Size.Width, camera.Size.Height).ToJsonString(false);
                SceneManager.HandleInput("camera.film_back", filmBack, value, "Film Back " + camera.DisplayName, this);
            }
        }
    }
}
