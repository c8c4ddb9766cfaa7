// Stand-in for MahApps.Metro's MetroWindow (MahApps.Metro.Controls), which no package registry serves.
// It is a plain Window with the standard caption, whose close button follows the system menu.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
	public class MetroWindow : Window
	{
		public static readonly DependencyProperty IsCloseButtonEnabledProperty =
			DependencyProperty.Register("IsCloseButtonEnabled", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

		/// <summary>
		/// Whether the caption's close button can be pressed.
		/// </summary>
		public bool IsCloseButtonEnabled
		{
			get { return (bool)this.GetValue(IsCloseButtonEnabledProperty); }
			set { this.SetValue(IsCloseButtonEnabledProperty, value); }
		}
	}
}
