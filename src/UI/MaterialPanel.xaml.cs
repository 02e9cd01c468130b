/*
 * Fills the material and preview-scene lists from host responses and sends the user's pick from
 * either list back as a request. Responses are matched by name. A loaded material goes into
 * materialUI and selects its name in the list. A preview response loads its picture while
 * bypassing the image cache. Every list change made from code runs under fillLock, which both
 * selection handlers check, so only a pick by the user sends a request. Requests and unmatched
 * responses are passed on to materialUI.
 */
using System.Windows.Controls;
using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;
using BRINOFEN.ObjectModel.State;

namespace BRINOFEN.UI
{
    /// <summary>
    /// The material list, the preview scenes, the material's preview picture and its MaterialUI.
    /// </summary>
    public partial class MaterialPanel : UserControl
    {
        /// <summary>Held while the lists are filled from the host, so that sends no choice back.</summary>
        private Locker.Lock fillLock = new Locker.Lock();

        public MaterialPanel()
        {
            InitializeComponent();
        }

        public void ProcessRequest(string name, JsonObject json)
        {
            materialUI.ProcessRequest(name, json);
        }

        public void ProcessResponse(string name, JsonObject json)
        {
            if (name == "materials.load")
            {
                // The message's data array replaces all items of the list.
                Fill(cbMaterials, json.Get<JsonArray>("data"));
            }
            else if (name == "material.preview_scenes")
            {
                Fill(cbPreviewScenes, json.Get<JsonArray>("data"));
            }
            else if (name == "material.load")
            {
                MaterialState state = new MaterialState();
                state.ReadJsonObject(json.Get<JsonObject>("data"));
                materialUI.State = state;

                // Selecting the loaded material's name under the lock keeps it from being
                // requested again.
                using (new Locker(fillLock))
                    cbMaterials.SelectedItem = state.name;
            }
            else if (name == "material.load_preview")
            {
                FileName file = new FileName();
                file.ReadJsonObject(json.Get<JsonObject>("data"));
                // Passing true rereads the file, so a preview rewritten to the same path shows its
                // new picture.
                previewImage.image.Source = TextureControl.LoadImage(file.file, true);
            }
            else
            {
                materialUI.ProcessResponse(name, json);
            }
        }

        public void EmptyUI()
        {
            Fill(cbMaterials, null);
            Fill(cbPreviewScenes, null);
            previewImage.image.Source = null;
            // An empty state replaces whatever material was shown.
            materialUI.State = new MaterialState();
        }

        private void Fill(ComboBox box, JsonArray items)
        {
            // Clearing the items can itself change the selection, which is why the clear also runs
            // under the lock.
            using (new Locker(fillLock))
            {
                box.Items.Clear();
                // A null array leaves the list empty, as EmptyUI uses it.
                foreach (object item in items ?? new JsonArray())
                    box.Items.Add(item);
            }
        }

        private void cbMaterials_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!fillLock.IsLocked && cbMaterials.SelectedItem != null)
                SceneManager.SendRequest("material.load", cbMaterials.SelectedItem);
        }

        private void cbPreviewScenes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!fillLock.IsLocked && cbPreviewScenes.SelectedItem != null)
                SceneManager.SendRequest("material.preview_scenes", cbPreviewScenes.SelectedItem);
        }
    }
}
