/*
 * Three WPF multi-value converters turn a brush and two boolean flags into a button image or a
 * text brush. Each one compares values[0], when it is a SolidColorBrush, with opaque #EEEEEE
 * through ToolUtility.CompareARgb to choose a light branch or a dark branch. It then reads
 * values[1] and values[2] to pick a state within that branch. The bindings are one-way only, since
 * every ConvertBack throws NotImplementedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static DravoTo.Models.KeyboardData;

namespace DravoTo.Models
{
	/// <summary>
	/// キーアサイン照会ボタン非活性時のイメージURLのコンバーター
	/// </summary>
	public class GotoKeymapButtonImageConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// This is the fallback when values[0] is not a SolidColorBrush, such as an unset
			// binding value. In that case the light default image is returned and values[1] and
			// values[2] are never read.
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.UrlForKeymapButton_Light_Default));

			if (values[0] is SolidColorBrush)
			{
				if (ToolUtility.CompareARgb((values[0] as SolidColorBrush).Color, Color.FromArgb(255, 238, 238, 238)))
				{
					// values[1] is tested before values[2], so a false values[1] gives the
					// Disabled image whatever values[2] holds. Both flags must be boxed bools, or
					// the cast throws. Example: brush #FFEEEEEE, values[1]=true and
					// values[2]=false give Light_Default.
					if ((bool)values[1] == false)
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForKeymapButton_Light_Disabled));
					}
					else if ((bool)values[2] == true)
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForKeymapButton_Light_Click));
					}
					else
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForKeymapButton_Light_Default));
					}
				}
				else
				{
					// Any other brush colour selects the Dark image set, using the same order of
					// flag tests.
					if ((bool)values[1] == false)
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForKeymapButton_Dark_Disabled));
					}
					else if ((bool)values[2] == true)
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForKeymapButton_Dark_Click));
					}
					else
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForKeymapButton_Dark_Default));
					}
				}
			}

			return ret;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}

	/// <summary>
	/// ファームアップ更新通知ボタン非活性時のイメージURLのコンバーター
	/// </summary>
	public class GotoFirmUpButtonImageConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// The selection logic is the same as in the keymap button converter, but it uses the
			// Firmup image constants.
			BitmapImage ret = new BitmapImage(new Uri(ConstDefinition.UrlForFirmupButton_Light_Default));

			if (values[0] is SolidColorBrush)
			{
				if (ToolUtility.CompareARgb((values[0] as SolidColorBrush).Color, Color.FromArgb(255, 238, 238, 238)))
				{
					if ((bool)values[1] == false)
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForFirmupButton_Light_Disabled));
					}
					else if ((bool)values[2] == true)
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForFirmupButton_Light_Click));
					}
					else
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForFirmupButton_Light_Default));
					}
				}
				else
				{
					if ((bool)values[1] == false)
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForFirmupButton_Dark_Disabled));
					}
					else if ((bool)values[2] == true)
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForFirmupButton_Dark_Click));
					}
					else
					{
						ret = new BitmapImage(new Uri(ConstDefinition.UrlForFirmupButton_Dark_Default));
					}
				}
			}

			return ret;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}


	/// <summary>
	/// キーアサインの後押し色変更のコンバーター
	/// </summary>
	public class ForegroundConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Mid grey (102,102,102) is returned only when values[0] is not a SolidColorBrush.
			SolidColorBrush ret = new SolidColorBrush(Color.FromRgb(102, 102, 102));

			if (values[0] is SolidColorBrush)
			{
				if (ToolUtility.CompareARgb((values[0] as SolidColorBrush).Color, Color.FromArgb(255, 238, 238, 238)))
				{
					// In the light branch, grey (204,204,204) is used only when both flags are
					// true; any other combination gives black.
					if ((bool)values[1] == true && (bool)values[2] == true)
					{
						ret = new SolidColorBrush(Color.FromRgb(204, 204, 204));
					}
					else
					{
						ret = new SolidColorBrush(Color.FromRgb(0, 0, 0));
					}
				}
				else
				{
					// In the dark branch, a false values[1] gives (204,204,204) regardless of
					// values[2]. With values[1] true, values[2] chooses dark grey (51,51,51) over
					// white. Example: true and false give white.
					if ((bool)values[1] == true)
					{
						if ((bool)values[2] == true)
						{
							ret = new SolidColorBrush(Color.FromRgb(51, 51, 51));
						}
						else
						{
							ret = new SolidColorBrush(Color.FromRgb(255, 255, 255));
						}
					}
					else
					{
						ret = new SolidColorBrush(Color.FromRgb(204, 204, 204));
					}
				}

				
			}


			return ret;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}


}
