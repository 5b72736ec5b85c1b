// Stands in for the engine (UnityEngine): game objects and the components that the game's scripts
// use, with only the members that they and the start call. Nothing is drawn or heard: renderers,
// text and sounds keep what they would show or play.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Imitates the engine's object model without drawing or playing anything. Each GameObject
	/// registers itself in Engine.objects when it is built and keeps its components in a list that
	/// starts with its Transform. Adding a component or calling SetActive passes the object to
	/// Engine.Wake. Destroy, StartCoroutine and InvokeRepeating only add entries to Engine's lists
	/// for Engine to act on.
	/// </summary>
	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// The object goes at the end of the frame.
		public static void Destroy(Object obj) { Engine.doomed.Add(obj); }

		public static void DontDestroyOnLoad(Object obj) {
			GameObject o = obj as GameObject ?? ((Component)obj).gameObject;
			o.kept = true;
		}
	}

	public class HideInInspector : Attribute {
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true, kept, gone;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && !gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool persistent { get { return kept || (transform.parent != null && transform.parent.gameObject.persistent); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SetActive(bool value) {
			selfActive = value;
			Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		/// <summary>
		/// The options argument is ignored here, so nothing is reported when no component has the
		/// method. Unity reports an error for RequireReceiver in that case.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			foreach (Component c in components.ToArray())
				Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name) { return Engine.objects.Find(o => o.activeInHierarchy && o.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.Find(o => o.activeInHierarchy && o.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.FindAll(o => o.activeInHierarchy && o.tag == tag).ToArray(); }
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		Transform parent0;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		// Setting the parent keeps the world position.
		public Transform parent {
			get { return parent0; }
			// In this stub, a null value throws at value.children, and the old parent keeps this
			// child in its list. Unity detaches the transform to the root and updates both
			// parents.
			set {
				Vector3 p = position;
				parent0 = value;
				value.children.Add(this);
				position = p;
			}
		}

		public Vector3 position {
			// World position here is the parent's position plus localPosition. Parent rotation and
			// scale are not applied, unlike Unity.
			get { return parent0 == null ? localPosition : parent0.position + localPosition; }
			set { localPosition = parent0 == null ? value : value - parent0.position; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public void Rotate(Vector3 eulerAngles) { rotation = rotation * Quaternion.Euler(eulerAngles); }

		// A child by name, active or not.
		public Transform Find(string name) { return children.Find(c => c.name == name); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}

		// Stops this behaviour's coroutines that run the method of that name.
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this && c.routine.GetType().Name.StartsWith("<" + methodName + ">"))
					c.done = true;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() {
			foreach (Engine.Invoke i in Engine.invokes)
				if (i.owner == this)
					i.cancelled = true;
			Engine.invokes.RemoveAll(i => i.owner == this);
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float until;
		internal Coroutine waitFor;
		internal bool done;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Art is a named blank placeholder.
	public class Texture : Object {
	}

	public class Sprite : Object {
	}

	public class Material {
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animation : Behaviour {
		public string clip = "";
		public void CrossFade(string animation) { clip = animation; }
	}

	// Its states pass in order, stateLength seconds each while it is enabled, and it stays in the last.
	public class Animator : Behaviour {
		public string[] states = new string[0];
		public float stateLength = 1;
		internal float time;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo { state = states[Math.Min((int)(time / stateLength), states.Length - 1)] };
		}
	}

	public struct AnimatorStateInfo {
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	// One pixel is one world unit: screen x and y lie along the camera's right and up.
	public class Camera : Behaviour {
		public static Camera main {
			get {
				// The camera's enabled flag is not checked here. Unity returns only an enabled
				// camera tagged MainCamera.
				GameObject o = Engine.objects.Find(g => g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() != null);
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return Quaternion.Inverse(transform.rotation) * (position - transform.position); }

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
		}
	}

	public class Collider : Component {
	}

	// A box of that size about the object's position, turned with nothing.
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public class Collider2D : Component {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}
}
