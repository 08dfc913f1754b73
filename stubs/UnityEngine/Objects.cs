// Stand-in for the Unity engine: objects, game objects and their components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	internal bool destroyed;
	string objectName;
	public virtual string name { get { return objectName; } set { objectName = value; } }

	static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
	public static implicit operator bool(Object o) { return !IsNull(o); }
	public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : (object)a == b; }
	public static bool operator !=(Object a, Object b) { return !(a == b); }

	internal Object Copy() { return (Object)MemberwiseClone(); }

	public static void Destroy(Object o)
	{
		if (Engine.inFrame) Engine.doomed.Add(o);
		else Engine.DestroyNow(o);
	}

	public static void DontDestroyOnLoad(Object o)
	{
		GameObject go = o is Component c ? c.gameObject : o as GameObject;
		// The root of the hierarchy is kept even when o sits under a parent. Unity's
		// DontDestroyOnLoad only works on root GameObjects and components on them.
		if (go != null) go.Root.kept = true;
	}

	public static Object[] FindObjectsOfType(Type type)
	{
		List<Object> found = new List<Object>();
		foreach (GameObject go in Engine.objects)
			if (go.Live) {
				if (type.IsInstanceOfType(go)) found.Add(go);
				found.AddRange(go.components.Where(type.IsInstanceOfType));
			}
		Object[] result = (Object[])System.Array.CreateInstance(type, found.Count);
		found.CopyTo(result);
		return result;
	}

	public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
	/// <summary>
	/// The rotation is ignored and the clone keeps the original's transform apart from its
	/// position, unlike Unity, which applies the rotation.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position); }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public enum PrimitiveType { Sphere, Cylinder, Cube, Plane }

public class GameObject : Object {
	internal List<Component> components = new List<Component>();
	internal bool prefab, kept;
	public string tag = "Untagged";
	public Transform transform { get; }

	public GameObject() : this("New Game Object") {}
	public GameObject(string name)
	{
		this.name = name;
		transform = new Transform { gameObject = this };
		components.Add(transform);
		Engine.objects.Add(this);
	}

	internal GameObject Root { get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject; } }
	// In the level: not destroyed and not (under) a prefab.
	internal bool Live { get { return !destroyed && !Root.prefab; } }

	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

	/// <summary>
	/// Names are compared whole, so a name with '/' only matches an object with exactly that name.
	/// Unity's Find reads '/' as a path through the hierarchy.
	/// </summary>
	public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.Live && g.name == name); }
	/// <summary>
	/// There is no tag list here: a tag that no object has gives null, unlike Unity, which throws
	/// for a tag that is not defined.
	/// </summary>
	public static GameObject FindWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.Live && g.tag == tag); }

	public static GameObject CreatePrimitive(PrimitiveType type)
	{
		GameObject go = new GameObject(type.ToString());
		// Only a Renderer is added. Unity also gives a primitive a mesh filter and a collider.
		go.AddComponent<Renderer>();
		return go;
	}

	public Component AddComponent(Type type)
	{
		Component c = (Component)Activator.CreateInstance(type);
		c.gameObject = this;
		components.Add(c);
		foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			if (GetComponent(r.type) == null) AddComponent(r.type);
		if (c is MonoBehaviour mb) Engine.Added(mb);
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

	public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
	public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

	public Component[] GetComponentsInChildren(Type type)
	{
		List<Component> found = components.Where(type.IsInstanceOfType).ToList();
		foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren(type));
		return found.ToArray();
	}
	public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

	public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
	public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
	public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
	public void SendMessage(string methodName, object value, SendMessageOptions options)
	{
		bool received = false;
		foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) {
			MethodInfo m = mb.destroyed ? null : Engine.Method(mb.GetType(), methodName, 1);
			if (m == null) continue;
			received = true;
			Engine.Call(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
		}
		if (!received && options == SendMessageOptions.RequireReceiver)
			Debug.Log("SendMessage " + methodName + " has no receiver!");
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
	public Transform transform { get { return gameObject.transform; } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
	public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
	public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
	public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
	public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
}

public class Behaviour : Component {
	/// <summary>
	/// Setting enabled calls no OnEnable or OnDisable, unlike Unity. Here it only decides whether
	/// Start, the update messages and OnGUI run.
	/// </summary>
	public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;

	public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time }); }
	public void InvokeRepeating(string methodName, float time, float repeatRate)
	{
		Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
	}
	public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == this && i.method == methodName && !i.cancelled); }
	public void CancelInvoke() { CancelInvoke(null); }
	public void CancelInvoke(string methodName)
	{
		foreach (Engine.Invocation i in Engine.invokes)
			if (i.owner == this && (methodName == null || i.method == methodName)) i.cancelled = true;
	}

	public Coroutine StartCoroutine(IEnumerator routine)
	{
		Coroutine c = new Coroutine { owner = this, routine = routine };
		if (c.Step()) Engine.coroutines.Add(c);
		return c;
	}
}

