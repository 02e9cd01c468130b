/*
 * Routed event arguments that carry a numeric value and an optional text, and the one-argument
 * constructor sets Info to an empty string.
 */
using System.Windows;

namespace BRINOFEN.UI
{
  public class ValueChangedEventArgs : RoutedEventArgs
  {
    public ValueChangedEventArgs(double selectedValue, string info)
    {
      SelectedValue = selectedValue;
      Info = info;
    }

    public ValueChangedEventArgs(double selectedValue) : this(selectedValue, string.Empty) { }

    public double SelectedValue { get; private set; }
    public string Info { get; private set; }
  }
}
