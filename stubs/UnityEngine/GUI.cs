// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; each element becomes a line of
// Engine.Screen, and the controls answer the input queued through Engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {

public static class GUI {
	static GUISkin current;
	static readonly GUISkin defaultSkin = new GUISkin();
	internal static List<string> lines = new List<string>();
	public static int depth;
	public static Color color;
	public static Matrix4x4 matrix;
	public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

	// The state each OnGUI call starts with.
	internal static void Begin()
	{
		depth = 0;
		current = null;
		color = Color.white;
		matrix = Matrix4x4.identity;
		lines = new List<string>();
	}

	internal static void Show(string line) { if (color.a > 0) lines.Add(line); }
	internal static string Text(string s) { return (s ?? "").Trim().Replace("\r", "").Replace("\n", "\\n"); }
	internal static void ShowTexture(Texture t)
	{
		int angle = (int)Math.Round(matrix.angle);
		if (t) Show("texture: " + t.name + (angle != 0 ? " angle " + angle : ""));
	}
	/// <summary>
	/// A control counts as clicked when its trimmed text equals the queued click, wherever it is,
	/// and only the first such control in the frame takes the click. Unity tests the mouse position
	/// against the control's rect instead.
	/// </summary>
	internal static bool Clicked(string s)
	{
		if (Engine.click == null || Text(s) != Engine.click) return false;
		Engine.click = null;
		return true;
	}
	internal static int Grid(int selected, string[] texts)
	{
		for (int i = 0; i < texts.Length; i++)
			if (Clicked(texts[i])) {
				selected = i;
				break;
			}
		Show("grid: " + string.Join(" | ", texts.Select((t, i) => (i == selected ? "*" : "") + Text(t))));
		return selected;
	}

	public static void Label(Rect position, string text) { Show("label: " + Text(text)); }
	/// <summary>
	/// The style is ignored here, so it changes neither the line shown nor any size.
	/// </summary>
	public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
	public static void Label(Rect position, Texture image) { ShowTexture(image); }
	public static void DrawTexture(Rect position, Texture image) { ShowTexture(image); }
	public static bool Button(Rect position, string text) { Show("button: " + Text(text)); return Clicked(text); }
	public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return Grid(selected, texts); }
}

public sealed class GUILayoutOption {}

// Layout groups and sizes are not laid out: only the elements' order counts.
public static class GUILayout {
	public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
	public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	public static void BeginVertical(params GUILayoutOption[] options) {}
	public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) {}
	public static void EndVertical() {}
	public static void BeginHorizontal(params GUILayoutOption[] options) {}
	public static void EndHorizontal() {}
	public static void BeginArea(Rect screenRect) {}
	public static void EndArea() {}
	public static void FlexibleSpace() {}
	public static void Space(float pixels) {}

	public static void Label(string text, params GUILayoutOption[] options) { GUI.Show("label: " + GUI.Text(text)); }
	public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(text); }
	public static void Label(Texture image, params GUILayoutOption[] options) { GUI.ShowTexture(image); }
	public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(new Rect(), text); }
	public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(new Rect(), content.text); }
	public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return GUI.Grid(selected, texts); }

	public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
	{
		if (GUI.Clicked(text)) value = !value;
		GUI.Show("toggle: [" + (value ? "x" : " ") + "] " + GUI.Text(text));
		return value;
	}

	public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, -1, options); }
	public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
	{
		if (Engine.typed != null) {
			text = maxLength >= 0 && Engine.typed.Length > maxLength ? Engine.typed.Substring(0, maxLength) : Engine.typed;
			Engine.typed = null;
		}
		GUI.Show("textfield: " + text);
		return text;
	}

	public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
	{
		if (Engine.slide.HasValue) {
			value = Mathf.Clamp(Engine.slide.Value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
			Engine.slide = null;
		}
		GUI.Show("slider: " + value.ToString("0.00", CultureInfo.InvariantCulture));
		return value;
	}
}

public static class GUIUtility {
	public static void RotateAroundPivot(float angle, Vector2 pivot)
	{
		GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one) * Matrix4x4.RotateZ(angle)
			* Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
	}
}

public class GUIStyleState {
	public Texture2D background;
}

public class GUIStyle {
	public string name = "";
	public GUIStyleState normal = new GUIStyleState();
	public GUIStyleState hover = new GUIStyleState();
	public GUIStyle() {}
	public GUIStyle(string styleName) { name = styleName; }

	// An estimate: 20 pixels a line, about 8 pixels a character, wrapped at width.
	public float CalcHeight(GUIContent content, float width)
	{
		int count = 0;
		foreach (string line in (content.text ?? "").Split('\n'))
			count += Math.Max(1, (int)Math.Ceiling(line.Length * 8 / Math.Max(width, 8)));
		return count * 20;
	}
}

public class GUISkin : Object {
	readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
	// Skins are art: a style the skin lacks is made blank on first use.
	public GUIStyle GetStyle(string styleName)
	{
		// Unity's GetStyle logs a warning for a style the skin lacks and returns GUIStyle.none
		// instead of adding a blank style.
		if (!styles.TryGetValue(styleName, out GUIStyle s)) styles[styleName] = s = new GUIStyle(styleName);
		return s;
	}
}

public class GUIContent {
	public string text;
	public Texture image;
	public GUIContent(string text) { this.text = text; }
	public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
}

public enum EventType { MouseDown, Repaint, Layout, Used }

public class Event {
	public static Event current;
	public EventType type;
	public int button;
	public Vector2 mousePosition;
	public void Use() { type = EventType.Used; }
}

}
