/*
 * Presents one image-based lighting channel (file, mode, scale, offset, intensity and screen
 * mapping) and turns user edits into undoable scene actions. The child editors get action paths
 * and descriptions built from this control's ActionPath and ActionDescription, and they record
 * their own actions while DirectActionsEnabled is on. The scale and offset slider pairs work
 * differently: they feed the string properties Scale and Offset, whose change callbacks compare
 * the old and new values and send one combined action to SceneManager.HandleInput. Undo and redo
 * come back through OnActionExecuted and OnActionUnExecuted, which reset those properties.
 * ReadState and WriteState copy an ImageBasedChannelState in and out, and the shared inputLock
 * stops code-driven updates from re-entering the slider handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Globalization;
using BRINOFEN.ObjectModel.Actions;
using BRINOFEN.ObjectModel.State;
using BRINOFEN.Common;

namespace BRINOFEN.UI {
public partial class ImageBasedChannel : UserControl, IActionSource, IActionTarget {
    /// <summary>
    /// Starts false, so nothing is recorded until ReadState turns it on. It is read and written
    /// through DirectActionsEnabled, which also toggles the child editors.
    /// </summary>
    private bool _directActionsEnabled = false;
    /// <summary>
    /// Set once by the Loaded handler; until then, ResolvePathState switches visual states without
    /// transitions.
    /// </summary>
    private bool loaded = false;

    #region IActionTarget
    /// <summary>
    /// Redo path: a scale or offset action addressed to this control puts its new value string back
    /// into Scale or Offset, and their change callback moves the sliders. Any other path, including
    /// the child editors' own sub-paths, is ignored here.
    /// </summary>
    public void OnActionExecuted(IAction action) {
        using(new Locker(inputLock)) {
            if(action.Path == ActionPath + ".scale") {
                Scale = action.NewValue as string;
            } else if(action.Path == ActionPath + ".offset") {
                Offset = action.NewValue as string;
            }
        }
    }

    /// <summary>
    /// Undo path, the mirror of OnActionExecuted: it restores the old value string under the same
    /// lock, so the slider ValueChanged handlers return early while the sliders move.
    /// </summary>
    public void OnActionUnExecuted(IAction action) {
        using(new Locker(inputLock)) {
            if(action.Path == ActionPath + ".scale") {
                Scale = action.OldValue as string;
            } else if(action.Path == ActionPath + ".offset") {
                Offset = action.OldValue as string;
            }
        }
    }

    public string ActionPath {
        get { return (string)GetValue(ActionPathProperty); }
        set { SetValue(ActionPathProperty, value); }
    }

    public static readonly DependencyProperty ActionPathProperty =
        DependencyProperty.Register("ActionPath", typeof(string), typeof(ImageBasedChannel), new PropertyMetadata(new PropertyChangedCallback(ActionPathChanged)));

    /// <summary>
    /// Gives each child editor a sub-path of this one. For example, an ActionPath of "bg" makes the
    /// U scale slider "bg.scale.u" and the file box "bg.file"; their own actions are recorded under
    /// these paths.
    /// </summary>
    public static void ActionPathChanged(object sender, DependencyPropertyChangedEventArgs e) {
        ImageBasedChannel instance = sender as ImageBasedChannel;

        if(instance != null) {
            string actionPath = (string)e.NewValue;

            instance.nsScaleU.ActionPath = actionPath + ".scale.u";
            instance.nsScaleV.ActionPath = actionPath + ".scale.v";
            instance.nsOffsetU.ActionPath = actionPath + ".offset.u";
            instance.nsOffsetV.ActionPath = actionPath + ".offset.v";
            instance.nsIntensity.ActionPath = actionPath + ".intensity";
            instance.chbScreenMapping.ActionPath = actionPath + ".screen_map";
            instance.tbPath.ActionPath = actionPath + ".file";
            instance.cbMode.ActionPath = actionPath + ".mode";
        }
    }

    public string ActionDescription {
        get { return (string)GetValue(ActionDescriptionProperty); }
        set { SetValue(ActionDescriptionProperty, value); }
    }

    public static readonly DependencyProperty ActionDescriptionProperty =
        DependencyProperty.Register("ActionDescription", typeof(string), typeof(ImageBasedChannel), new PropertyMetadata(new PropertyChangedCallback(ActionDescriptionChanged)));

    /// <summary>
    /// Uses the same scheme for the readable text: a description "Background" becomes "Background
    /// Scale U", "Background File" and so on.
    /// </summary>
    public static void ActionDescriptionChanged(object sender, DependencyPropertyChangedEventArgs e) {
        ImageBasedChannel instance = sender as ImageBasedChannel;

        if(instance != null) {
            string actionDescription = (string)e.NewValue;

            instance.nsScaleU.ActionDescription = actionDescription + " Scale U";
            instance.nsScaleV.ActionDescription = actionDescription + " Scale V";
            instance.nsOffsetU.ActionDescription = actionDescription + " Offset U";
            instance.nsOffsetV.ActionDescription = actionDescription + " Offset V";
            instance.nsIntensity.ActionDescription = actionDescription + " Intensity";
            instance.chbScreenMapping.ActionDescription = actionDescription + " Screen Map";
            instance.tbPath.ActionDescription = actionDescription + " File";
            instance.cbMode.ActionDescription = actionDescription + " Mode";
        }
    }
    #endregion

    public string Header {
        get { return (string)GetValue(HeaderProperty); }
        set { SetValue(HeaderProperty, value); }
    }

    public static readonly DependencyProperty HeaderProperty =
        DependencyProperty.Register("Header", typeof(string), typeof(ImageBasedChannel), null);

    public bool IsBackgroundChannel {
        get { return (bool)GetValue(IsBackgroundChannelProperty); }
        set { SetValue(IsBackgroundChannelProperty, value); }
    }

    public static readonly DependencyProperty IsBackgroundChannelProperty =
        DependencyProperty.Register("IsBackgroundChannel", typeof(bool), typeof(ImageBasedChannel), new PropertyMetadata(new PropertyChangedCallback(IsBackgroundChannelPropertyChanged)));

    /// <summary>
    /// Shows the screen-mapping part only for background channels. The callback does not run while
    /// the value stays at the default false, so the Loaded handler also applies the initial state.
    /// </summary>
    public static void IsBackgroundChannelPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
        ImageBasedChannel instance = sender as ImageBasedChannel;

        if(instance != null) {
            VisualStateManager.GoToState(instance, ((bool)e.NewValue) ? instance.ShowScreenMappingVisualState.Name : instance.HideScreenMappingVisualState.Name, false);
        }
    }

    public string Scale {
        get { return (string)GetValue(ScaleProperty); }
        set { SetValue(ScaleProperty, value); }
    }

    /// <summary>
    /// Stored as "x,y" text; the default is a scale of 1 on both axes.
    /// </summary>
    public static readonly DependencyProperty ScaleProperty =
        DependencyProperty.Register("Scale", typeof(string), typeof(ImageBasedChannel), new PropertyMetadata("1.0000,1.0000", new PropertyChangedCallback(ScalePropertyChanged)));

    /// <summary>
    /// Turns a Scale change into one undoable action covering both axes. Both the old and the new
    /// string must parse, otherwise nothing is sent.
    /// </summary>
    public static void ScalePropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
        ImageBasedChannel instance = sender as ImageBasedChannel;

        if(instance != null) {
            string oldScale = (string)e.OldValue;
            string newScale = (string)e.NewValue;
            Point oldScaleAsPoint = new Point();
            Point newScaleAsPoint = new Point();

            if(ExtensionMethods.ReadJsonString(oldScale, out oldScaleAsPoint) && ExtensionMethods.ReadJsonString(newScale, out newScaleAsPoint)) {

                // round for ignore a little difference
                oldScaleAsPoint.X = Math.Round(oldScaleAsPoint.X, 4);
                oldScaleAsPoint.Y = Math.Round(oldScaleAsPoint.Y, 4);

                newScaleAsPoint.X = Math.Round(newScaleAsPoint.X, 4);
                newScaleAsPoint.Y = Math.Round(newScaleAsPoint.Y, 4);

                // Example: an old value of 1.00001 and a new value of 1.00004 both round to
                // 1.0000, so the change is dropped and no action is recorded.
                if(oldScaleAsPoint != newScaleAsPoint) {
                    string actionPath = instance.ActionPath + ".scale";
                    string actionDescription = instance.ActionDescription + " Scale";

                    // While direct actions are off (during ReadState, or before it first runs),
                    // the property keeps the new string but no action is sent.
                    if(instance.DirectActionsEnabled && !string.IsNullOrEmpty(actionPath) && !string.IsNullOrEmpty(actionDescription)) {
                        
                        // Moves the sliders to the rounded value so they match what is recorded.
                        instance.SetScale(newScaleAsPoint);

                        // Used only for the description. For example, 1.5 and 2 add " to
                        // 1.500,2.000" with N3 in the current culture. The action values
                        // themselves go through ToJsonString.
                        string valString = newScaleAsPoint.X.ToString("N3", CultureInfo.CurrentCulture) + "," + newScaleAsPoint.Y.ToString("N3", CultureInfo.CurrentCulture);
                        actionDescription += " to " + valString;

                        SceneManager.HandleInput(actionPath, oldScaleAsPoint.ToJsonString(false), newScaleAsPoint.ToJsonString(false), actionDescription, instance);
                    }
                }
            }
         }
    }

    /// <summary>
    /// Holds the lock so that the two slider updates don't each fire nsScale_ValueChanged and write
    /// a half-updated Scale.
    /// </summary>
    private void SetScale(Point point) {
        using(new Locker(inputLock)) {
            nsScaleU.Value = point.X;
            nsScaleV.Value = point.Y;
        }
    }

    public string Offset {
        get { return (string)GetValue(OffsetProperty); }
        set { SetValue(OffsetProperty, value); }
    }

    /// <summary>
    /// The default is no shift on either axis.
    /// </summary>
    public static readonly DependencyProperty OffsetProperty =
        DependencyProperty.Register("Offset", typeof(string), typeof(ImageBasedChannel), new PropertyMetadata("0.0000,0.0000", new PropertyChangedCallback(OffsetPropertyChanged)));

    /// <summary>
    /// Follows the same flow as ScalePropertyChanged, applied to the offset pair under the
    /// ".offset" path.
    /// </summary>
    public static void OffsetPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
        ImageBasedChannel instance = sender as ImageBasedChannel;

        if(instance != null) {
            string oldOffset = (string)e.OldValue;
            string newOffset = (string)e.NewValue;
            Point oldOffsetAsPoint = new Point();
            Point newOffsetAsPoint = new Point();

            if(ExtensionMethods.ReadJsonString(oldOffset, out oldOffsetAsPoint) && ExtensionMethods.ReadJsonString(newOffset, out newOffsetAsPoint)) {

                // round for ignore a little difference
                oldOffsetAsPoint.X = Math.Round(oldOffsetAsPoint.X, 4);
                oldOffsetAsPoint.Y = Math.Round(oldOffsetAsPoint.Y, 4);

                newOffsetAsPoint.X = Math.Round(newOffsetAsPoint.X, 4);
                newOffsetAsPoint.Y = Math.Round(newOffsetAsPoint.Y, 4);

                if(oldOffsetAsPoint != newOffsetAsPoint) {
                    string actionPath = instance.ActionPath + ".offset";
                    string actionDescription = instance.ActionDescription + " Offset";

                    if(instance.DirectActionsEnabled && !string.IsNullOrEmpty(actionPath) && !string.IsNullOrEmpty(actionDescription)) {
                        instance.SetOffset(newOffsetAsPoint);

                        string valString = newOffsetAsPoint.X.ToString("N3", CultureInfo.CurrentCulture) + "," + newOffsetAsPoint.Y.ToString("N3", CultureInfo.CurrentCulture);
                        actionDescription += " to " + valString;

                        SceneManager.HandleInput(actionPath, oldOffsetAsPoint.ToJsonString(false), newOffsetAsPoint.ToJsonString(false), actionDescription, instance);
                    }
                }
            }
        }
    }

    private void SetOffset(Point point) {
        using(new Locker(inputLock)) {
            nsOffsetU.Value = point.X;
            nsOffsetV.Value = point.Y;
        }
    }

    /// <summary>
    /// On a background channel, both "background" and "hdri" become "hdri". Every other mode, and
    /// every mode on a channel that is not a background channel, passes through unchanged.
    /// </summary>
    public string VirtualMode(string actualMode) {
        if(IsBackgroundChannel) {
            if(actualMode == "hdri" || actualMode == "background") {
                return "hdri";
            }
        }

        return actualMode;
    }

    /// <summary>
    /// True for "hdri", and also for "background" on a background channel.
    /// </summary>
    public bool NeedsHdriUI(string mode) {
        return VirtualMode(mode) == "hdri";
    }

    /// <summary>
    /// Loads a state into the controls without recording any actions. It returns at once if the
    /// lock is already held, and it keeps direct actions off until the end. A null state only
    /// switches DirectActionsEnabled off and back on.
    /// </summary>
    public void ReadState(ImageBasedChannelState state) {
        if(inputLock.IsLocked) {
            return;
        }

        using(new Locker(inputLock)) {
            DirectActionsEnabled = false;

            if(state != null) {
                nsScaleU.Value = state.scale.X;
                nsScaleV.Value = state.scale.Y;
                nsOffsetU.Value = state.offset.X;
                nsOffsetV.Value = state.offset.Y;
                // Scale and Offset follow the sliders, so a later slider move records the loaded
                // values as its old values.
                Scale = state.scale.ToJsonString(false);
                Offset = state.offset.ToJsonString(false);
                nsIntensity.Value = state.intensity;
                chbScreenMapping.IsChecked = state.screen_map;
                // If assigning FileName raises FileNameChanged, that handler's switch to "hdri" is
                // overwritten when the stored mode is set two lines below.
                tbPath.FileName = state.file;
                tbPath.Text = state.file.file;
                // The stored mode passes through VirtualMode, so a background channel whose stored
                // mode is "background" shows "hdri".
                cbMode.SetSelectedItemByTag(VirtualMode(state.mode));
                // Runs after both the file and the mode are set, because the enabled state depends
                // on both.
                ResolvePathState();
            }

            DirectActionsEnabled = true;
        }
    }

    /// <summary>
    /// Copies the controls back into the state. The mode written is the selected item's tag, so a
    /// "background" that VirtualMode turned into "hdri" is written back as "hdri".
    /// </summary>
    public void WriteState(ImageBasedChannelState state) {
        if(state != null) {
            state.scale = new Point(nsScaleU.Value, nsScaleV.Value);
            state.offset = new Point(nsOffsetU.Value, nsOffsetV.Value);
            state.intensity = nsIntensity.Value;
            state.screen_map = chbScreenMapping.IsChecked;
            state.file = tbPath.FileName;
            cbMode.GetSelectedItemTag(ref state.mode);
        }
    }

    public bool DirectActionsEnabled {
        get { return _directActionsEnabled; }
        set {
            _directActionsEnabled = value;

            // Scale and offset sliders are not toggled here; their edits reach the scene through
            // the Scale and Offset properties, which record no action while this is off.
            nsIntensity.IsActiveActionSource = value;
            chbScreenMapping.IsActiveActionSource = value;
            tbPath.IsActiveActionSource = value;
            cbMode.IsActiveActionSource = value;
        }
    }

    /// <summary>
    /// Only logs the request name.
    /// </summary>
    public void ProcessRequest(string name, JsonObject json) {
        SceneManager.DebugOut("name: " + name);
    }

    /// <summary>
    /// Handles replies, acting only on names that end in ".file". It reads a FileName from the
    /// reply's "data" member and shows it in the file box.
    /// </summary>
    public void ProcessResponse(string name, JsonObject json) {
        SceneManager.DebugOut("name: " + name);

        if(json != null && !string.IsNullOrEmpty(name)) {
            if(name.EndsWith(".file")) {
                FileName file = new FileName();
                file.ReadJsonObject(json.Get<JsonObject>("data"));
                tbPath.FileName = file;
            }
        }
    }

    /// <summary>
    /// Shared re-entry guard. It is held while code sets slider values or the Scale and Offset
    /// properties, and the slider handlers and ReadState check it so they skip re-entry.
    /// </summary>
    private Locker.Lock inputLock = new Locker.Lock();

    public ImageBasedChannel() {
        InitializeComponent();

        // Lets the XAML bind to this control's own properties, such as Header.
        this.LayoutRoot.DataContext = this;

        AddInputHandlers();
    }

    private void AddInputHandlers() {
        // Both sliders of a pair share one handler, because any change to either rebuilds the
        // whole "u,v" string.
        nsScaleU.ValueChanged += new RoutedPropertyChangedEventHandler<double>(nsScale_ValueChanged);
        nsScaleV.ValueChanged += new RoutedPropertyChangedEventHandler<double>(nsScale_ValueChanged);
        nsOffsetU.ValueChanged += new RoutedPropertyChangedEventHandler<double>(nsOffset_ValueChanged);
        nsOffsetV.ValueChanged += new RoutedPropertyChangedEventHandler<double>(nsOffset_ValueChanged);

        tbPath.FileNameChanged += new FileNameChangedEventHandler(tbPath_FileNameChanged);
        cbMode.SelectionChanged += new SelectionChangedEventHandler(cbMode_SelectionChanged);

        // Some setup waits for Loaded; see ImageBasedChannel_Loaded.
        Loaded += new RoutedEventHandler(ImageBasedChannel_Loaded);
    }

    private void ResolvePathState() {
        // The channel counts as enabled only when the first mode item is selected and the file is
        // valid. Transitions are animated only after the first load.
        VisualStateManager.GoToState(this, (cbMode.SelectedIndex == 0 && tbPath.FileName.valid) ? ChannelEnabledVisualState.Name : ChannelDisabledVisualState.Name, loaded);
    }

    private void tbPath_FileNameChanged(object sender, FileNameChangedEventArgs e) {
        // Choosing a valid file switches the mode to "hdri"; an invalid one leaves the mode as it
        // is.
        if(e.NewFileName.valid) {
            cbMode.SetSelectedItemByTag("hdri");
        }

        ResolvePathState();
    }

    private void cbMode_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        ResolvePathState();
    }

    /// <summary>
    /// Returns early when code made the change under the lock. Otherwise it builds Scale from both
    /// sliders in invariant culture; for example, 1.5 and 2 give "1.5,2". The Scale callback then
    /// decides whether to record an action.
    /// </summary>
    private void nsScale_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
        if(inputLock.IsLocked) {
            return;
        }

        using(new Locker(inputLock)) {
            Scale = nsScaleU.Value.ToString(CultureInfo.InvariantCulture) + "," + nsScaleV.Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Works the same way as nsScale_ValueChanged, but for the offset sliders.
    /// </summary>
    private void nsOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
        if(inputLock.IsLocked) {
            return;
        }

        using(new Locker(inputLock)) {
            Offset = nsOffsetU.Value.ToString(CultureInfo.InvariantCulture) + "," + nsOffsetV.Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    private void ImageBasedChannel_Loaded(object sender, RoutedEventArgs e) {
        // Runs its body only on the first Loaded event. It collapses the third mode item on
        // background channels, applies the screen-mapping state for the current
        // IsBackgroundChannel, and resolves the path state without transitions before setting
        // loaded.
        if(!loaded) {
            ComboBoxItem bkg = cbMode.Items[2] as ComboBoxItem;
            if(bkg!=null) {
                bkg.Visibility = IsBackgroundChannel ? Visibility.Collapsed : Visibility.Visible;
            }

            VisualStateManager.GoToState(this, (IsBackgroundChannel) ? ShowScreenMappingVisualState.Name : HideScreenMappingVisualState.Name, false);

            ResolvePathState();

            loaded = true;
        }
    }
}
}
