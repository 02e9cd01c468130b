/*
 * Bridges the hosting web page and the UI panels: the constructor registers the control with the
 * page as "MainUI", and OnLoad (also reachable from script through LoadUI) detects the host, hooks
 * events, restores settings and sends a "ui.load" request. Incoming strings arrive through
 * OnMessageReceived and are either debug log lines, shown in the debug window, or JSON requests
 * and responses routed to the panels by name prefix. User edits go through HandleInput into one of
 * four undo processors, or back to the host for "options" paths. Static members reach the single
 * live control through the static instance field. The static loaded flag blocks recording and
 * sending until a "ui.load" response has been processed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Windows.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;

using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;
using BRINOFEN.ObjectModel.State;

namespace BRINOFEN.UI
{
    [ScriptableType]
    public partial class SceneManager : UserControl, IActionTarget
    {
        /// <summary>
        /// This is how we retain a logical reference to ourselves
        /// </summary>
        private static SceneManager instance = null;

        /// <summary>
        /// Is our UI loaded?
        /// </summary>
        private static bool loaded = false;

        /// <summary>
        /// Determines if this is the first run
        /// </summary>
        private static bool isFirstRun = true;

        /// <summary>
        /// Default Colors
        /// </summary>
        public readonly string defaultAppColors = "[{ \"name\" : \"Dark\", \"LabelText\" : \"177,177,177\", \"ControlText\" : \"211,211,211\", \"HeaderText\" : \"188,188,188\", \"LabelBackground\" : \"48,48,48\", \"ControlBackground\" : \"66,66,66\", \"HeaderBackground\" : \"55,55,55\", \"HeaderAccent\" : \"61,61,61\", \"SliderValue\" : \"67,105,130\", \"TabBackground\" : \"89,89,89\", \"TabBorder\" : \"55,55,55\", \"PanelBackground\" : \"44,44,44\", \"DropDownBackground\" : \"33,33,33\", \"WindowBackground\" : \"33,33,33\" }" +
            ",{ \"name\" : \"Light\", \"LabelText\" : \"100,100,100\", \"ControlText\" : \"54,54,54\", \"HeaderText\" : \"88,88,88\", \"LabelBackground\" : \"222,222,222\", \"ControlBackground\" : \"197,197,197\", \"HeaderBackground\" : \"205,205,205\", \"HeaderAccent\" : \"200,200,200\", \"SliderValue\" : \"153,177,195\", \"TabBackground\" : \"212,212,212\", \"TabBorder\" : \"163,163,163\", \"PanelBackground\" : \"232,232,232\", \"DropDownBackground\" : \"194,194,194\", \"WindowBackground\" : \"234,234,234\" }" +
            ",{ \"name\" : \"Slate\", \"LabelText\" : \"212,212,212\", \"ControlText\" : \"255,255,255\", \"HeaderText\" : \"188,188,188\", \"LabelBackground\" : \"53,57,63\", \"ControlBackground\" : \"74,77,83\", \"HeaderBackground\" : \"59,63,69\", \"HeaderAccent\" : \"77,77,77\", \"SliderValue\" : \"83,109,129\", \"TabBackground\" : \"59,63,69\", \"TabBorder\" : \"39,43,49\", \"PanelBackground\" : \"48,51,60\", \"DropDownBackground\" : \"57,57,57\", \"WindowBackground\" : \"141,143,146\" }]";

        /// <summary>
        /// Each processor holds the undo history for one area: HandleInput picks one by path
        /// prefix, GetActionProcessor by name, ClearUI empties all four, and the UndoLimit setter
        /// gives all four the same capacity.
        /// </summary>
        private ActionProcessor materialActionProcessor = new ActionProcessor();
        private ActionProcessor cameraActionProcessor = new ActionProcessor();
        private ActionProcessor environmentActionProcessor = new ActionProcessor();
        private ActionProcessor outputActionProcessor = new ActionProcessor();

        /// <summary>
        /// Default processor
        /// </summary>
        private static ActionProcessor dummyProcessor = new ActionProcessor();

        /// <summary>
        /// Created with the control but only attached to a layout root the first time the
        /// JSDebugWindowIsOpen setter runs; Report and Echo add entries only while it is open.
        /// </summary>
        private JSDebugWindow jsDebug = new JSDebugWindow();

        /// <summary>
        /// Sets up the static instance and page registration, restores the first-run flag and
        /// applies default colours; host contact and settings restore happen later in OnLoad.
        /// </summary>
        public SceneManager()
        {
            // Set first because every static member (UndoLimit, JSDebugWindowIsOpen,
            // GetActionProcessor, HandleInput) does nothing or falls back to a default while
            // instance is null.
            instance = this;

            // init resources
            HtmlPage.RegisterScriptableObject("MainUI", this);

            // A missing setting counts as a first run; WriteSettings stores false on unload, so
            // only the first session before an unload reports true.
            isFirstRun = Settings.Get<bool>("IsFirstRun", true);

            // Runs before InitializeComponent, so the default AppColorState has been applied
            // before any XAML element is created.
            InitializeResources();
            InitializeComponent();

            // OnUnload saves settings and then detaches this same handler, so it runs once per
            // attach.
            HtmlPage.Window.AttachEvent("onunload", OnUnload);
        }

        /// <summary>
        /// Applies a freshly constructed AppColorState with its own defaults; ReadSettings may
        /// later replace it with the "Light" preset on a first run.
        /// </summary>
        private void InitializeResources()
        {
            // set default colors
            AppColorState colors = new AppColorState();

            colors.Apply();
        }

        /// <summary>
        /// Stores the result in the static isRunningInHostApp, which IsRunningInHostApp then
        /// reports.
        /// </summary>
        private void CheckEnvironment()
        {
            // are we in an embedded context?
            bool embedded = false;
            try
            {
                // Asks the page's isRunningInSU function; the cast throws if the result is not a
                // bool, and that case is treated like a missing function.
                embedded = (bool)HtmlPage.Window.Invoke("isRunningInSU");
            }
            catch
            {
                // Any failure, including a missing page function, means not embedded.
                embedded = false;
            }

            isRunningInHostApp = embedded;
        }

        /// <summary>
        /// Sends the initial "ui.load" request; the host answers with a "ui.load" response that
        /// ProcessResponse uses to fill the panels.
        /// </summary>
        private void LoadHostAppData()
        {
            try
            {
                Request request = new Request("ui.load", null);

                // Calls HtmlPage.Window.Invoke directly rather than the static Invoke wrapper,
                // because that wrapper sends nothing while loaded is false, which is always the
                // case during OnLoad. Errors are swallowed, so with no host the UI simply stays
                // unloaded.
                HtmlPage.Window.Invoke("send", request.ToJsonString());
            }
            catch { }
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            instance = this;
            // Resetting loaded makes HandleInput, Invoke and the tab-change handler inert until
            // the "ui.load" response sets it back to true; this also applies when LoadUI reruns
            // the sequence.
            loaded = false;

            CheckEnvironment();
            ConnectEventHandlers();
            // Runs after ConnectEventHandlers, so restoring the tab index raises SelectionChanged,
            // but the handler ignores it because loaded is still false.
            ReadSettings();
            LoadHostAppData();
        }
        
        /// <summary>
        /// Exposed to page script through the "MainUI" registration; reruns the whole load
        /// sequence, while ConnectEventHandlers' flag keeps handlers from being added twice.
        /// </summary>
        [ScriptableMember]
        public void LoadUI()
        {
            OnLoad(this, null);
        }

        public void OnUnload(object sender, HtmlEventArgs e)
        {
            // Settings are written before handlers are removed; the selected tab is not written
            // here because it is saved on each change.
            WriteSettings();
            DisconnectEventHandlers();

            HtmlPage.Window.DetachEvent("onunload", OnUnload);
        }

        // connect event handlers
        private bool eventHandlersConnected = false;

        /// <summary>
        /// The flag makes repeated calls, e.g. from LoadUI, harmless: subscriptions are added only
        /// when the flag is false.
        /// </summary>
        private void ConnectEventHandlers()
        {
            if (!eventHandlersConnected)
            {
                jsDebug.Closed += new EventHandler(jsDebug_Closed);
                tabControl.SelectionChanged += new SelectionChangedEventHandler(tabControl_SelectionChanged);
            }
            eventHandlersConnected = true;
        }

        /// <summary>
        /// Only jsDebug.Closed is removed here; the flag is cleared so a later ConnectEventHandlers
        /// subscribes again.
        /// </summary>
        private void DisconnectEventHandlers()
        {
            if (eventHandlersConnected)
            {
                jsDebug.Closed -= new EventHandler(jsDebug_Closed);
            }
            eventHandlersConnected = false;
        }

        void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Saving only after load means index changes made by ReadSettings or during panel
            // rebuilding do not overwrite the stored tab.
            if (loaded)
               Settings.Set("SelectedTab", tabControl.SelectedIndex);
        }

        /// <summary>
        /// Retrieves the fist run flag
        /// </summary>
        public static bool IsFirstRun
        {
            get { return isFirstRun; }
        }

        private void ReadSettings()
        {
            // The setter pushes the limit to all four processors and the options panel; 50 is used
            // when nothing is stored, replacing the field's initial 100.
            UndoLimit = Settings.Get<int>("UndoLimit", 50);
            // The setter also attaches the window to its layout root and syncs the options
            // checkbox.
            JSDebugWindowIsOpen = Settings.Get<bool>("JSDebugWindowIsOpen", false);
            tabControl.SelectedIndex = Settings.Get<int>("SelectedTab", 0);
            // Caps the plugin frame rate, 40 frames per second by default; WriteSettings stores
            // the current value back.
            Application.Current.Host.Settings.MaxFrameRate = Settings.Get<int>("MaxFrameRate", 40);

            string data = string.Empty;
            JsonArray presets = null;

            // The out overload returns whether the key exists; data stays empty when it does not.
            if (Settings.Get<string>("AppColorPresets", out data))
            {
                // The as cast yields null when the stored JSON decodes to something other than an
                // array.
                presets = JSON.JsonDecode(data) as JsonArray;
            }

            // A missing, malformed or empty preset list is replaced by the three built-in presets
            // in defaultAppColors (Dark, Light, Slate, each colour an "R,G,B" string).
            if ((presets == null) || (presets.Count == 0))
            {
                Settings.Set("AppColorPresets", defaultAppColors);

                // Only when the presets were reset and this is a first run is the preset named
                // "Light" applied, overriding the defaults from InitializeResources.
                if (IsFirstRun)
                {
                    foreach (Preset<AppColorState> preset in Preset<AppColorState>.Presets)
                    {
                        if (preset.State.name == "Light")
                        {
                            preset.State.Apply();
                        }
                    }
                }
            }
        }

        private void WriteSettings()
        {
            Settings.Set("UndoLimit", UndoLimit);
            Settings.Set("JSDebugWindowIsOpen", JSDebugWindowIsOpen);            
            Settings.Set("MaxFrameRate", Application.Current.Host.Settings.MaxFrameRate);
            // From the next session on, IsFirstRun reads false and the "Light" preset is no longer
            // forced.
            Settings.Set("IsFirstRun", false);
        }

        /// <summary>
        /// Empties the four content panels and their undo histories; the options panel and its
        /// state are left as they are.
        /// </summary>
        private void ClearUI()
        {
            pnlMaterial.EmptyUI();
            pnlCamera.EmptyUI();
            pnlEnvironment.EmptyUI();
            pnlOutput.EmptyUI();

            materialActionProcessor.Clear();
            cameraActionProcessor.Clear();
            environmentActionProcessor.Clear();
            outputActionProcessor.Clear();
        }

        /// <summary>
        /// Retrieves a known action processor given its name
        /// </summary>
        /// <param name="name">The name of the processor to retrieve</param>
        /// <returns>The supplied named action processor, otherwise a default one</returns>
        public static ActionProcessor GetActionProcessor(string name)
        {
            // A null or empty name, an unknown name or no live instance all return the shared
            // dummyProcessor, so callers never get null.
            if ((instance != null) && !string.IsNullOrEmpty(name))
            {
                // Makes the match case-insensitive, e.g. "Camera" returns cameraActionProcessor.
                name = name.ToLower();

                if (name == "material")
                {
                    return instance.materialActionProcessor;
                }
                else if (name == "camera")
                {
                    return instance.cameraActionProcessor;
                }
                else if (name == "environment")
                {
                    return instance.environmentActionProcessor;
                }
                else if (name == "output")
                {
                    return instance.outputActionProcessor;
                }
            }

            return dummyProcessor;
        }

        /// <summary>
        /// Respond indirectly to UI interations via an action processor
        /// Not used within this application as yet, actions are captured and processed in HandleInput()        
        /// </summary>
        /// <param name="action">The executed action</param>
        public void OnActionExecuted(IAction action)
        {
        }
        
        /// <summary>
        /// Respond indirectly to UI undo interations via an action processor
        /// Not used within this application as yet, actions are captured and processed in HandleInput()        
        /// </summary>
        /// <param name="action">The un-executed action</param>
        public void OnActionUnExecuted(IAction action)
        {
        }

        /// <summary>
        /// Record a UI state change
        /// </summary>
        /// <param name="path">The state path (e.g. material.intensity)</param>
        /// <param name="oldValue">The old (undo) state value</param>
        /// <param name="newValue">The new state value</param>
        /// <param name="description">A description of the change</param>
        /// <param name="targetUI">The ultimate destination for the change</param>
        public static void HandleInput(string path, object oldValue, object newValue, string description, IActionTarget targetUI)
        {
            // Before the "ui.load" response arrives, or with no live control, input is dropped
            // without being recorded or sent.
            if (loaded && (instance != null))
            {
                // One Action carries both values, so the processor can later undo to oldValue or
                // redo to newValue on targetUI.
                IAction action = new BRINOFEN.ObjectModel.Actions.Action(path, oldValue, newValue, description, targetUI);

                // Prefix matching means "material.intensity" and also a path such as "materials.x"
                // both go to the material history.
                if (path.StartsWith("material"))
                {
                    instance.materialActionProcessor.Process(action);
                }
                else if (path.StartsWith("camera"))
                {
                    instance.cameraActionProcessor.Process(action);
                }
                else if (path.StartsWith("environment"))
                {
                    instance.environmentActionProcessor.Process(action);
                }
                else if (path.StartsWith("output"))
                {
                    instance.outputActionProcessor.Process(action);
                }
                else if (path.StartsWith("options"))
                {
                    // Options changes skip undo entirely and go to the host as a request named by
                    // the path, carrying newValue.
                    SendRequest(path, newValue);
                }
                else
                {
                    // Paths with no known prefix are not recorded in any history.
                    DebugOut("invalid path: " + path);
                }
            }
        }

        /// <summary>
        /// "free", "standalone" and "demo" select the matching visual state on both the output and
        /// options panels; any other value, including the default "full", selects Full. Transitions
        /// are off, so the change is immediate.
        /// </summary>
        private void SetBuildType(string type)
        {
            if (type == "free")
            {
                VisualStateManager.GoToState(pnlOutput, pnlOutput.Free.Name, false);
                VisualStateManager.GoToState(pnlOptions, pnlOptions.Free.Name, false);
            }
            else if (type == "standalone")
            {
                VisualStateManager.GoToState(pnlOutput, pnlOutput.Standalone.Name, false);
                VisualStateManager.GoToState(pnlOptions, pnlOptions.Standalone.Name, false);
            }
            else if (type == "demo")
            {
                VisualStateManager.GoToState(pnlOutput, pnlOutput.Demo.Name, false);
                VisualStateManager.GoToState(pnlOptions, pnlOptions.Demo.Name, false);
            }
            else
            {
                VisualStateManager.GoToState(pnlOutput, pnlOutput.Full.Name, false);
                VisualStateManager.GoToState(pnlOptions, pnlOptions.Full.Name, false);
            }
        }

        /// <summary>
        /// Handle incoming UI messages
        /// </summary>
        /// <param name="data">The JSON encoded UI messages to process</param>
        [ScriptableMember]
        public void OnMessageReceived(string data)
        {
            // Every exception, including a failed cast of decoded JSON, is reported to the debug
            // window instead of reaching the calling script.
            try
            {
                if (!string.IsNullOrEmpty(data))
                {
                    // Strings starting with "message::" and containing "=>" are log lines, not
                    // JSON; they are only displayed, and only while the debug window is open.
                    if (data.StartsWith("message::") && data.Contains("=>"))
                    {
                        if (jsDebug.IsOpen)
                        {
                            // "=>" holds no regex metacharacters, so this is a plain split; a line
                            // with a second "=>" yields three parts and is not shown.
                            string[] components = Regex.Split(data, "=>");

                            // Preview-load and fire-progress messages are filtered out of the
                            // debug log.
                            if ((components.Length == 2) &&
                                !components[1].Contains("material.load_preview") &&
                                !components[1].Contains("material.fire_progress"))
                            {
                                jsDebug.AddEntry(components[0], components[1]);
                            }
                        }
                    }
                    else
                    {
                        // Throws if the data does not decode to a JSON object; the catch below
                        // reports it.
                        JsonObject message = (JsonObject)JSON.JsonDecode(data);
                        // A missing type gives an empty string, which matches no branch, so such
                        // messages are ignored.
                        string type = message.Get<string>("type", string.Empty);

                        if (type == "action")
                        {
                            // ignore action messages
                        }
                        else if (type == "request")
                        {
                            // A missing name becomes an empty string and missing data becomes null
                            // before validity is checked.
                            Request request = new Request(message.Get<string>("name", string.Empty),
                                                    message.Get<object>("data", null));

                            ProcessRequest(request);
                        }
                        else if (type == "response")
                        {
                            Response response = new Response(message.Get<string>("name", string.Empty),
                                                    message.Get<object>("data", null));

                            ProcessResponse(response);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Report(e.ToString());
            }
        }

        /// <summary>
        /// Handles requests initiated by the host, routing them by exact name first, then by area
        /// prefix to the matching panel.
        /// </summary>
        private void ProcessRequest(Request request)
        {
            if (request.IsValid())
            {
                JsonObject data = request.ToJsonObject();

                if (request.name == "ui.clear")
                {
                    // Empties panels and undo histories but leaves loaded unchanged, so input
                    // keeps being recorded afterwards.
                    ClearUI();
                }
                else if (request.name == "ui.load")
                {
                    // The request is sent back to the host, which answers with a "ui.load"
                    // response, so a host-initiated reload follows the same path as startup.
                    SendRequest("ui.load", null);
                }
                else if (request.name.StartsWith("material"))
                {
                    pnlMaterial.ProcessRequest(request.name, data);
                }
                else if (request.name.StartsWith("camera"))
                {
                    pnlCamera.ProcessRequest(request.name, data);
                }
                else if (request.name.StartsWith("environment"))
                {
                    pnlEnvironment.ProcessRequest(request.name, data);
                }
                else if (request.name.StartsWith("output"))
                {
                    pnlOutput.ProcessRequest(request.name, data);
                }
                else if (request.name.StartsWith("options"))
                {
                    pnlOptions.ProcessRequest(request.name, data);
                }
            }
        }

        /// <summary>
        /// Handles replies from the host; "ui.load" rebuilds the whole UI, while any other name is
        /// routed by prefix to a panel.
        /// </summary>
        private void ProcessResponse(Response response)
        {
            if (response.IsValid())
            {
                JsonObject data = response.ToJsonObject();
                // Null when the response data is not a JSON object; IsNull then skips the whole
                // data-loading block.
                JsonObject loadData = response.data as JsonObject;

                if (response.name == "ui.load")
                {
                    // Every load first empties every panel and the four undo histories, so no
                    // history refers to the previous scene. OnLoad has reset loaded by now.
                    ClearUI();

                    // Stays "full" when no load data arrives or it has no build_type.
                    string build_type = "full";

                    if (!loadData.IsNull())
                    {
                        build_type = loadData.Get<string>("build_type", "full");

                        // auto "update"
                        initialMaterials = new JsonObject();
                        initialMaterials["data"] = loadData.Get<JsonArray>("materials");
                        // The list name here is "materials.load" while the single current material
                        // uses "material.load" further down.
                        pnlMaterial.ProcessResponse("materials.load", initialMaterials);

                        initialScenes = new JsonObject();
                        initialScenes["data"] = loadData.Get<JsonArray>("preview_scenes");
                        pnlMaterial.ProcessResponse("material.preview_scenes", initialScenes);

                        initialCamera = new JsonObject();
                        initialCamera["data"] = loadData.Get<JsonObject>("camera");
                        pnlCamera.ProcessResponse("camera.load", initialCamera);

                        initialEnvironment = new JsonObject();
                        initialEnvironment["data"] = loadData.Get<JsonObject>("environment");
                        pnlEnvironment.ProcessResponse("environment.load", initialEnvironment);

                        initialOutput = new JsonObject();
                        initialOutput["data"] = loadData.Get<JsonObject>("output");
                        pnlOutput.ProcessResponse("output.load", initialOutput);

                        // Options are applied only on the first load with data in this session;
                        // initialized is static, so later reloads keep whatever the options panel
                        // holds.
                        if (!initialized)
                        {
                            // Kept unwrapped, unlike the other initial fields, because each option
                            // is extracted from it below.
                            initialOptions = loadData.Get<JsonObject>("options");

                            initialTrace = new JsonObject();
                            initialTrace["data"] = initialOptions.Get<bool>("trace", false);
                            pnlOptions.ProcessResponse("options.trace", initialTrace);

                            initialBrowsers = new JsonObject();
                            initialBrowsers["data"] = initialOptions.Get<bool>("custom_filebrowsers", false);
                            pnlOptions.ProcessResponse("options.custom_filebrowsers", initialBrowsers);

                            initialSearchDepth = new JsonObject();
                            // Unlike most options, search_depth, preview_threads and
                            // auto_refresh_preview are read without an explicit default.
                            initialSearchDepth["data"] = initialOptions.Get<int>("search_depth");
                            pnlOptions.ProcessResponse("options.search_depth", initialSearchDepth);

                            initialSearch = new JsonObject();
                            initialSearch["data"] = initialOptions.Get<JsonArray>("search_dirs");
                            pnlOptions.ProcessResponse("options.search_dirs", initialSearch);

                            initialPreviewThreads = new JsonObject();
                            initialPreviewThreads["data"] = initialOptions.Get<int>("preview_threads");
                            pnlOptions.ProcessResponse("options.preview_threads", initialPreviewThreads);

                            initialAutoRefreshPreview = new JsonObject();
                            initialAutoRefreshPreview["data"] = initialOptions.Get<bool>("auto_refresh_preview");
                            pnlOptions.ProcessResponse("options.auto_refresh_preview", initialAutoRefreshPreview);

                            initialCachePolicy = new JsonObject();
                            initialCachePolicy["data"] = initialOptions.Get<string>("cache_policy", "use");
                            pnlOptions.ProcessResponse("options.cache_policy", initialCachePolicy);

                            initialUpdateCheck = new JsonObject();
                            initialUpdateCheck["data"] = initialOptions.Get<string>("update_check", "release");
                            pnlOptions.ProcessResponse("options.update_check", initialUpdateCheck);

                            initialAutoStartFire = new JsonObject();
                            initialAutoStartFire["data"] = initialOptions.Get<bool>("fire_autostart", true);
                            pnlOptions.ProcessResponse("options.fire_autostart", initialAutoStartFire);

                        }

                        initialMaterial = new JsonObject();
                        initialMaterial["data"] = loadData.Get<JsonObject>("material");
                        // Applied last, after the materials list and preview scenes have been
                        // handed to the same panel.
                        pnlMaterial.ProcessResponse("material.load", initialMaterial);

                        // Set only when load data was present; a response without data leaves
                        // options pending for the next load.
                        initialized = true;
                    }

                    // Runs even without load data, so the panels always end in one of the four
                    // build states.
                    SetBuildType(build_type);
                    // From here on HandleInput records edits, Invoke sends to the page and tab
                    // changes are saved.
                    loaded = true;
                }
                else if (response.name.StartsWith("material"))
                {
                    // Prefix matching also routes "materials..." names to the material panel.
                    pnlMaterial.ProcessResponse(response.name, data);
                }
                else if (response.name.StartsWith("camera"))
                {
                    pnlCamera.ProcessResponse(response.name, data);
                }
                else if (response.name.StartsWith("environment"))
                {
                    pnlEnvironment.ProcessResponse(response.name, data);
                }
                else if (response.name.StartsWith("output"))
                {
                    pnlOutput.ProcessResponse(response.name, data);
                }
                else if (response.name.StartsWith("options"))
                {
                    pnlOptions.ProcessResponse(response.name, data);
                }
            }
        }

        /// <summary>
        /// Static, so it survives LoadUI reloads and keeps options from being reapplied.
        /// </summary>
        private static bool initialized = false;
        /// <summary>
        /// Public snapshots of the most recent "ui.load" sections, each wrapped as {"data": value};
        /// initialOptions is the raw options object.
        /// </summary>
        public static JsonObject initialMaterials = null;
        public static JsonObject initialMaterial = null;

        public static JsonObject initialScenes = null;
        public static JsonObject initialCamera = null;
        public static JsonObject initialEnvironment = null;
        public static JsonObject initialOutput = null;
        public static JsonObject initialOptions = null;

        public static JsonObject initialTrace = null;
        public static JsonObject initialBrowsers = null;
        public static JsonObject initialSearchDepth = null;
        public static JsonObject initialSearch = null;
        public static JsonObject initialPreviewThreads = null;
        public static JsonObject initialAutoRefreshPreview = null;
        public static JsonObject initialCachePolicy = null;
        public static JsonObject initialUpdateCheck = null;
        public static JsonObject initialAutoStartFire = null;

        /// <summary>
        /// Some base functionality uses dynamically declared ScriptObjects and does not provide
        /// backwards compatibility, so we must be able to wrap things accordingly
        /// </summary>
        private static object Invoke(string function, object data)
        {
            // Nothing reaches the page before the first "ui.load" response, which is why
            // LoadHostAppData bypasses this wrapper.
            if (loaded)
            {
                try
                {
                    return HtmlPage.Window.Invoke(function, data);
                }
                catch (InvalidOperationException) { }
            }

            // Returned both when not loaded and when the page call throws
            // InvalidOperationException, so callers cannot tell these from a real false result;
            // other exception types propagate.
            return false;
        }

        private static object Invoke(string function)
        {
            // Same as the two-argument form with null data.
            return Invoke(function, null);
        }

        /// <summary>
        /// Send an action message to the host hosting us
        /// </summary>
        /// <param name="json">The JSON encoded user action</param>
        public static object SendAction(string json)
        {
            // backwards compatibility : deprecated
            return Invoke("send", json);
        }

        /// <summary>
        /// Sends a request message
        /// </summary>
        /// <param name="name">The request name</param>
        /// <param name="data">An optional value</param>
        public static object SendRequest(string name, object data)
        {
            // The request is serialized to JSON and passed to the page's "send" function, the same
            // channel LoadHostAppData uses.
            Request request = new Request(name, data);

            return Invoke("send", request.ToJsonString());
        }

        /// <summary>
        /// We support the debug logging protocol
        /// </summary>
        public static void DebugOut(string info)
        {
        }

        /// <summary>
        /// Logs an exception message indirectly
        /// </summary>
        public static void Report(string info)
        {
            // The window state is checked on the calling thread before any stack walk, so nothing
            // is built while the window is closed.
            if (JSDebugWindowIsOpen)
            {
                // obtain the current calling function name
                StackTrace stackTrace = new StackTrace();
                // Frame 0 is Report itself, so frame 1 is its caller; a call from
                // OnMessageReceived gives "SceneManager.OnMessageReceived [details]".
                MethodBase method = stackTrace.GetFrame(1).GetMethod();
                string msg = method.DeclaringType.Name + "." + method.Name;

                // append supplied info string
                if (!info.IsNullOrEmpty())
                {
                    // The info text is appended in brackets only when it is not empty.
                    msg = String.Format("{0} [{1}]", msg, info);
                }

                // UI marshaling sequences
                Deployment.Current.Dispatcher.BeginInvoke(delegate()
                {
                    // Dispatched to the UI thread so Report can be called from any thread;
                    // instance is non-null here because the window could only report open through
                    // it.
                    instance.jsDebug.AddEntry("message::report", msg);
                });
            }
        }

        /// <summary>
        /// Echoes log data
        /// </summary>
        public static void Echo(string data)
        {
            // Unlike Report, the window state is checked inside the dispatched delegate, on the UI
            // thread, when the entry is about to be added.
            Deployment.Current.Dispatcher.BeginInvoke(delegate()
            {
                if (JSDebugWindowIsOpen)
                {
                    instance.jsDebug.AddEntry("message::echo", data);
                }
            });
        }

        /// <summary>
        /// Sends a script to the hosting page
        /// </summary>
        public static object SendScript(string script)
        {
            // Uses the page's "sendScript" function through the same loaded-gated wrapper, so it
            // returns false before load.
            return Invoke("sendScript", script);
        }

        /// <summary>
        /// Retrieves the app hosting state
        /// </summary>
        public static bool IsRunningInHostApp
        {
            get
            {
                return isRunningInHostApp;
            }
        }

        /// <summary>
        /// Determines if we are currently operating within a hostapp
        /// </summary>
        private static bool isRunningInHostApp = false;

        /// <summary>
        /// undo limit retrieval
        /// </summary>
        public static int UndoLimit
        {
            get
            {
                return undoLimit;
            }
            set
            {
                // Assignments before a control exists are ignored, leaving undoLimit at its
                // initial 100.
                if (instance != null)
                {
                    undoLimit = value;
                    // Each processor gets the same capacity; the limit is not validated, so
                    // whatever value is assigned is passed on unchanged.
                    instance.materialActionProcessor.SetMaxCapacity(undoLimit);
                    instance.cameraActionProcessor.SetMaxCapacity(undoLimit);
                    instance.environmentActionProcessor.SetMaxCapacity(undoLimit);
                    instance.outputActionProcessor.SetMaxCapacity(undoLimit);

                    // Keeps the options panel display in step with the value in use.
                    if (instance.pnlOptions != null)
                    {
                        instance.pnlOptions.SetUndoLimit(undoLimit);
                    }
                }
            }
        }

        /// <summary>
        /// The number of undo/redo levels available
        /// </summary>
        private static int undoLimit = 100;

        //
        // JavaScript debug window control
        //
        public static bool JSDebugWindowIsOpen
        {
            get
            {
                // Reports closed when no control exists; otherwise it reads the window directly,
                // so it cannot drift from the real window state.
                return (instance != null) ? instance.jsDebug.IsOpen : false;
            }
            set
            {
                if (instance != null)
                {
                    // The window is attached to its host element on first use only.
                    if (instance.jsDebug.ParentLayoutRoot == null)
                    {
                        instance.jsDebug.ParentLayoutRoot =
                            instance.jsDebugWindowRoot;
                    }

                    // These checks mean assigning the current value again changes nothing.
                    if (instance.jsDebug.IsOpen != value)
                    {
                        instance.jsDebug.IsOpen = value;
                    }

                    // Keeps the options checkbox in step with the window whether the change came
                    // from settings or from code.
                    if (instance.pnlOptions.chbJavaScriptMessages.IsChecked != value)
                    {
                        instance.pnlOptions.chbJavaScriptMessages.IsChecked = value;
                    }
                }
            }
        }

        void jsDebug_Closed(object sender, EventArgs e)
        {
            // Closing the window through its own controls unticks the checkbox; the getter needs
            // no update because it reads IsOpen.
            if (pnlOptions != null)
            {
                pnlOptions.chbJavaScriptMessages.IsChecked = false;
            }
        }

        /// <summary>
        /// Appcolors control
        /// </summary>
        private AppColorsWindow appColors;

        /// <summary>
        /// Created on first request and reused afterwards; does nothing before a control exists.
        /// </summary>
        public static void ShowAppColorsWindow()
        {
            if (instance != null)
            {
                if (instance.appColors == null)
                {
                    instance.appColors = new AppColorsWindow();
                }

                if (instance.appColors.ParentLayoutRoot == null)
                {
                    // Attached to its host element once, on first show.
                    instance.appColors.ParentLayoutRoot =
                        instance.appColorsWindowRoot;
                }

                // Opening an already open window just sets IsOpen to true again.
                instance.appColors.IsOpen = true;
            }
        }
    }
}
