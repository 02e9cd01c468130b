/*
 * Shows the host's option values as responses named "options...." arrive, and wires the undo limit
 * and the JavaScript messages check box straight to SceneManager. Each response sets one control.
 * The search directories are kept both in the text box and in searchDirs, so leaving the box sends
 * an action only when the text differs from what was last shown or sent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BRINOFEN.Common;

namespace BRINOFEN.UI
{
    /// <summary>
    /// The host's options, each sent as a request "options.name" when changed, and this UI's own:
    /// the undo limit, the JavaScript messages window and the colours window. Values shown while
    /// the UI loads are not sent back, because HandleInput drops input until the load ends.
    /// </summary>
    public partial class OptionsPanel : UserControl
    {
        /// <summary>
        /// It holds the list last shown or sent, joined with new lines, and is compared when the
        /// box loses focus.
        /// </summary>
        private string searchDirs = string.Empty;

        public OptionsPanel()
        {
            InitializeComponent();

            // Every change, SetUndoLimit's included, sets SceneManager.UndoLimit; the cast
            // truncates, so 12.7 becomes 12.
            nsUndoLimit.ValueChanged += (sender, e) => SceneManager.UndoLimit = (int)nsUndoLimit.Value;
            // The check box opens and closes the JavaScript messages window.
            chbJavaScriptMessages.IsCheckedChanged += (sender, e) => SceneManager.JSDebugWindowIsOpen = chbJavaScriptMessages.IsChecked;
        }

        public void SetUndoLimit(int limit)
        {
            // This goes through the ValueChanged handler above, so SceneManager.UndoLimit is set
            // as well.
            nsUndoLimit.Value = limit;
        }

        public void ProcessRequest(string name, JsonObject json)
        {
            // Requests addressed to the options are only logged.
            SceneManager.DebugOut("name: " + name);
        }

        public void ProcessResponse(string name, JsonObject json)
        {
            // Unknown names are ignored. For search_dirs, a missing array shows as empty text, and
            // ["a","b"] becomes "a" and "b" on two lines. searchDirs is set to the same text, so
            // the shown value does not count as an edit.
            if (name == "options.trace")
                chbTrace.IsChecked = json.Get<bool>("data");
            else if (name == "options.custom_filebrowsers")
                chbCustomFileBrowsers.IsChecked = json.Get<bool>("data");
            else if (name == "options.search_depth")
                nsSearchDepth.Value = json.Get<double>("data");
            else if (name == "options.search_dirs")
                tbSearchDirs.Text = searchDirs = string.Join(Environment.NewLine, json.Get<JsonArray>("data") ?? new JsonArray());
            else if (name == "options.preview_threads")
                nsPreviewThreads.Value = json.Get<double>("data");
            else if (name == "options.auto_refresh_preview")
                chbAutoRefreshPreview.IsChecked = json.Get<bool>("data");
            else if (name == "options.cache_policy")
                cbCachePolicy.SetSelectedItemByTag(json.Get<string>("data"));
            else if (name == "options.update_check")
                cbUpdateCheck.SetSelectedItemByTag(json.Get<string>("data"));
            else if (name == "options.fire_autostart")
                chbFireAutoStart.IsChecked = json.Get<bool>("data");
        }

        /// <summary>The search directories, one a line, are sent when they have changed.</summary>
        private void tbSearchDirs_LostFocus(object sender, RoutedEventArgs e)
        {
            // Raw text is compared, so adding only a blank line still sends an action, even though
            // both lists split to the same entries.
            if (tbSearchDirs.Text != searchDirs)
            {
                JsonArray oldDirs = new JsonArray();
                JsonArray newDirs = new JsonArray();
                // Splitting on both '\r' and '\n' with empty entries removed turns "a\r\nb\r\n"
                // into ["a","b"].
                oldDirs.AddRange(searchDirs.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
                newDirs.AddRange(tbSearchDirs.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));

                // This is updated before the action is sent, so the next loss of focus compares
                // against what was just sent.
                searchDirs = tbSearchDirs.Text;
                SceneManager.HandleInput("options.search_dirs", oldDirs, newDirs, "Search Directories", null);
            }
        }

        private void btnAppColors_Click(object sender, RoutedEventArgs e)
        {
            SceneManager.ShowAppColorsWindow();
        }
    }
}
