// Stand-in for the Unity engine (UnityEngine): a plain object model and player loop with no
// rendering and no physics, holding only what the game's scripts, the host and the tests use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		/// <summary>
		/// Two live objects count as equal only when they are the same reference, so this hash
		/// agrees with the operators above. It does not agree with them for a destroyed object,
		/// which equals null.
		/// </summary>
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// In this stub, Destroy queues only GameObjects and ignores a component passed alone.
		/// Unity, given a component, removes that component from its object.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject go) PlayerLoop.destroyQueue.Add(go);
		}

		/// <summary>
		/// This stub has an empty body, unlike Unity, where the object is kept when a new scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }

		public static T FindObjectOfType<T>() where T : Object {
			return PlayerLoop.Active().SelectMany(go => go.components).OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Clones the object's GameObject tree with its components and their fields; references to
		/// objects inside the tree point at their clones. Awake runs on the active clones.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			foreach (var pair in map) {
				if (pair.Key is Transform transform) {
					((Transform)pair.Value).localPosition = transform.localPosition;
					((Transform)pair.Value).localScale = transform.localScale;
				} else if (pair.Key is Component) {
					// Every field, Behaviour.enabled too, but not MonoBehaviour's run state: a clone wakes and starts anew.
					for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType) {
						if (type == typeof(MonoBehaviour)) continue;
						// This stub copies every writable instance field, private ones too. Unity
						// copies only the serialized fields.
						foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly)) {
							field.SetValue(pair.Value, MapValue(field.GetValue(pair.Key), map));
						}
					}
				}
			}
			clone.active = source.active;
			if (clone.activeInHierarchy) PlayerLoop.Awaken(clone);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var clone = new GameObject(source.name) { tag = source.tag, active = parent != null && source.active };
			clone.transform.parent = parent;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component component in source.components.Skip(1)) {
				var copy = (Component)Activator.CreateInstance(component.GetType());
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[component] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, clone.transform, map);
			return clone;
		}

		static object MapValue(object value, Dictionary<Object, Object> map) {
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			PlayerLoop.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			active = value;
			if (activeInHierarchy) PlayerLoop.Awaken(this);
		}

		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : class {
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component {
			var component = Activator.CreateInstance<T>();
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy) PlayerLoop.Awaken(this);
			return component;
		}

		/// <summary>Calls the named method, private too, on every behaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) PlayerLoop.Call(behaviour, methodName, value);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return PlayerLoop.Active().Where(go => go.tag == tag).ToArray();
		}

		public static GameObject FindWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>Calls the method after the delay in game time, even while the object is inactive.</summary>
		public void Invoke(string methodName, float time) {
			PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, due = Time.time + time, order = PlayerLoop.invokes.Count });
		}

		public void CancelInvoke() {
			PlayerLoop.invokes.RemoveAll(i => i.owner == this);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component {
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent {
			get { return mParent; }
			set {
				if (mParent != null) mParent.children.Remove(this);
				// Setting the parent here keeps localPosition, so the world position moves with
				// the new parent. Unity's parent setter keeps the world position and changes the
				// local one instead.
				mParent = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Vector3 position {
			// The stub only adds the parents' positions and ignores their scale and rotation.
			// Unity applies both.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object other) { return other is Rect r && this == r; }
		public override int GetHashCode() { return (x, y, width, height).GetHashCode(); }
		public override string ToString() { return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")"; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		internal static KeyCode pressed;
		public static bool GetKeyDown(KeyCode key) { return pressed == key; }
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float time;
	}

	public static class Screen {
		public static int width = 1000;
		public static int height = 500;
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	public class Camera : Behaviour {
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize = 5f;

		public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		/// <summary>Orthographic projection: the camera's position lands on the centre of its rect.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			float pixelsPerUnit = Screen.height * rect.height / (2f * orthographicSize);
			Vector3 offset = position - transform.position;
			return new Vector3(Screen.width * (rect.x + rect.width / 2f) + offset.x * pixelsPerUnit, Screen.height * (rect.y + rect.height / 2f) + offset.y * pixelsPerUnit, offset.z);
		}
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider { }

	public class Renderer : Component {
		Material mMaterial;
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float value) ? value : 0f; }
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object { }

	public static class AudioListener {
		public static float volume = 1f;
	}

	/// <summary>The audio device prints each clip it plays; nothing plays at volume 0.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		public void Play() { Sound(clip, loop ? " (loop)" : ""); }
		/// <summary>
		/// This stub's Stop has an empty body, whereas Unity stops the clip that is playing.
		/// </summary>
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { Sound(clip, ""); }

		static void Sound(AudioClip clip, string suffix) {
			if (clip != null && AudioListener.volume > 0f) Console.WriteLine("Sound: " + clip.name + suffix);
		}
	}

	public class ParticleEmitter : Component {
		public bool emit;
		public void Emit() { Console.WriteLine("Particles: " + name); }
	}

	public static class Resources {
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The path has no extension: a .png gives a Texture2D of the file's size, a .txt a TextAsset.</summary>
		public static Object Load(string path) {
			string directory = Path.GetDirectoryName(Path.Combine(folder, path));
			string file = Directory.Exists(directory) ? Directory.GetFiles(directory, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			if (file.EndsWith(".png")) {
				byte[] header = new byte[24];
				using (FileStream stream = File.OpenRead(file)) stream.ReadExactly(header);
				return new Texture2D(BigEndian(header, 16), BigEndian(header, 20)) { name = Path.GetFileName(path) };
			}
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		static int BigEndian(byte[] bytes, int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }
	}

	/// <summary>Kept in a JSON file, so a later start sees what an earlier one saved.</summary>
	public static class PlayerPrefs {
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		static Dictionary<string, string> data;

		static Dictionary<string, string> Data {
			get { return data ?? (data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>()); }
		}

		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out string value) ? value : defaultValue; }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue; }
		public static void SetInt(string key, int value) { Data[key] = value.ToString(); }
		public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Data)); }
		/// <summary>Drops what was not saved, as a closed program does.</summary>
		internal static void Reload() { data = null; }
	}

	/// <summary>
	/// The player loop for the host and the tests: each frame runs Start, Update, LateUpdate, the
	/// due Invokes, then the destroys.
	/// </summary>
	public static class PlayerLoop {
		public const float frameTime = 1f / 64f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Invocation {
			public MonoBehaviour owner;
			public string method;
			public float due;
			public int order;
		}

		/// <summary>Every live GameObject, active or not.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		internal static IEnumerable<GameObject> Active() { return objects.Where(go => go.activeInHierarchy).ToList(); }

		public static void PressKey(KeyCode key) { Input.pressed = key; }

		public static void Run(float seconds) {
			for (int frames = (int)Math.Round(seconds / frameTime); frames > 0; frames--) Step();
		}

		public static void Step() {
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			List<Action> actions = nextFrame.ToList();
			nextFrame.Clear();
			actions.ForEach(action => action());
			List<MonoBehaviour> behaviours = Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Runs(b))) {
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Runs(b))) Call(behaviour, "Update");
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Runs(b))) Call(behaviour, "LateUpdate");
			Invocation due;
			while ((due = invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ThenBy(i => i.order).FirstOrDefault()) != null) {
				invokes.Remove(due);
				if (due.owner != null) Call(due.owner, due.method);
			}
			Input.pressed = KeyCode.None;
			DestroyQueued();
		}

		static bool Runs(MonoBehaviour behaviour) {
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy && !destroyQueue.Any(go => IsUnder(behaviour.gameObject, go));
		}

		static bool IsUnder(GameObject go, GameObject root) {
			for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject == root) return true;
			return false;
		}

		static void DestroyQueued() {
			while (destroyQueue.Count > 0) {
				GameObject root = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (root.destroyed) continue;
				List<GameObject> tree = objects.Where(go => IsUnder(go, root)).ToList();
				foreach (GameObject go in tree) {
					go.destroyed = true;
					objects.Remove(go);
					go.components.ForEach(c => c.destroyed = true);
				}
				foreach (MonoBehaviour behaviour in tree.SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.awoken)) Call(behaviour, "OnDestroy");
				invokes.RemoveAll(i => i.owner.destroyed);
				root.transform.parent = null;
			}
		}

		/// <summary>Empties the scene and resets the engine, as a new start of the program does.</summary>
		public static void Clear() {
			objects.ForEach(go => { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); });
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			nextFrame.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			Input.pressed = KeyCode.None;
			PlayerPrefs.Reload();
			Unibiller.Reset();
			ChartboostSDK.Chartboost.Reset();
		}

		/// <summary>Runs Awake once on each behaviour that is now active in the tree.</summary>
		internal static void Awaken(GameObject root) {
			foreach (MonoBehaviour behaviour in root.components.OfType<MonoBehaviour>().ToList()) {
				if (!behaviour.awoken && root.activeInHierarchy) {
					behaviour.awoken = true;
					Call(behaviour, "Awake");
				}
			}
			foreach (Transform child in root.transform.children.ToList()) if (child.gameObject.activeInHierarchy) Awaken(child.gameObject);
		}

		internal static void Call(MonoBehaviour behaviour, string name, object argument = null) {
			Type type = behaviour.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method)) {
				for (Type t = type; method == null && t != null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[(type, name)] = method;
			}
			if (method == null) return;
			try {
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
