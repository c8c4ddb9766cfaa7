/*
 * WPF converters that pick a themed image for a control from the colour of a bound background
 * brush. Most of them compare the brush colour with opaque grey 238,238,238 through
 * ToolUtility.CompareARgb. A match gives the Light image and any other colour gives the Dark
 * image. The four button converters also take IsEnabled and IsMouseOver and choose a Disabled,
 * Click or Default variant. Every Convert builds a new BitmapImage from a ConstDefinition URI on
 * each call. Every ConvertBack throws, so these converters only work in one-way bindings.
 */
#region using
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DravoTo.Views;
#endregion

namespace DravoTo.Models {
	/// <summary>
	/// Picks the button image for the "write to SYROVO" button from three bound values: values[0] is
	/// the background brush, values[1] is IsEnabled and values[2] is IsMouseOver. The light set is
	/// used only when the background is exactly opaque grey 238,238,238. Every other colour gets
	/// the dark set.
	/// </summary>
	public class WriteToSYROVOButtonImageConverter : IMultiValueConverter {
		/// <summary>
		/// MultiBinding calls this whenever any of the three bound values changes. The result comes
		/// from two choices: first the colour decides between the Light and Dark sets, then the
		/// enabled and hover state decides the variant inside that set.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			// This first image is kept only when values[0] is not a SolidColorBrush. In every
			// other case one of the branches below replaces it.
			var image = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButton_Light_Default));

			// The as-cast gives null for a missing brush, for a gradient or image brush, and for
			// DependencyProperty.UnsetValue. All of these skip the branches and return the light
			// default image.
			var background = values[0] as SolidColorBrush;

			if(background != null) {
				// values[1] and values[2] must be boxed bools. Any other value, including
				// UnsetValue from a binding that has not resolved, makes these casts throw.
				var isEnabled = (bool)values[1];
				var isMouseOver = (bool)values[2];

				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					// The disabled state is checked before hover. For example, IsEnabled false
					// with IsMouseOver true gives the Disabled image, not the Click image.
					if(!isEnabled) {
						image = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButton_Light_Disabled));
					} else {
						// The Click image is used for hover. Pressing the button has no separate
						// input here.
						if(isMouseOver) {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButton_Light_Click));
						} else {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButton_Light_Default));
						}
					}
				} else {
					// The dark set uses the same priority: disabled first, then hover, then
					// default.
					if(!isEnabled) {
						image = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButton_Dark_Disabled));
					} else {
						if(isMouseOver) {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButton_Dark_Click));
						} else {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButton_Dark_Default));
						}
					}
				}
			}

			return image;
		}

		/// <summary>
		/// This throws, so the MultiBinding must be one-way. A two-way binding would raise
		/// NotImplementedException as soon as the target pushed a value back.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Uses the same three inputs and the same choice order as the SYROVO button converter, but
	/// with the help menu image set. values[0] is the background brush, values[1] is IsEnabled and
	/// values[2] is IsMouseOver.
	/// </summary>
	public class HelpMenuButtonImageConverter : IMultiValueConverter {
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			var image = new BitmapImage(new Uri(ConstDefinition.UrlForHelpMenu_Light_Default));

			// If the brush is not a SolidColorBrush, the light default help image is returned and
			// the two bool values are never read.
			var background = values[0] as SolidColorBrush;

			if(background != null) {
				var isEnabled = (bool)values[1];
				var isMouseOver = (bool)values[2];

				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					// A disabled menu gets the Disabled image whatever the hover state is.
					if(!isEnabled) {
						image = new BitmapImage(new Uri(ConstDefinition.UrlForHelpMenu_Light_Disabled));
					} else {
						if(isMouseOver) {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForHelpMenu_Light_Click));
						} else {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForHelpMenu_Light_Default));
						}
					}
				} else {
					if(!isEnabled) {
						image = new BitmapImage(new Uri(ConstDefinition.UrlForHelpMenu_Dark_Disabled));
					} else {
						if(isMouseOver) {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForHelpMenu_Dark_Click));
						} else {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForHelpMenu_Dark_Default));
						}
					}
				}
			}

			return image;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Uses the same three-input image choice, applied to the undo button's image set.
	/// </summary>
	public class UndoButtonImageConverter : IMultiValueConverter {
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			var image = new BitmapImage(new Uri(ConstDefinition.UrlForUndoButton_Light_Default));

			var background = values[0] as SolidColorBrush;

			// The bool casts below run only when values[0] is a SolidColorBrush. So a missing
			// brush cannot make them throw, but a brush with a non-bool state value can.
			if(background != null) {
				var isEnabled = (bool)values[1];
				var isMouseOver = (bool)values[2];

				// Only the grey 238,238,238 background counts as light; every other brush colour
				// falls to the dark set.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					if(!isEnabled) {
						image = new BitmapImage(new Uri(ConstDefinition.UrlForUndoButton_Light_Disabled));
					} else {
						if(isMouseOver) {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForUndoButton_Light_Click));
						} else {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForUndoButton_Light_Default));
						}
					}
				} else {
					if(!isEnabled) {
						image = new BitmapImage(new Uri(ConstDefinition.UrlForUndoButton_Dark_Disabled));
					} else {
						if(isMouseOver) {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForUndoButton_Dark_Click));
						} else {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForUndoButton_Dark_Default));
						}
					}
				}
			}

			return image;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Uses the same three-input image choice, applied to the go-back-to-start-page button's image
	/// set.
	/// </summary>
	public class GoBackToStartPageButtonImageConverter : IMultiValueConverter {
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			var image = new BitmapImage(new Uri(ConstDefinition.UrlForGobackToStartPageButton_Light_Default));

			var background = values[0] as SolidColorBrush;

			if(background != null) {
				var isEnabled = (bool)values[1];
				var isMouseOver = (bool)values[2];

				// Example: a grey 238,238,238 background, enabled and not hovered, gives the light
				// default image. The same state on any other colour gives the dark default image.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					if(!isEnabled) {
						image = new BitmapImage(new Uri(ConstDefinition.UrlForGobackToStartPageButton_Light_Disabled));
					} else {
						if(isMouseOver) {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForGobackToStartPageButton_Light_Click));
						} else {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForGobackToStartPageButton_Light_Default));
						}
					}
				} else {
					if(!isEnabled) {
						image = new BitmapImage(new Uri(ConstDefinition.UrlForGobackToStartPageButton_Dark_Disabled));
					} else {
						if(isMouseOver) {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForGobackToStartPageButton_Dark_Click));
						} else {
							image = new BitmapImage(new Uri(ConstDefinition.UrlForGobackToStartPageButton_Dark_Default));
						}
					}
				}
			}

			return image;
		}

		/// <summary>
		/// Throws, so this converter works only in one-way bindings.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Single-value converter: value is the background brush, and the result is the light or dark
	/// "please click assign key" image.
	/// </summary>
	public class PleaseClickAssignKeyImage_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// This light image is returned when value is not a SolidColorBrush.
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.PleaseClickAssignKeyImage_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					// This assigns the same URI as the initial image. So both a matching grey and
					// a non-brush input end up with the light image.
					ret = new BitmapImage(new Uri(ConstDefinition.PleaseClickAssignKeyImage_Light));
				} else {
					// Any SolidColorBrush whose colour differs from grey 238,238,238 selects the
					// dark image, including a grey with a different alpha value.
					ret = new BitmapImage(new Uri(ConstDefinition.PleaseClickAssignKeyImage_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Picks the light or dark "please click virtual key" image from the background brush, using
	/// the same single-brush rule as the assign-key converter.
	/// </summary>
	public class PleaseClickVirtualKeyImage_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.PleaseClickVirtualKeyImage_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.PleaseClickVirtualKeyImage_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.PleaseClickVirtualKeyImage_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Unlike the other single-value converters, the bound value here is a KeymapPage, not a brush.
	/// The colour is read from that page's BlackKeyboardBackground element.
	/// </summary>
	public class Assign_FnKey_Image_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Assign_FnKey_Light));

			// If the value is not a KeymapPage, the light Fn key image is returned.
			KeymapPage page = value as KeymapPage;
			if(page != null) {
				// BlackKeyboardBackground.Background must be a SolidColorBrush. This brush is not
				// null-checked before its Color is read on the next line.
				SolidColorBrush background = page.BlackKeyboardBackground.Background as SolidColorBrush;

				// The converter runs only when the bound KeymapPage value itself changes. A later
				// change to the page's background does not call it again through this binding.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Assign_FnKey_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Assign_FnKey_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Picks the light or dark processing-keyboard image from the background brush.
	/// </summary>
	public class Processing_Keyboard_Image_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// A non-brush input leaves this light image in place.
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Processing_Keyboard_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Processing_Keyboard_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Processing_Keyboard_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Picks the light or dark loading image shown during processing, from the background brush.
	/// </summary>
	public class Processing_Loading_Image_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Processing_Loading_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				// A grey 238,238,238 background gives the light loading image; every other brush
				// colour gives the dark one.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Processing_Loading_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Processing_Loading_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Picks the light or dark dip switch cover image from the background brush.
	/// </summary>
	public class Dipswitch_Cover_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.DipswitchCover_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				// The light branch repeats the default URI, so only a non-grey SolidColorBrush
				// changes the result.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.DipswitchCover_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.DipswitchCover_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Picks the light or dark dip switch compare image from the background brush.
	/// </summary>
	public class Dipswitch_Compare_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.DipswitchCompare_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				// The same grey 238,238,238 test as the other single-value converters decides
				// light or dark.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.DipswitchCompare_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.DipswitchCompare_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Picks the light or dark dip switch red bar image from the background brush.
	/// </summary>
	public class Dipswitch_RedBar_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_RedBar_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				// A non-brush value or a grey match gives the light red bar image; any other
				// colour gives the dark one.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_RedBar_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_RedBar_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// The converters for dip switch numbers 1 to 6 share one body and differ only in which
	/// numbered red image pair they return.
	/// </summary>
	public class Dipswitch_Number_1_Red_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_1_Red_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				// Light image on grey 238,238,238, dark image on any other SolidColorBrush colour.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_1_Red_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_1_Red_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Number 2 red image pair, chosen by the same grey test.
	/// </summary>
	public class Dipswitch_Number_2_Red_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_2_Red_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_2_Red_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_2_Red_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Number 3 red image pair, chosen by the same grey test.
	/// </summary>
	public class Dipswitch_Number_3_Red_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_3_Red_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_3_Red_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_3_Red_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Number 4 red image pair, chosen by the same grey test.
	/// </summary>
	public class Dipswitch_Number_4_Red_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_4_Red_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_4_Red_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_4_Red_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Number 5 red image pair, chosen by the same grey test.
	/// </summary>
	public class Dipswitch_Number_5_Red_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_5_Red_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_5_Red_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_5_Red_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Number 6 red image pair, chosen by the same grey test.
	/// </summary>
	public class Dipswitch_Number_6_Red_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_6_Red_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_6_Red_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Number_6_Red_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Picks the light or dark "go to" image for the compare view from the background brush.
	/// </summary>
	public class Compare_GoTo_Image_Converter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.Compare_GoTo_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				// A grey match gives the light image; any other brush colour gives the dark image.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.Compare_GoTo_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.Compare_GoTo_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Chooses the combobox drop-down icon from two values: values[0] is the background brush and
	/// values[1] is a bool state. Unlike the other converters, it tests against grey 204,204,204,
	/// and the bool flips which icon is used.
	/// </summary>
	public class DropDownIconStateConverter : IMultiValueConverter {
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			// When values[0] is not a SolidColorBrush, the light icon is returned and values[1] is
			// not read.
			var image = new BitmapImage(new Uri(ConstDefinition.ComboboxDropDownIcon_Light));

			var background = values[0] as SolidColorBrush;

			if(background != null) {
				// values[1] must be a boxed bool, otherwise this cast throws.
				var state = (bool)values[1];

				// On grey 204,204,204, state false gives the dark icon and state true gives the
				// light icon.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 204, 204, 204))) {
					if(!state) {
						image = new BitmapImage(new Uri(ConstDefinition.ComboboxDropDownIcon_Dark));
					} else {
						image = new BitmapImage(new Uri(ConstDefinition.ComboboxDropDownIcon_Light));
					}
				} else {
					// On any other colour the mapping is reversed. For example, a white background
					// with state false gives the light icon, and with state true it gives the dark
					// icon.
					if(!state) {
						image = new BitmapImage(new Uri(ConstDefinition.ComboboxDropDownIcon_Light));
					} else {
						image = new BitmapImage(new Uri(ConstDefinition.ComboboxDropDownIcon_Dark));
					}
				}
			}

			return image;
		}

		/// <summary>
		/// Throws, so the MultiBinding must be one-way.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Picks the light or dark update-result link icon from the background brush, using the grey
	/// 238,238,238 test.
	/// </summary>
	public class UpdateResultLinkImageConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.UpdateResultLinkIcon_Light));

			SolidColorBrush background = value as SolidColorBrush;
			if(background != null) {
				// A non-brush input or a grey match gives the light icon; any other colour gives
				// the dark icon.
				if(ToolUtility.CompareARgb(background.Color, Color.FromArgb(255, 238, 238, 238))) {
					ret = new BitmapImage(new Uri(ConstDefinition.UpdateResultLinkIcon_Light));
				} else {
					ret = new BitmapImage(new Uri(ConstDefinition.UpdateResultLinkIcon_Dark));
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
