/*
 * A slider that reports each change of Value to a shared ActionSource and keeps its tool tip
 * showing the value with Units. An executed or undone action sets Value through the apply
 * delegate. That runs OnValueChanged like any other change, but the ActionSource drops the report.
 */
using System.Windows.Controls;
using BRINOFEN.ObjectModel.Actions;

namespace BRINOFEN.UI
{
    /// <summary>A slider whose value, shown with its units as the tool tip, changes as an action.</summary>
    public class NumericSlider : Slider, IActionSource, IActionTarget
    {
        private readonly Controls.ActionSource source;
        private string units = string.Empty;

        public NumericSlider()
        {
            source = new Controls.ActionSource(this, value => Value = (double)value);
            // The tool tip shows the starting value before any change.
            ShowValue();
        }

        public bool IsActiveActionSource { get { return source.IsActive; } set { source.IsActive = value; } }
        public string ActionPath { get { return source.Path; } set { source.Path = value; } }
        public string ActionDescription { get { return source.Description; } set { source.Description = value; } }
        public void OnActionExecuted(IAction action) { source.Executed(action); }
        public void OnActionUnExecuted(IAction action) { source.UnExecuted(action); }

        public string Units
        {
            get { return units; }
            set
            {
                units = value;
                ShowValue();
            }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            ShowValue();
            source.Changed(oldValue, newValue);
        }

        private void ShowValue()
        {
            // The value is rounded to three decimals: 1.23456 with units "mm" gives "1.235 mm".
            // With empty units, Trim removes the trailing space, so 2.5 shows as "2.5".
            ToolTip = (Value.ToString("0.###") + " " + units).Trim();
        }
    }
}
