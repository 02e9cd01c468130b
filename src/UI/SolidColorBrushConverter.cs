/*
 * One-way WPF value converter that turns a Color into a new SolidColorBrush for binding;
 * converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BRINOFEN.UI
{
    public class SolidColorBrushConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is null or is not a boxed Color makes this cast throw.
            Color c = (Color)value;
            return new SolidColorBrush(c);
        }
		
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("MX.UI.SolidColorBrushConverter: Only OneWay Binding is supported.");
        }
        #endregion
    }
}
