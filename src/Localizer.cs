using System;
using System.Collections.Generic;
using UnityEngine;

public class Localizer {

	/// <summary>
	/// In the order of the language grids, which cast their index straight to it.
	/// </summary>
	public enum Language { en, jp, Simplified_Chinese, Traditional_Chinese, ko, Chinese = Simplified_Chinese }

	// The strings file of each language, in the order of Language
	private static string[] fileNames = { "en", "jp", "zh-cn", "zh-tw", "ko" };

	private static Dictionary<string, Dictionary<string, string>> content;
	private static Language contentLanguage;

	public static Dictionary<string, GUISkin> Skins = new Dictionary<string, GUISkin>() {
		{ "main", new GUISkin() },
		{ "thinkgear", new GUISkin() }
	};

	/// <summary>
	/// The stored language, English while none is stored.
	/// </summary>
	public static Language appLanguage {
		get { return (Language)PlayerPrefs.GetInt("language", (int)Language.en); }
	}

	public static bool isFirstTimeLoading {
		get { return !PlayerPrefs.HasKey("language"); }
	}

	/// <summary>
	/// Content[section][key], read from the strings file of the language in use.
	/// </summary>
	public static Dictionary<string, Dictionary<string, string>> Content {
		get {
			if( content == null || contentLanguage != appLanguage ) Load(appLanguage);
			return content;
		}
	}

	public static void SetLanguage (Language language) {
		PlayerPrefs.SetInt("language", (int)language);
		GameHelper.SendMessageToAll("OnLanguageChanged", null, SendMessageOptions.DontRequireReceiver);
	}

	public static void ResetLanguage () {
		PlayerPrefs.DeleteKey("language");
		GameHelper.SendMessageToAll("OnLanguageChanged", null, SendMessageOptions.DontRequireReceiver);
	}

	// Plain "[section]" lines and "key=value" lines
	private static void Load (Language language) {
		TextAsset strings = Resources.Load("Localization/" + fileNames[(int)language]) as TextAsset;
		Dictionary<string, string> section = null;

		content = new Dictionary<string, Dictionary<string, string>>();
		foreach( string line in strings.text.Split('\n') ) {
			string row = line.Trim();
			int separator = row.IndexOf('=');

			if( row.StartsWith("[") && row.EndsWith("]") ) {
				section = new Dictionary<string, string>();
				content[row.Substring(1, row.Length - 2)] = section;
			}
			else if( separator > 0 ) section[row.Substring(0, separator)] = row.Substring(separator + 1);
		}
		contentLanguage = language;
	}
}
