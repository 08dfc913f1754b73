// Stand-in for the Unity engine: the host class that does the engine's part (levels, frames, input, what the
// GUI showed). Used by the start and the tests only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {

public static class Engine {
	public class Level {
		public string name;
		public Action build;
		public Level(string name, Action build) { this.name = name; this.build = build; }
	}

	public static List<Level> Levels = new List<Level>();
	// GUI pixels from the top left.
	public static Vector2 MousePosition;
	// What the last frame's OnGUI showed, a line an element.
	public static string Screen { get; private set; } = "";
	public static bool QuitRequested;
	public static string PrefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".eeg-headset-display", "PlayerPrefs.txt");

	internal class Invocation {
		internal MonoBehaviour owner;
		internal string method;
		internal float due, rate;
		internal bool cancelled;
	}

	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
	internal static List<Object> doomed = new List<Object>();
	internal static List<Invocation> invokes = new List<Invocation>();
	internal static List<Coroutine> coroutines = new List<Coroutine>();
	internal static bool inFrame;
	static List<MonoBehaviour> toAwake;
	static int? load;
	static double fixedTime;
	static bool quitSent;
	static readonly Dictionary<(System.Type, string, int), MethodInfo> methods = new Dictionary<(System.Type, string, int), MethodInfo>();

	static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
	static string nextClick, nextTyped;
	static float? nextSlide;
	static bool nextPress;
	internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
	internal static string click, typed;
	internal static float? slide;
	internal static bool pressed;

	public static void Key(string key) { nextKeys.Add(Input.Code(key)); }
	public static void Click(string text) { nextClick = text.Trim(); }
	public static void Type(string text) { nextTyped = text; }
	public static void Slide(float value) { nextSlide = value; }
	public static void Press() { nextPress = true; }

	public static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.prefab = true;
		return go;
	}

	public static void Run(float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0, wait;
		while (!QuitRequested) {
			int rate = Application.targetFrameRate;
			double next = last + (rate > 0 ? 1.0 / rate : 0);
			if (next > seconds) break;
			while ((wait = next - clock.Elapsed.TotalSeconds) > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			double now = clock.Elapsed.TotalSeconds;
			Frame((float)(now - last));
			last = now;
		}
	}

	public static void Frame(float dt)
	{
		inFrame = true;
		keys = nextKeys;
		nextKeys = new HashSet<KeyCode>();
		click = nextClick;
		typed = nextTyped;
		slide = nextSlide;
		pressed = nextPress;
		nextClick = nextTyped = null;
		nextSlide = null;
		nextPress = false;

		Time.frameCount++;
		Time.deltaTime = dt;
		Time.time += dt;
		foreach (MonoBehaviour mb in scripts.ToList())
			if (Runs(mb) && !mb.started) {
				mb.started = true;
				Call(mb, "Start");
			}

		for (fixedTime += dt; fixedTime >= 0.02 - 1e-6; fixedTime -= 0.02) {
			Time.deltaTime = 0.02f;
			Each("FixedUpdate");
			foreach (GameObject go in objects.ToList())
				if (go.Live) go.GetComponent<Rigidbody>()?.Step(0.02f);
		}
		Time.deltaTime = dt;
		Each("Update");

		foreach (Invocation i in invokes.ToList())
			while (!i.cancelled && Alive(i.owner) && Time.time >= i.due - 1e-5f) {
				if (i.rate > 0) i.due += i.rate;
				else i.cancelled = true;
				MethodInfo m = Method(i.owner.GetType(), i.method, 0);
				if (m != null) Call(i.owner, m, null);
				else Debug.Log("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		invokes.RemoveAll(i => i.cancelled || !Alive(i.owner));
		foreach (Coroutine c in coroutines.ToList()) {
			if (!Alive(c.owner)) c.done = true;
			else if (!c.done && c.Due) c.Step();
		}
		coroutines.RemoveAll(c => c.done);

		Each("LateUpdate");
		ShowGui();
		while (doomed.Count > 0) {
			List<Object> now = doomed.ToList();
			doomed.Clear();
			now.ForEach(DestroyNow);
		}
		if (QuitRequested && !quitSent) {
			quitSent = true;
			foreach (MonoBehaviour mb in scripts.ToList()) if (Alive(mb)) Call(mb, "OnApplicationQuit");
		}
		keys = new HashSet<KeyCode>();
		click = typed = null;
		slide = null;
		pressed = false;
		inFrame = false;
		if (load.HasValue) {
			int level = load.Value;
			load = null;
			Load(level);
		}
	}

	// OnGUI of each script; the lines are ordered back to front by GUI.depth (higher depth first), as drawn.
	static void ShowGui()
	{
		Event.current = new Event { type = pressed ? EventType.MouseDown : EventType.Repaint, mousePosition = MousePosition };
		List<(int depth, List<string> lines)> shown = new List<(int, List<string>)>();
		// OnGUI runs once a frame here, with one MouseDown or Repaint event. Unity calls it
		// several times a frame, at least once for a Layout event and once for a Repaint event.
		foreach (MonoBehaviour mb in scripts.ToList()) {
			MethodInfo m = Method(mb.GetType(), "OnGUI", 0);
			if (m == null || !Runs(mb) || !mb.started) continue;
			GUI.Begin();
			Call(mb, m, null);
			shown.Add((GUI.depth, GUI.lines));
		}
		Event.current = null;
		IEnumerable<string> texts = objects.Where(g => g.Live).SelectMany(g => g.components.OfType<GUIText>())
			.Where(t => t.enabled).Select(t => "guitext: " + GUI.Text(t.text));
		Screen = string.Join("\n", shown.OrderByDescending(s => s.depth).SelectMany(s => s.lines).Concat(texts));
	}

	static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.Live; }
	static bool Runs(MonoBehaviour mb) { return mb.enabled && Alive(mb); }

	static void Each(string name)
	{
		foreach (MonoBehaviour mb in scripts.ToList())
			if (mb.started && Runs(mb)) Call(mb, name);
	}

	static void Call(MonoBehaviour mb, string name)
	{
		MethodInfo m = Method(mb.GetType(), name, 0);
		if (m != null) Call(mb, m, null);
	}

	// Exceptions of scripts are logged, as Unity logs them, and the frame goes on.
	internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
	{
		try {
			if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
		}
		catch (TargetInvocationException e) {
			Debug.Log(e.InnerException);
		}
		catch (ArgumentException e) {
			Debug.Log(e);
		}
	}

	// The script's own method of that name (public or not) with at most maxParameters parameters.
	internal static MethodInfo Method(System.Type type, string name, int maxParameters)
	{
		if (methods.TryGetValue((type, name, maxParameters), out MethodInfo found)) return found;
		for (System.Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= maxParameters);
		return methods[(type, name, maxParameters)] = found;
	}

	// Awake at AddComponent, or after the builder when a level is being built; never in prefabs.
	internal static void Added(MonoBehaviour mb)
	{
		scripts.Add(mb);
		if (toAwake != null) toAwake.Add(mb);
		else if (mb.gameObject.Live) Call(mb, "Awake");
	}

	internal static void RequestLoad(int index)
	{
		if (inFrame) load = index;
		else Load(index);
	}

	static void Load(int index)
	{
		if (index < 0 || index >= Levels.Count) {
			Debug.Log("Level " + index + " couldn't be loaded because it is not in the level list");
			return;
		}
		foreach (GameObject go in objects.ToList())
			if (!go.destroyed && !go.Root.kept) DestroyNow(go);
		Application.loadedLevel = index;
		Application.loadedLevelName = Levels[index].name;
		List<MonoBehaviour> built = toAwake = new List<MonoBehaviour>();
		try {
			Levels[index].build();
		}
		finally {
			toAwake = null;
		}
		// No OnEnable follows Awake, here or in Added and Clone, unlike Unity, which calls
		// OnEnable right after Awake on each enabled script.
		foreach (MonoBehaviour mb in built) if (Alive(mb)) Call(mb, "Awake");
	}

	/// <summary>
	/// No OnDisable or OnDestroy is called on the scripts of what is destroyed, unlike Unity, which
	/// calls OnDestroy on them.
	/// </summary>
	internal static void DestroyNow(Object o)
	{
		if (o is GameObject go) {
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			go.transform.parent = null;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
		}
		else if (o is Component c) c.gameObject.components.Remove(c);
		if ((object)o != null) o.destroyed = true;
	}

	// Clones the object's GameObject with its components and children; references inside the copy are
	// remapped to the copy. Awake runs on the new scripts at once.
	internal static Object Clone(Object original, Vector3? position)
	{
		GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
		if (source == null) return original.Copy();
		Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		List<MonoBehaviour> created = new List<MonoBehaviour>();
		GameObject root = CloneTree(source, null, map, created);
		root.name = source.name + "(Clone)";
		root.transform.position = position ?? source.transform.position;
		foreach (Object copy in map.Values)
			for (System.Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue(copy) is Object v && map.TryGetValue(v, out Object mapped)) f.SetValue(copy, mapped);
		foreach (MonoBehaviour mb in created) if (Alive(mb)) Call(mb, "Awake");
		return map[original];
	}

	static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<MonoBehaviour> created)
	{
		GameObject go = new GameObject(source.name) { tag = source.tag };
		go.transform.parent = parent;
		go.transform.localPosition = source.transform.localPosition;
		go.transform.localScale = source.transform.localScale;
		map[source] = go;
		map[source.transform] = go.transform;
		foreach (Component c in source.components.Where(c => !(c is Transform))) {
			// The components are memberwise copies, so a list or array held in a field is shared
			// by the original and the clone. Unity's Instantiate gives the clone its own copy of
			// serialized lists and arrays.
			Component copy = (Component)c.Copy();
			copy.gameObject = go;
			go.components.Add(copy);
			map[c] = copy;
			if (copy is MonoBehaviour mb) {
				mb.started = false;
				scripts.Add(mb);
				created.Add(mb);
			}
		}
		foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map, created);
		return go;
	}

	// For tests: back to a blank engine.
	public static void Reset()
	{
		foreach (GameObject go in objects) {
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}
		objects.Clear();
		scripts.Clear();
		doomed.Clear();
		invokes.Clear();
		coroutines.Clear();
		Levels.Clear();
		toAwake = null;
		load = null;
		fixedTime = 0;
		inFrame = quitSent = QuitRequested = false;
		Time.time = Time.deltaTime = 0;
		Time.frameCount = 0;
		nextKeys.Clear();
		keys.Clear();
		nextClick = nextTyped = click = typed = null;
		nextSlide = slide = null;
		nextPress = pressed = false;
		MousePosition = new Vector2();
		GUI.Begin();
		Event.current = null;
		Screen = "";
		UnityEngine.Screen.Reset();
		Application.targetFrameRate = 60;
		Application.loadedLevel = -1;
		Application.loadedLevelName = "";
		PlayerPrefs.Load();
	}
}

}
