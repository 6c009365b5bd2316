// Stand-in for the localization package: texts read from Localization/<code>.txt files of "key=value" lines in the streaming assets.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = languageCode;
		}
	}

	/// <summary>
	/// Each language is one UTF-8 file, Localization/&lt;language code&gt;.txt under the streaming assets
	/// folder, with one "key=value" pair a line; the key ends at the first '='. Empty lines and lines
	/// starting with '#' are skipped.
	/// </summary>
	public class LanguageManager
	{
		private const string DefaultLanguage = "en-GB";

		private static LanguageManager instance;

		/// <summary>
		/// Created on first use with the default language loaded.
		/// </summary>
		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
					instance = new LanguageManager();
				return instance;
			}
		}

		private Dictionary<string, string> texts = new Dictionary<string, string>();

		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		private LanguageManager()
		{
			CurrentlyLoadedCulture = new SmartCultureInfo(DefaultLanguage);
			if (IsCultureSupported(DefaultLanguage))
				ChangeLanguage(DefaultLanguage);
			else
				Debug.LogError("LanguageManager: no language file for " + DefaultLanguage);
		}

		private static string LanguageFilePath(string languageCode)
		{
			return Path.Combine(Application.streamingAssetsPath, "Localization", languageCode + ".txt");
		}

		public bool IsCultureSupported(string languageCode)
		{
			return File.Exists(LanguageFilePath(languageCode));
		}

		/// <summary>
		/// An unsupported code logs an error and leaves the current language loaded.
		/// </summary>
		public void ChangeLanguage(string languageCode)
		{
			if (!IsCultureSupported(languageCode))
			{
				Debug.LogError("LanguageManager: language not supported: " + languageCode);
				return;
			}
			var loaded = new Dictionary<string, string>();
			foreach (var line in File.ReadAllLines(LanguageFilePath(languageCode)))
			{
				if (line.Length == 0 || line[0] == '#')
					continue;
				int separator = line.IndexOf('=');
				if (separator <= 0)
					continue;
				loaded[line.Substring(0, separator)] = line.Substring(separator + 1);
			}
			texts = loaded;
			CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
		}

		/// <summary>
		/// A missing key gives an empty string.
		/// </summary>
		public string GetTextValue(string key)
		{
			string value;
			if (key != null && texts.TryGetValue(key, out value))
				return value;
			return string.Empty;
		}

		/// <summary>
		/// The full keys that start with the category, for example "Item.Axe" for "Item.".
		/// </summary>
		public List<string> GetKeysWithinCategory(string category)
		{
			var keys = new List<string>();
			foreach (var key in texts.Keys)
			{
				if (key.StartsWith(category, System.StringComparison.Ordinal))
					keys.Add(key);
			}
			return keys;
		}
	}
}
