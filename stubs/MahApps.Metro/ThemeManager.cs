// Stand-in for MahApps.Metro's ThemeManager (1.x API), which no package registry serves.
// Accents are resource dictionaries registered by name; a style change merges the accent and the
// base theme into the application's resources in place of the previous ones.
using System;
using System.Collections.Generic;
using System.Windows;

namespace MahApps.Metro
{
	public class Accent
	{
		public ResourceDictionary Resources { get; set; }
	}

	public class AppTheme
	{
		public ResourceDictionary Resources { get; set; }
	}

	public static class ThemeManager
	{
		private static readonly Dictionary<string, Accent> accents = new Dictionary<string, Accent>();

		private static readonly Dictionary<string, AppTheme> appThemes = new Dictionary<string, AppTheme>
		{
			{ "BaseLight", new AppTheme { Resources = new ResourceDictionary() } },
			{ "BaseDark", new AppTheme { Resources = new ResourceDictionary() } },
		};

		public static bool AddAccent(string name, Uri resourceAddress)
		{
			if (accents.ContainsKey(name))
			{
				return false;
			}
			accents[name] = new Accent { Resources = new ResourceDictionary { Source = resourceAddress } };
			return true;
		}

		public static Accent GetAccent(string accentName) => accents.TryGetValue(accentName, out var accent) ? accent : null;

		public static AppTheme GetAppTheme(string appThemeName) => appThemes.TryGetValue(appThemeName, out var theme) ? theme : null;

		public static void ChangeAppStyle(Application app, Accent newAccent, AppTheme newTheme)
		{
			var merged = app.Resources.MergedDictionaries;
			foreach (var accent in accents.Values)
			{
				merged.Remove(accent.Resources);
			}
			foreach (var theme in appThemes.Values)
			{
				merged.Remove(theme.Resources);
			}
			merged.Add(newAccent.Resources);
			merged.Add(newTheme.Resources);
		}
	}
}
