/*
 * An attached property that, when set on a TextBlock to a property name, binds the block's Text to
 * that property through a converter that shortens the text until it fits the block's Width. The
 * converter measures trial strings in a scratch TextBlock with the same font settings.
 */
namespace BRINOFEN.UI.Components
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;

	public static class EllipsisBehavior
	{
		public static readonly DependencyProperty EllipsisTextPropertyNameProperty = DependencyProperty.RegisterAttached("EllipsisTextPropertyName", typeof(string), typeof(EllipsisBehavior), new PropertyMetadata(null, OnEllipsisTextChanged));

		private static void OnEllipsisTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var textBlock = d as TextBlock;
			string propertyName = e.NewValue as string;
			// Setting the property on anything other than a TextBlock, or to null, changes
			// nothing.
			if (textBlock != null && e.NewValue is string)
			{
				ConfigureEllipsis(textBlock, propertyName);
			}
		}

		private static void ConfigureEllipsis(TextBlock textBlock, string propertyName)
		{
			// The binding has no Source, so the path is resolved against the text block's
			// DataContext.
			var binding = new Binding() { Converter = new EllipsisTextConverter(textBlock), Path = new PropertyPath(propertyName) };
			textBlock.SetBinding(TextBlock.TextProperty, binding);
		}

		/// <summary>
		/// Handles truncating ellipsis
		/// </summary>
		private class EllipsisTextConverter : IValueConverter
		{
			private readonly TextBlock _textBlock;

			public EllipsisTextConverter(TextBlock textBlock)
			{
				_textBlock = textBlock;
			}

			public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				// A zero Width is treated as no limit and the value is passed through.
				if (_textBlock.Width == 0)
				{
					return value;
				}

				string text = value as string;
				if (text != null)
				{
					var testBlock = new TextBlock() { Text = text, FontFamily = _textBlock.FontFamily, FontSize = _textBlock.FontSize, FontStretch = _textBlock.FontStretch, FontStyle = _textBlock.FontStyle, FontWeight = _textBlock.FontWeight };
					int i = 0;
					bool appendEllipsis = false;
					do
					{
						// The first pass measures the full text; each later pass drops one more
						// trailing character and adds "...". For "abcdef" that gives "abcdef",
						// then "abcde...", then "abcd...", and so on.
						testBlock.Text = text.Substring(0, text.Length - i) + (appendEllipsis ? "..." : "");
						testBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
						
						i++;
						appendEllipsis = (i > 0);
					} while (i < text.Length && testBlock.DesiredSize.Width > _textBlock.Width);

					return testBlock.Text;
				}

				return value;
			}

			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}


		public static string GetEllipsisTextPropertyName(DependencyObject obj)
		{
			return (string)obj.GetValue(EllipsisTextPropertyNameProperty);
		}

		public static void SetEllipsisTextPropertyName(DependencyObject obj, string text)
		{
			obj.SetValue(EllipsisTextPropertyNameProperty, text);
		}

		public static void ClearEllipsisTextPropertyName(DependencyObject obj)
		{
			obj.ClearValue(EllipsisTextPropertyNameProperty);
		}
	}
}