public sealed class Coroutine {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal bool done;
	int frame;
	float until;

	// Runs to the next yield; false once the routine has ended.
	internal bool Step()
	{
		try {
			done = !routine.MoveNext();
		}
		catch (Exception e) {
			Debug.Log(e);
			done = true;
		}
		frame = Time.frameCount;
		if (!done && routine.Current is WaitForSeconds w) until = Time.time + w.seconds;
		return !done;
	}

	internal bool Due
	{
		get
		{
			if (Time.frameCount <= frame) return false;
			object wait = routine.Current;
			return wait is WaitForSeconds ? Time.time >= until - 1e-5f : !(wait is Coroutine c) || c.done;
		}
	}
}

public sealed class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute {
	internal Type type;
	public RequireComponent(Type requiredComponent) { type = requiredComponent; }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute {}

public class Transform : Component {
	public Vector3 localPosition;
	public Vector3 localScale = Vector3.one;
	internal List<Transform> children = new List<Transform>();
	Transform parentTransform;

	/// <summary>
	/// The world position is the parent's world position plus the local position, down the chain.
	/// Parent rotation and scale play no part, unlike in Unity.
	/// </summary>
	public Vector3 position
	{
		get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
	}

	// Keeps the world position, as Unity does.
	public Transform parent
	{
		get { return parentTransform; }
		set
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
			position = world;
		}
	}
}

public class Rigidbody : Component {
	public float mass = 1;
	public Vector3 velocity;
	internal Vector3 force;
	public void AddForce(Vector3 f) { force += f; }

	internal void Step(float dt)
	{
		velocity += (new Vector3(0, -9.81f, 0) + force / mass) * dt;
		force = Vector3.zero;
		Vector3 p = transform.position + velocity * dt;
		// Bodies stop at y = 0 as if on a ground plane, with no collider needed. Unity only stops
		// a body where a collider is, and it also applies drag.
		if (p.y <= 0) {
			p.y = 0;
			if (velocity.y < 0) velocity.y = 0;
		}
		transform.position = p;
	}
}

public class Renderer : Component {
	public bool enabled { get; set; } = true;
	public Material material;
}

public class LineRenderer : Renderer {
	public Vector3[] positions = new Vector3[0];
	public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
	public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	/// <summary>
	/// Width and colours are dropped. Only the positions are kept.
	/// </summary>
	public void SetWidth(float start, float end) {}
	public void SetColors(Color start, Color end) {}
}

public class ParticleEmitter : Component {
	public bool emit = true;
	public void Emit(int count) {}
}

public class AudioClip : Object {
	public float length { get; }
	public AudioClip(string name, float length = 1) { this.name = name; this.length = length; }
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1;
	public bool loop;
	bool playing;
	float started, oneShotEnd = -1;

	public bool isPlaying
	{
		get { return Time.time < oneShotEnd || playing && clip != null && (loop || Time.time < started + clip.length); }
	}
	public void Play() { playing = true; started = Time.time; }
	public void Stop() { playing = false; oneShotEnd = -1; }
	public void PlayOneShot(AudioClip shot) { if (shot != null) oneShotEnd = Time.time + shot.length; }
}

public class Camera : Behaviour {
	public static Camera main
	{
		get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); }
	}
	public int pixelWidth { get { return Screen.width; } }
	// A plain mapping: 100 pixels a world unit around the screen centre, in front of the camera.
	public Vector3 ScreenToWorldPoint(Vector3 p)
	{
		return transform.position + new Vector3((p.x - Screen.width / 2f) / 100, (p.y - Screen.height / 2f) / 100, p.z);
	}
}

public class GUIText : Behaviour {
	public string text = "";
}

public class Font : Object {}
public class Material : Object {}

public class Texture : Object {
	public int width, height;
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class TextAsset : Object {
	public string text { get; internal set; }
}

public static class Resources {
	// Reads Resources/<path>.* beside the program as a TextAsset; null when there is none.
	public static Object Load(string path)
	{
		string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
		string dir = Path.GetDirectoryName(full);
		string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
		// Any matching file becomes a TextAsset, whatever its extension. Unity returns the asset's
		// own type. When several files match, the one whose path sorts first is used.
		return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
	}
}

}
