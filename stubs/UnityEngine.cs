// Stand-in for the Unity engine: a plain frame loop with the members the game's scripts call,
// and a Host for the start and the tests to drive it. Not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }
	public enum SystemLanguage { English }

	public class Object
	{
		public string name;
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, anything else throws InvalidCastException, and
			// the rotation is ignored; Unity also clones components and applies the rotation.
			GameObject clone = Host.Clone((GameObject)original, null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			Host.Enable(clone);
			return clone;
		}
		/// <summary>
		/// Destroys at once, sends no OnDestroy and ignores anything but a GameObject; Unity
		/// destroys at the end of the frame, calls OnDestroy and can remove a single component.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject g = obj as GameObject;
			if (g == null || g.destroyed) return;
			if (Host.InScene(g)) foreach (Behaviour b in Host.Behaviours(g)) if (b.enabled) Host.Call(b, "OnDisable");
			foreach (GameObject c in g.All()) c.destroyed = true;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			Host.roots.Remove(g);
			Host.kept.Remove(g);
			Host.invokes.RemoveAll(i => i.behaviour.gameObject.destroyed);
		}
		public static void DontDestroyOnLoad(Object target) { Host.kept.Add((GameObject)target); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		public Transform transform;
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.roots.Add(this);
		}
		public static GameObject Find(string name) { return Host.Scene().FirstOrDefault(g => g.name == name); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : Component { return All().SelectMany(g => g.components).OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new()
		{
			// Only OnEnable is sent, and this stub never sends Awake; Unity calls Awake and then
			// OnEnable as the component is added.
			T c = new T { gameObject = this };
			components.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null && !Host.loading && Host.InScene(this)) Host.Call(b, "OnEnable");
			return c;
		}
		internal IEnumerable<GameObject> All()
		{
			yield return this;
			foreach (Transform t in transform.children.ToList()) foreach (GameObject g in t.gameObject.All()) yield return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public new string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Keeps localPosition, so the world position shifts with the new parent, and a
				// null parent throws; Unity keeps the world position and treats null as
				// unparenting.
				parentTransform = value;
				value.children.Add(this);
				Host.roots.Remove(gameObject);
			}
		}
		public Transform FindChild(string name) { return children.FirstOrDefault(t => t.name == name); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool started;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (!Host.loading && Host.InScene(gameObject)) Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Invocation { behaviour = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.behaviour == this && i.method == methodName); }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;
	}
	public class Collider2D : Component { }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public class Collision2D { public Collider2D collider; }

	public class Sprite : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }
	public class SpriteRenderer : Component { public Sprite sprite; }
	public class TextMesh : Component { public string text; public Font font; }
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("Playing " + clip.name + (loop ? " (loop)" : ""));
		}
	}

	public class GUIStyle { public int fontSize; }
	public class GUISkin { public GUIStyle button = new GUIStyle(), label = new GUIStyle(); }
	public static class GUI
	{
		static GUISkin current, standard = new GUISkin();
		public static GUISkin skin { get { return current ?? standard; } set { current = value; } }
		public static bool Button(Rect position, string text)
		{
			// The rect is ignored: a button counts as pressed when its text equals the tapped
			// text, and only the first button drawn with that text in a frame gets the tap.
			Host.drawn.Add("[" + text + "]");
			if (Host.tap != text) return false;
			Host.tap = null;
			return true;
		}
		public static void Label(Rect position, string text) { Host.drawn.Add(text); }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.key == key; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime stays fixed at 0.02 s, unlike Unity, where it changes every frame.
		/// </summary>
		public static float time, deltaTime = 0.02f;
	}
	public static class Network
	{
		public static double time { get { return Time.time + Host.pausedTime; } }
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static void LoadLevel(int index) { Host.levelToLoad = index; }
		public static void Quit() { Host.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Resources
	{
		public static Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			Object[] found;
			return assets.TryGetValue(path, out found) ? found.Where(systemTypeInstance.IsInstanceOfType).ToArray() : new Object[0];
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		/// <summary>
		/// Save does nothing and values live only in memory until Host.Reset; Unity writes them to
		/// disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active;
		/// <summary>
		/// With no platform activated, Active is null and these calls throw; Unity falls back to a
		/// default local platform.
		/// </summary>
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m == 0 ? zero : this / m; } }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		/// <summary>
		/// Prints only x and y, to two decimals; Unity's Vector3 also prints z.
		/// </summary>
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public struct Quaternion { public static Quaternion identity; }

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	// What Unity and the phone do around the scripts: the frame loop, level loading, input.
	public static class Host
	{
		internal class Invocation { public MonoBehaviour behaviour; public string method; public float due, repeat; }
		internal static List<GameObject> roots = new List<GameObject>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static List<Action> later = new List<Action>();
		internal static bool loading;
		internal static double pausedTime;
		internal static int? levelToLoad;
		static int frames;
		internal static KeyCode key;
		internal static string tap;
		public static List<Action> levels = new List<Action>();
		public static List<string> drawn = new List<string>();
		public static bool quit;

		// Starts afresh: no objects, no time, no saved preferences.
		public static void Reset()
		{
			roots.Clear(); kept.Clear(); invokes.Clear(); touching.Clear(); later.Clear(); levels.Clear(); drawn.Clear();
			PlayerPrefs.ints.Clear();
			Time.time = frames = 0; pausedTime = 0; levelToLoad = null; quit = false; Social.Active = null;
		}

		// A prefab: an object outside the scene, used only to be instantiated.
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			roots.Remove(g);
			return g;
		}

		public static GameObject Child(GameObject parent, string name)
		{
			GameObject g = new GameObject(name);
			g.transform.parent = parent.transform;
			return g;
		}

		// Runs an action at the start of the next frame.
		public static void Later(Action action) { later.Add(action); }

		public static void Frame()
		{
			Time.time = ++frames * Time.deltaTime;
			List<Action> now = later.ToList();
			later.Clear();
			foreach (Action a in now) a();
			Physics();
			foreach (Behaviour b in Behaviours(null))
			{
				if (!b.enabled) continue;
				if (!b.started) { b.started = true; Call(b, "Start"); }
				Call(b, "Update");
			}
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
				Call(i.behaviour, i.method);
			}
			drawn.Clear();
			// OnGUI runs once a frame, after Update; Unity calls it once for each GUI event, at
			// least for layout and repaint.
			foreach (Behaviour b in Behaviours(null)) if (b.enabled && b.started) Call(b, "OnGUI");
			key = KeyCode.None;
			tap = null;
			if (levelToLoad != null) Load(levelToLoad.Value);
		}

		public static void Run(float seconds) { for (float t = 0; t < seconds; t += Time.deltaTime) Frame(); }
		public static void Press(KeyCode pressed) { key = pressed; Frame(); }
		public static void Tap(string text) { tap = text; Frame(); }

		public static void Pause(float seconds)
		{
			foreach (Behaviour b in Behaviours(null)) Call(b, "OnApplicationPause", true);
			pausedTime += seconds;
			foreach (Behaviour b in Behaviours(null)) Call(b, "OnApplicationPause", false);
			Frame();
		}

		// What the screen shows: what the last frame drew, then each object.
		public static string Look()
		{
			StringBuilder s = new StringBuilder();
			foreach (string d in drawn) s.AppendLine(d);
			foreach (GameObject r in roots) Describe(r, "", s);
			return s.ToString();
		}

		static void Describe(GameObject g, string indent, StringBuilder s)
		{
			SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
			TextMesh tm = g.GetComponent<TextMesh>();
			s.AppendLine(indent + g.name + " " + g.transform.position + (sr != null && sr.sprite != null ? " " + sr.sprite.name : "") + (tm != null ? " \"" + tm.text + "\"" : ""));
			foreach (Transform c in g.transform.children) Describe(c.gameObject, indent + "  ", s);
		}

		static void Load(int index)
		{
			levelToLoad = null;
			foreach (GameObject g in roots.Where(g => !kept.Contains(g)).ToList()) Object.Destroy(g);
			List<GameObject> before = roots.ToList();
			loading = true;
			levels[index]();
			loading = false;
			foreach (GameObject g in roots.Except(before).ToList()) Enable(g);
		}

		static void Physics()
		{
			List<GameObject> scene = Scene().ToList();
			foreach (Rigidbody2D r in scene.Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null))
			{
				r.velocity = r.velocity * Math.Max(0f, 1f - r.drag * Time.deltaTime);
				r.transform.position = r.transform.position + (Vector3)(r.velocity * Time.deltaTime);
			}
			List<CircleCollider2D> colliders = scene.Select(g => g.GetComponent<CircleCollider2D>()).Where(c => c != null).ToList();
			foreach (CircleCollider2D a in colliders)
				foreach (CircleCollider2D b in colliders)
				{
					// An overlap only sends OnCollisionEnter2D: circles pass through each other
					// and nothing is pushed, unlike Unity's physics.
					bool overlap = a != b && ((Vector2)(a.transform.position - b.transform.position)).magnitude < a.radius + b.radius;
					if (!overlap) touching.Remove((a, b));
					else if (touching.Add((a, b))) foreach (Behaviour h in Behaviours(a.gameObject)) Call(h, "OnCollisionEnter2D", new Collision2D { collider = b });
				}
		}

		internal static bool InScene(GameObject g)
		{
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			return !g.destroyed && roots.Contains(g);
		}

		internal static IEnumerable<GameObject> Scene() { return roots.ToList().SelectMany(r => r.All()); }

		// The behaviours of an object and its children, or of the whole scene when g is null.
		internal static List<Behaviour> Behaviours(GameObject g)
		{
			return (g == null ? Scene() : g.All()).SelectMany(o => o.components.OfType<Behaviour>()).ToList();
		}

		internal static void Enable(GameObject root)
		{
			foreach (Behaviour b in Behaviours(root)) if (b.enabled) Call(b, "OnEnable");
		}

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject g = new GameObject(original.name);
			g.transform.localPosition = original.transform.localPosition;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component copy = c.Copy();
				copy.gameObject = g;
				if (copy is Behaviour) ((Behaviour)copy).started = false;
				g.components.Add(copy);
			}
			if (parent != null) g.transform.parent = parent;
			foreach (Transform c in original.transform.children) Clone(c.gameObject, g.transform);
			return g;
		}

		// Calls a script's message method, public or private, as Unity does; its exceptions are printed.
		internal static void Call(Behaviour b, string method, params object[] args)
		{
			if (b.gameObject.destroyed) return;
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
	}
}
