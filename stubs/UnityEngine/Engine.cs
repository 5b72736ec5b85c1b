// Stands in for the engine (UnityEngine): the frame loop, level loading, input, physics queries and
// the device services that the game's scripts call. The host registers a builder for each level,
// begins with one, sets the input and runs frames; each level load, log line and Android call
// prints one line.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<string> levelOrder = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
		static bool building;
		internal static string pending;

		internal class Invoke {
			internal MonoBehaviour owner;
			internal string method;
			internal float next, rate;
			internal bool cancelled;
		}

		// The builder makes the level's objects; its index is the order in which it was added.
		public static void AddLevel(string name, Action build) {
			if (!levels.ContainsKey(name))
				levelOrder.Add(name);
			levels[name] = build;
		}

		// A new run: nothing of the last one is left, and the level loads.
		public static void Begin(string level) {
			objects.Clear();
			doomed.Clear();
			coroutines.Clear();
			invokes.Clear();
			contacts.Clear();
			PlayerPrefs.values.Clear();
			Random.source = new System.Random(1);
			Input.Reset();
			Time.time = 0;
			quit = false;
			pending = null;
			Load(level, true);
		}

		internal static void Print(string line) { Console.WriteLine(line); }

		static void Load(string level, bool first) {
			if (!levels.ContainsKey(level)) {
				Print("Level '" + level + "' couldn't be loaded");
				return;
			}
			foreach (GameObject o in objects.ToArray())
				if (!o.persistent)
					Remove(o);
			Application.loadedLevelName = level;
			Print("Level " + level);
			int made = objects.Count;
			building = true;
			levels[level]();
			building = false;
			foreach (GameObject o in objects.GetRange(made, objects.Count - made))
				Wake(o);
			if (!first)
				foreach (MonoBehaviour b in Live())
					Call(b, "OnLevelWasLoaded", levelOrder.IndexOf(level));
		}

		static void Remove(GameObject o) {
			o.gone = true;
			objects.Remove(o);
			foreach (Transform child in o.transform.children)
				Remove(child.gameObject);
		}

		// Awake, once, for each component of an active object and its children, after a builder is done.
		internal static void Wake(GameObject o) {
			if (building || !o.activeInHierarchy)
				return;
			foreach (Component c in o.components.ToArray())
				if (!c.awake) {
					c.awake = true;
					Call(c, "Awake");
				}
			foreach (Transform child in o.transform.children.ToArray())
				Wake(child.gameObject);
		}

		// The awake, enabled behaviours of active objects, in the order made; one that is to be destroyed
		// still takes part until the end of the frame.
		static List<MonoBehaviour> Live() {
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject o in objects)
				if (o.activeInHierarchy)
					foreach (Component c in o.components)
						if (c is MonoBehaviour b && b.enabled && b.awake)
							live.Add(b);
			return live;
		}

		static bool Alive(MonoBehaviour b) { return b.gameObject.activeInHierarchy && !doomed.Contains(b.gameObject); }

		// Calls the method of that name if the component has one; an exception is printed, as the engine logs it.
		internal static void Call(Component c, string name, params object[] args) {
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), name), out m))
				methods[(c.GetType(), name)] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Print(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + c.GetType().Name + "." + name + ")");
			}
		}

		internal static void Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				Print(e.GetType().Name + ": " + e.Message);
				c.done = true;
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.until = wait == null ? 0 : Time.time + wait.seconds;
			c.waitFor = c.routine.Current as Coroutine;
		}

		public static void Frame() {
			Time.time += Time.deltaTime;
			Input.Begin();
			foreach (MonoBehaviour b in Live())
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			foreach (Animator a in All<Animator>())
				if (a.enabled)
					a.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live())
				if (b.started)
					Call(b, "Update");
			GUI.labels.Clear();
			foreach (MonoBehaviour b in Live())
				Call(b, "OnGUI");
			foreach (Invoke i in invokes.ToArray())
				while (!i.cancelled && Alive(i.owner) && Time.time >= i.next) {
					i.next += i.rate;
					Call(i.owner, i.method);
				}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || !Alive(c.owner))
					c.done = true;
				else if (Time.time >= c.until && (c.waitFor == null || c.waitFor.done))
					Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			Collide();
			Sweep();
			if (pending != null) {
				string level = pending;
				pending = null;
				Load(level, false);
				Sweep();
			}
			Input.End();
		}

		static void Sweep() {
			foreach (Object o in doomed.ToArray())
				if (o is GameObject g)
					Remove(g);
				else
					((Component)o).gameObject.components.Remove((Component)o);
			doomed.Clear();
		}

		internal static IEnumerable<T> All<T>() where T : Component {
			foreach (GameObject o in objects.ToArray())
				if (o.activeInHierarchy)
					foreach (Component c in o.components)
						if (c is T t)
							yield return t;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		internal static bool Overlap(BoxCollider a, BoxCollider b) {
			for (int i = 0; i < 3; i++)
				if (Math.Abs(Axis(a.transform.position - b.transform.position, i)) >= (Axis(a.size, i) + Axis(b.size, i)) / 2)
					return false;
			return true;
		}

		// Both objects hear OnCollisionEnter when two boxes start to overlap, Stay while they go on and Exit when they part.
		static void Collide() {
			List<BoxCollider> boxes = new List<BoxCollider>(All<BoxCollider>());
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if (Overlap(boxes[i], boxes[j]))
						now.Add((boxes[i], boxes[j]));
			foreach ((BoxCollider a, BoxCollider b) in now)
				Touch(a, b, contacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter");
			foreach ((BoxCollider a, BoxCollider b) in contacts)
				if (!now.Contains((a, b)) && !a.gameObject.gone && !b.gameObject.gone)
					Touch(a, b, "OnCollisionExit");
			contacts = now;
		}

		static void Touch(BoxCollider a, BoxCollider b, string message) {
			a.gameObject.SendMessage(message, new Collision { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, new Collision { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
		}

		// The nearest box that the ray enters within the distance.
		internal static bool Cast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit { distance = maxDistance };
			foreach (BoxCollider box in All<BoxCollider>()) {
				float near = 0, far = hit.distance;
				for (int i = 0; i < 3 && near <= far; i++) {
					float o = Axis(ray.origin - box.transform.position, i), d = Axis(ray.direction, i), half = Axis(box.size, i) / 2;
					if (Math.Abs(d) < 1e-8f) {
						if (Math.Abs(o) > half)
							far = -1;
						continue;
					}
					float t1 = (-half - o) / d, t2 = (half - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far) {
					hit.collider = box;
					hit.distance = near;
				}
			}
			return hit.collider != null;
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Engine.Cast(ray, out hitInfo, distance); }
	}

	public static class Physics2D {
		// With a zero direction: the box under the point.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			foreach (BoxCollider2D box in Engine.All<BoxCollider2D>()) {
				Vector3 d = (Vector3)origin - box.transform.position;
				if (Math.Abs(d.x) <= box.size.x / 2 && Math.Abs(d.y) <= box.size.y / 2)
					return new RaycastHit2D { collider = box };
			}
			return new RaycastHit2D();
		}
	}

	public static class Time {
		public static float deltaTime { get { return 1 / 60f; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; internal set; }
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Engine.pending = name; }

		public static void Quit() {
			Engine.Print("Quit");
			Engine.quit = true;
		}
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	// The host sets mousePosition, mouseHeld, touches and key before a frame; touches and key last that frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static Touch[] touches = new Touch[0];
		public static KeyCode key;
		static bool held, down, up;

		internal static void Reset() {
			mousePosition = Vector3.zero;
			mouseHeld = held = down = up = false;
			End();
		}

		internal static void Begin() {
			down = mouseHeld && !held;
			up = held && !mouseHeld;
			held = mouseHeld;
		}

		internal static void End() {
			touches = new Touch[0];
			key = KeyCode.None;
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == Input.key; }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Print(message.ToString()); }
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	// Keeps what was drawn in the last frame.
	public static class GUI {
		public static readonly List<string> labels = new List<string>();
		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
	}

	public enum AndroidActivityIndicatorStyle { DontShow, Large }

	// Stands in for the device: the activity indicator is a flag.
	public static class Handheld {
		public static bool activityIndicator;
		public static AndroidActivityIndicatorStyle activityIndicatorStyle;

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { activityIndicatorStyle = style; }
		public static void StartActivityIndicator() { activityIndicator = true; }
	}

	// Stands in for the game's Android side: a call writes one line with the class, the method and its arguments.
	public class AndroidJavaClass {
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args) {
			Engine.Print("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}
}
