/*
 * Shows an EnvironmentState through four ImageBasedChannel controls, and makes loading an
 * atmosphere preset one undoable action. Host messages are routed by name: "environment.load"
 * replaces the whole state, and other names go to each channel whose action path they start with.
 * ShowState rebuilds the state from JSON and hands each channel state to the channel at the same
 * index, so Channels and ChannelStates must list them in the same order. Executing or undoing the
 * load action replays its new or old JSON through ShowState.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;
using BRINOFEN.ObjectModel.State;

namespace BRINOFEN.UI
{
    /// <summary>
    /// The scene's environment: its four image-based channels, and atmosphere preset files. Loading
    /// a preset is one action on "environment" whose values are the old and new state's JSON.
    /// </summary>
    public partial class EnvironmentPanel : UserControl, IActionTarget
    {
        /// <summary>
        /// It is replaced as a whole by ShowState; between loads the channels hold the live values,
        /// and they are copied in only before a preset is loaded.
        /// </summary>
        private EnvironmentState state = new EnvironmentState();

        public EnvironmentPanel()
        {
            InitializeComponent();
        }

        private ImageBasedChannel[] Channels
        {
            // A new array is built on each read. Index i must name the same channel as in
            // ChannelStates.
            get { return new[] { ibcBackground, ibcIllumination, ibcReflection, ibcRefraction }; }
        }

        private ImageBasedChannelState[] ChannelStates
        {
            // It reads the current state's fields, so after ShowState replaces the state it
            // returns the new objects.
            get { return new[] { state.background, state.illumination, state.reflection, state.refraction }; }
        }

        public void ProcessRequest(string name, JsonObject json)
        {
            foreach (ImageBasedChannel channel in Channels)
            {
                // The trailing dot makes a channel with path "sky" take "sky.file" but not
                // "skylight.file"; a name that matches no channel is dropped.
                if (name.StartsWith(channel.ActionPath + "."))
                    channel.ProcessRequest(name, json);
            }
        }

        public void ProcessResponse(string name, JsonObject json)
        {
            if (name == "environment.load")
            {
                // The state reads its settings from under the key "environment".
                JsonObject environment = new JsonObject();
                // A message whose data is {...} is shown as {"environment": {...}}.
                environment.Set("environment", json.Get<JsonObject>("data"));
                ShowState(environment);
                return;
            }

            foreach (ImageBasedChannel channel in Channels)
            {
                if (name.StartsWith(channel.ActionPath + "."))
                    channel.ProcessResponse(name, json);
            }
        }

        public void EmptyUI()
        {
            ShowState(null);
        }

        public void OnActionExecuted(IAction action)
        {
            ShowState((JsonObject)action.NewValue);
        }

        public void OnActionUnExecuted(IAction action)
        {
            ShowState((JsonObject)action.OldValue);
        }

        private void ShowState(JsonObject json)
        {
            // A new object, so no values of the previous state can remain in it.
            state = new EnvironmentState();
            state.ReadJsonObject(json);

            // Each channel reads the channel state at its own index.
            for (int i = 0; i < Channels.Length; i++)
                Channels[i].ReadState(ChannelStates[i]);
        }

        private void btnLoadSky_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();

            if (dialog.ShowDialog() == true)
            {
                // The channels' current values go into the state, so undoing the load puts them back.
                for (int i = 0; i < Channels.Length; i++)
                    Channels[i].WriteState(ChannelStates[i]);

                // This snapshot is the action's old value; it includes the channel values copied
                // in just above.
                JsonObject oldState = state.ToJsonObject();
                EnvironmentState loaded = new EnvironmentState();
                // The loaded state starts as a copy of the current one, so the preset file is read
                // over the current values, and oldState stays untouched.
                loaded.ReadJsonObject(oldState);

                string status = string.Empty;
                // An action is made only when the file reads successfully; the status text is
                // shown in either case.
                if (loaded.ReadSkyFile(new FileInfo(dialog.FileName), ref status))
                    SceneManager.HandleInput("environment", oldState, loaded.ToJsonObject(), "Load Atmosphere " + loaded.name, this);

                lblStatus.Text = status;
            }
        }

        private void btnSaveSky_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();

            if (dialog.ShowDialog() == true)
            {
                string status = string.Empty;
                state.WriteSkyFile(dialog.OpenFile(), ref status);
                lblStatus.Text = status;
            }
        }
    }
}
