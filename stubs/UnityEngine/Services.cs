// Stand-in for the Unity engine: time, screen, input, application, player preferences and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
	public static int frameCount { get; internal set; }
}

public static class Screen {
	public static int width { get; private set; } = 1024;
	public static int height { get; private set; } = 640;
	public static bool fullScreen { get; set; }
	public static bool showCursor { get; set; } = true;
	/// <summary>
	/// Always 1920 by 1080 here, whatever the display; Unity reports the monitor's real resolution.
	/// </summary>
	public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
	public static void SetResolution(int width, int height, bool fullscreen)
	{
		Screen.width = width;
		Screen.height = height;
		fullScreen = fullscreen;
	}
	internal static void Reset() { SetResolution(1024, 640, false); showCursor = true; }
}

public enum KeyCode {
	None, Escape, BackQuote, M, UpArrow, DownArrow, RightArrow, LeftArrow
}

public static class Input {
	// The mouse in screen pixels, y from the bottom.
	public static Vector3 mousePosition { get { return new Vector3(Engine.MousePosition.x, Screen.height - Engine.MousePosition.y, 0); } }
	public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
	public static bool GetKeyDown(string name) { return GetKeyDown(Code(name)); }
	/// <summary>
	/// Only button 0 can read as pressed here; Unity also reports the right and middle buttons.
	/// </summary>
	public static bool GetMouseButton(int button) { return button == 0 && Engine.pressed; }

	static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode> {
		{ "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow },
		{ "`", KeyCode.BackQuote }
	};

	// A KeyCode name (any case) or a Unity key name: "left", "escape", "m", "`".
	internal static KeyCode Code(string name)
	{
		string n = name.Trim().ToLowerInvariant();
		if (names.TryGetValue(n, out KeyCode k)) return k;
		if (n.All(char.IsLetterOrDigit) && !char.IsDigit(n[0]) && Enum.TryParse(n, true, out k)) return k;
		throw new ArgumentException("Input Key named: " + name + " is unknown");
	}
}

public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

public static class Application {
	public static int targetFrameRate = 60;
	public static int loadedLevel { get; internal set; } = -1;
	public static string loadedLevelName { get; internal set; } = "";
	public static RuntimePlatform platform
	{
		get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
	}
	public static void Quit() { Engine.QuitRequested = true; }
	public static void LoadLevel(int index) { Engine.RequestLoad(index); }
	public static void LoadLevel(string name) { Engine.RequestLoad(Engine.Levels.FindIndex(l => l.name == name)); }
}

// Kept in the text file Engine.PrefsFile, a line a key: key=value.
public static class PlayerPrefs {
	static Dictionary<string, string> values;
	static Dictionary<string, string> Values { get { if (values == null) Load(); return values; } }

	internal static void Load()
	{
		values = new Dictionary<string, string>();
		if (File.Exists(Engine.PrefsFile))
			foreach (string line in File.ReadAllLines(Engine.PrefsFile)) {
				int i = line.IndexOf('=');
				if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
			}
	}

	static void Save()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsFile)));
		File.WriteAllLines(Engine.PrefsFile, Values.Select(p => p.Key + "=" + p.Value));
	}

	public static bool HasKey(string key) { return Values.ContainsKey(key); }
	public static void DeleteKey(string key) { Values.Remove(key); Save(); }
	public static void DeleteAll() { Values.Clear(); Save(); }
	/// <summary>
	/// Every change is written to the file at once, where Unity keeps changes in memory until
	/// PlayerPrefs.Save or quitting.
	/// </summary>
	public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
	public static int GetInt(string key, int defaultValue = 0)
	{
		return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
	}
}

public static class Debug {
	/// <summary>
	/// Writes to standard error, where Unity writes to its console and log file.
	/// </summary>
	public static void Log(object message) { Console.Error.WriteLine(message == null ? "Null" : message.ToString()); }
}

}
