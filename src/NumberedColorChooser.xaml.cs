/*
 * A user control that fills its combo box with small clickable color squares, grouped under labels
 * by the thousands part of each color's key, and raises SelectedColorChanged with the clicked
 * color. The constructor hooks Loaded and DropDownOpened; the first Loaded builds all items once,
 * and each opening of the drop-down recolors the group frames from the current application
 * resources. Each square carries its NumberedColor in Tag so the click handler can read it back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using BRINOFEN.Common;
using BRINOFEN.UI;
using BRINOFEN.UI.Controls;

namespace BRINOFEN
{
	public partial class NumberedColorChooser : UserControl
	{
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register(
			  "Text",
			  typeof(string),
			  typeof(NumberedColorChooser),
			  null);
	  
	  public string Text
	  {
		get { return GetValue(TextProperty) as string; }
		set { SetValue(TextProperty, value); }
	  }
		public NumberedColorChooser()
		{
			InitializeComponent();
			// Binding the layout root to the control itself lets the XAML bind to properties such
			// as Text.
			LayoutRoot.DataContext = this;
			AddInputHandlers();
		}
		
		/// <summary>
		/// Loaded can fire again when the control is re-added to the visual tree, so this flag
		/// keeps the items from being built twice.
		/// </summary>
		private bool loaded = false;
		
		/// <summary>Adds all of the input controls' event handlers.</summary>
		private void AddInputHandlers()
		{
			cbColors.DropDownOpened += new EventHandler(cbColors_DropDownOpened);
			Loaded += new RoutedEventHandler(NumberedColorChooser_Loaded);
		}
		/// <summary>
		/// Holds every group frame made during loading so DropDownOpened can restyle them; the
		/// first panel has no frame and is not in this list.
		/// </summary>
		List<Border> borders = new List<Border>();
		
		private void cbColors_DropDownOpened(object sender, EventArgs e)
		{
		  
		  var brush = (SolidColorBrush)Application.Current.Resources["DropDownBackground"];
		  var backgroundColor = brush.Color;
		  var borderColor = brush.Color;
		  // Both colors share the resource's RGB: the fill is partly transparent (alpha 200 of
		  // 255) while the edge is opaque.
		  backgroundColor.A = 200;
		  borderColor.A = 255;	
		  foreach(var b in borders)
		  {
			b.Background = new SolidColorBrush(backgroundColor);
			b.BorderBrush = new SolidColorBrush(borderColor);
		  }
		}

		/// <summary>Initializes the control after it is loaded for the first time.</summary>
		private void NumberedColorChooser_Loaded(object sender, RoutedEventArgs e)
		{
			if (!loaded)
			{
				loaded = true;
				
				int group = 0;
				// Colors that come before the first 1000 group go into this unlabeled panel.
				var wp = new WrapPanel() { HorizontalAlignment = HorizontalAlignment.Stretch };
				
				cbColors.Items.Add(wp);
				foreach (var nc in NumberedColor.NumberedColors)
				{
					var c = nc.Value;
					
					// A group starts when the key's thousands floor is exactly 1000 above the
					// current group. For example, with group 0, key 1005 gives 1000 - 0 = 1000 and
					// opens group 1000, and key 2003 then opens group 2000.
					if ((nc.Key - (nc.Key % 1000) - group) == 1000)
					{
						group = nc.Key - (nc.Key % 1000);

						var label = new Border();
						{
						label.Background = new SolidColorBrush(Color.FromArgb(1,0,0,0));
							// The first group label gets no top padding; later ones get 4 to
							// separate them from the frame above.
							if (group == 1000)
							{
								label.Padding = new Thickness(4, 0, 0, 2);
							}
							else
							{
								label.Padding = new Thickness(4, 4, 0, 2);
							}
							var tb = new TextBlock();
							{
								tb.FontSize = 12;
								tb.FontStyle = FontStyles.Italic;
								tb.Text = group.ToString();
								tb.Foreground = ((SolidColorBrush)Application.Current.Resources["LabelText"]);
							}
							label.Child = tb;
						}
						
						
						cbColors.Items.Add(label);
						var border = new Border();
						{							
							borders.Add(border);
							border.BorderThickness = new Thickness(1);
							border.CornerRadius = new CornerRadius(2);
							// Later squares go into this new panel until the next group starts.
							wp = new WrapPanel() { MaxWidth = 140.0 };
							border.Child = wp;
							
						}
						cbColors.Items.Add(border);
					}

					var rect = new Rectangle();
					{
						// The click handler casts Tag back to NumberedColor.
						rect.Tag = c;
						rect.Width = 15.0;
						rect.Height = 15.0;
						rect.Fill = new SolidColorBrush(c.Color);
						rect.Margin = new Thickness(1.0);
						rect.RadiusX = 1.0;
						rect.RadiusY = 1.0;
						rect.StrokeThickness = 0.0;
						rect.Cursor = Cursors.Hand;
					}
					ToolTipService.SetToolTip(rect, c.Code);	
					wp.Children.Add(rect);

					rect.MouseLeftButtonUp += new MouseButtonEventHandler(rect_MouseLeftButtonUp);
				}
			}
		}
		
		private EventHandler<ColorChangedEventArgs> selectedColorChanged;
		public event EventHandler<ColorChangedEventArgs> SelectedColorChanged
		{
			add { selectedColorChanged += value; }
			remove { selectedColorChanged -= value; }
		}
		
		private void rect_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// With no subscribers a click does nothing.
			if (selectedColorChanged != null)
			{
				Rectangle rect = sender as Rectangle;
				if(rect != null)
				{
					if(rect.Tag is NumberedColor)
					{
						NumberedColor c = (NumberedColor)rect.Tag;
						selectedColorChanged(this, new ColorChangedEventArgs(c.Color));
					}
				}		
			}
		}
	}
}
