/*
 * Keeps a Color dependency property in step with three HSV sliders, a named-colour list and a
 * numbered-colour chooser, and passes each change of Color to a shared ActionSource, which may
 * turn it into an undoable action. Every input ends by setting Color. The property-changed
 * callback then refreshes the name label and the sliders, and only after that reports the change.
 * The hsv lock keeps the sliders and Color from feeding back into each other. Executed or undone
 * actions reach Color through the apply delegate given to the ActionSource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;

namespace BRINOFEN.UI
{
    /// <summary>
    /// Carries a chosen colour to a handler; SelectedColor is set only by the constructor.
    /// </summary>
    public class ColorChangedEventArgs : EventArgs
    {
        public ColorChangedEventArgs(Color selectedColor)
        {
            SelectedColor = selectedColor;
        }

        public Color SelectedColor { get; private set; }
    }

    /// <summary>
    /// Picks a colour by hue, saturation and value, from the named colours or from the numbered
    /// colours; shows it as a swatch with its name. A change of Color is an action.
    /// </summary>
    public partial class ColorPicker : UserControl, IActionSource, IActionTarget
    {
        /// <summary>
        /// Its apply delegate writes a restored value back into Color, and it keeps that write from
        /// being reported as a new action.
        /// </summary>
        private readonly Controls.ActionSource source;

        /// <summary>Held while the HSV sliders and Color are put in step, so neither sets the other back.</summary>
        private Locker.Lock hsvLock = new Locker.Lock();

        /// <summary>
        /// The default is White. WPF runs ColorPropertyChanged only when the value really differs,
        /// so setting an equal colour makes no action.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(ColorPicker), new PropertyMetadata(Colors.White, ColorPropertyChanged));

        public ColorPicker()
        {
            InitializeComponent();
            // The layout's bindings resolve against the picker's own properties.
            LayoutRoot.DataContext = this;
            source = new Controls.ActionSource(this, value => Color = (Color)value);

            slHue.ValueChanged += hsv_ValueChanged;
            slSaturation.ValueChanged += hsv_ValueChanged;
            slValue.ValueChanged += hsv_ValueChanged;
            cbNamedColors.SelectionChanged += cbNamedColors_SelectionChanged;
            numberedColorChooser.SelectedColorChanged += (sender, e) => Color = e.SelectedColor;

            // The default value raises no property-changed callback, so the label and sliders are
            // filled once here.
            ShowColor();
        }

        public bool IsActiveActionSource { get { return source.IsActive; } set { source.IsActive = value; } }
        public string ActionPath { get { return source.Path; } set { source.Path = value; } }
        public string ActionDescription { get { return source.Description; } set { source.Description = value; } }
        public void OnActionExecuted(IAction action) { source.Executed(action); }
        public void OnActionUnExecuted(IAction action) { source.UnExecuted(action); }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        private static void ColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)sender;
            picker.ShowColor();
            // The control shows the new colour before the action is made; values applied by an
            // executed action are dropped inside ActionSource.Changed.
            picker.source.Changed(e.OldValue, e.NewValue);
        }

        private void ShowColor()
        {
            string name;
            // Named colours are tried before numbered ones; with no match in either, the label is
            // empty.
            lblColorName.Text = (NamedColor.GetColorName(Color, out name) || NumberedColor.GetColorName(Color, out name)) ? name : string.Empty;

            // When the change came from the sliders, the lock is already held, so the sliders keep
            // the values the user set.
            if (!hsvLock.IsLocked)
            {
                using (new Locker(hsvLock))
                {
                    // Without the lock, setting slHue would run hsv_ValueChanged with the new hue
                    // but the old saturation and value, and write a wrong Color mid-update.
                    Hsv hsv = new Hsv(Color);
                    slHue.Value = hsv.H;
                    slSaturation.Value = hsv.S;
                    slValue.Value = hsv.V;
                }
            }
        }

        private void hsv_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!hsvLock.IsLocked)
            {
                // Whichever slider moved, the colour is built from all three current values.
                using (new Locker(hsvLock))
                    Color = new Hsv(slHue.Value, slSaturation.Value, slValue.Value).ToColor();
            }
        }

        private void cbNamedColors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is null when the selection is cleared, and Color is then left unchanged.
            NamedColor named = cbNamedColors.SelectedItem as NamedColor;
            if (named != null)
                Color = named.Color;
        }
    }
}
