/*
 * Wraps CheckBox so that its bool? IsChecked reads as a plain bool, with null counting as
 * unchecked. Each IsChecked change goes both to its own IsCheckedChanged event and to a shared
 * ActionSource, which may turn it into an action. Values restored by executed or undone actions
 * come back through the apply delegate and are not reported as new actions.
 */
using System.Windows;
using System.Windows.Controls;
using BRINOFEN.ObjectModel.Actions;

namespace BRINOFEN.UI.Controls
{
    /// <summary>A check box with a plain bool IsChecked whose changes are actions.</summary>
    public class CustomCheckBox : CheckBox, IActionSource, IActionTarget
    {
        private readonly ActionSource source;

        public CustomCheckBox()
        {
            source = new ActionSource(this, value => IsChecked = (bool)value);
        }

        public bool IsActiveActionSource { get { return source.IsActive; } set { source.IsActive = value; } }
        public string ActionPath { get { return source.Path; } set { source.Path = value; } }
        public string ActionDescription { get { return source.Description; } set { source.Description = value; } }
        public void OnActionExecuted(IAction action) { source.Executed(action); }
        public void OnActionUnExecuted(IAction action) { source.UnExecuted(action); }

        public event DependencyPropertyChangedEventHandler IsCheckedChanged;

        /// <summary>
        /// This hides the base property, so code holding the box as a CheckBox still sees bool?. An
        /// indeterminate null reads as false.
        /// </summary>
        public new bool IsChecked
        {
            get { return base.IsChecked == true; }
            set { base.IsChecked = value; }
        }

        /// <summary>The state's value for the box: "specific" when checked, "app" when not.</summary>
        public string ActionIsCheckedString
        {
            get { return IsChecked ? "specific" : "app"; }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsCheckedProperty)
            {
                if (IsCheckedChanged != null)
                    IsCheckedChanged(this, e);

                // Both values are reduced to bool, so a change from null to false is still passed
                // on, as false to false.
                source.Changed((bool?)e.OldValue == true, (bool?)e.NewValue == true);
            }
        }
    }
}
