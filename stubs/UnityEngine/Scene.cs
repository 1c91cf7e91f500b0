// Stand-in for the Unity engine: the scene, its objects and the frame loop. Unity can't run here, so this
// plays its part from the calls in src/, and the host (example/) builds the levels and drives the frames
// through Host. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// What the host drives the engine with: levels, UI events, contacts and frames.
	/// </summary>
	public static class Host {
		public const float Step = 0.02f;
		public static bool quit;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<string> names = new List<string>();
		static readonly List<Action> builders = new List<Action>();
		static readonly List<Action> events = new List<Action>();
		static readonly List<Routine> routines = new List<Routine>();
		internal static int next = -1;
		static float now;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
		}

		/// <summary>
		/// The active objects of the scene.
		/// </summary>
		public static IEnumerable<GameObject> Objects {
			get { return scene.Where(o => o.activeInHierarchy); }
		}

		public static void Register(string name, Action build) {
			names.Add(name);
			builders.Add(build);
		}

		public static void Load(int level) {
			foreach(GameObject o in scene) {
				o.destroyed = true;
			}
			scene.Clear();
			routines.Clear();
			events.Clear();
			Console.WriteLine("level " + level + " " + names[level]);
			builders[level]();
		}

		/// <summary>
		/// Takes a built object and its children out of the scene, to be copied by Instantiate.
		/// </summary>
		public static GameObject Prefab(GameObject o) {
			scene.Remove(o);
			foreach(Transform c in o.transform.children) {
				Prefab(c.gameObject);
			}
			return o;
		}

		/// <summary>
		/// A UI control's event: calls the method on the object's scripts in the next frame.
		/// </summary>
		public static void Click(GameObject o, string method, object value) {
			events.Add(() => o.SendMessage(method, value));
		}

		/// <summary>
		/// A contact between a and b in the next frame, reported to both.
		/// </summary>
		public static void Contact(GameObject a, GameObject b, bool stay) {
			string message = stay ? "OnCollisionStay" : "OnCollisionEnter";
			events.Add(() => {
				a.Send(message, new Collision { gameObject = b }, false);
				b.Send(message, new Collision { gameObject = a }, false);
			});
		}

		internal static void Run(MonoBehaviour owner, IEnumerator steps) {
			Routine r = new Routine { owner = owner, steps = steps };
			if(Advance(r)) {
				routines.Add(r);
			}
		}

		static bool Advance(Routine r) {
			if(!r.owner || !r.steps.MoveNext()) {
				return false;
			}
			// Any yield other than WaitForSeconds sets until to now. A routine started in Start or
			// Update therefore resumes again in that same frame's coroutine pass, unlike Unity,
			// which resumes it in the next frame.
			r.until = now + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
			return true;
		}

		/// <summary>
		/// One frame: Start for new scripts, the host's clicks and contacts, Update, coroutines, then destroys and a queued load.
		/// </summary>
		public static void Frame() {
			Time.deltaTime = Step * Time.timeScale;
			now += Time.deltaTime;
			List<MonoBehaviour> scripts = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour s in scripts) {
				if(!s.started && s.enabled && s.gameObject.activeInHierarchy) {
					s.started = true;
					s.Call("Start");
				}
			}
			foreach(Action e in events.ToList()) {
				e();
			}
			events.Clear();
			foreach(MonoBehaviour s in scripts) {
				if(s.started && s.enabled && s.gameObject.activeInHierarchy) {
					s.Call("Update");
				}
			}
			foreach(Routine r in routines.ToList()) {
				if(now >= r.until && !Advance(r)) {
					routines.Remove(r);
				}
			}
			foreach(GameObject o in doomed) {
				o.transform.SetParent(null);
				o.Leave();
			}
			doomed.Clear();
			Input.down.Clear();
			Input.axes.Clear();
			if(next >= 0) {
				int level = next;
				next = -1;
				Load(level);
			}
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		/// <summary>
		/// Copies the whole hierarchy into the scene; references between its parts point at the copy's parts.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = original.Copy(map);
			foreach(Component c in map.Values.OfType<Component>()) {
				for(Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if(v is Object o && map.ContainsKey(o)) {
							f.SetValue(c, map[o]);
						}
						else if(v is Array a) {
							Array b = (Array)a.Clone();
							for(int i = 0; i < b.Length; i++) {
								if(b.GetValue(i) is Object e && map.ContainsKey(e)) {
									b.SetValue(map[e], i);
								}
							}
							f.SetValue(c, b);
						}
					}
				}
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) {
			// Only GameObjects are destroyed; a component passed here stays, unlike Unity, which
			// removes that component.
			if(obj is GameObject o) {
				Host.doomed.Add(o);
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.scene.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && Host.scene.Contains(this) && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			// Only the flag changes, and no OnEnable or OnDisable is called, unlike Unity.
			active = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			// No Awake or OnEnable runs here, unlike Unity's AddComponent on an active object;
			// scripts first run in Start.
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInParent<T>() {
			T c = GetComponent<T>();
			return c != null || transform.parent == null ? c : transform.parent.gameObject.GetComponentInParent<T>();
		}

		public T GetComponentInChildren<T>() {
			// Inactive children are searched too, unlike Unity's default, which skips inactive
			// objects.
			return new[] { GetComponent<T>() }.Concat(transform.children.Select(t => t.gameObject.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
		}

		public static GameObject Find(string name) {
			return Host.scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			return Host.scene.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		public void SendMessage(string method, object value = null) {
			Send(method, value, true);
		}

		internal void Send(string method, object value, bool require) {
			bool found = false;
			foreach(MonoBehaviour s in components.OfType<MonoBehaviour>().ToList()) {
				MethodInfo m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(m == null) {
					continue;
				}
				found = true;
				ParameterInfo[] p = m.GetParameters();
				// A string value is converted to the method's parameter type, so a typed "10" can
				// reach a numeric parameter; Unity's SendMessage does no such conversion.
				if(p.Length > 0 && value is string text && p[0].ParameterType != typeof(string)) {
					value = Convert.ChangeType(text, p[0].ParameterType, CultureInfo.InvariantCulture);
				}
				m.Invoke(s, p.Length == 0 ? null : new[] { value });
			}
			if(!found && require) {
				Debug.Log("SendMessage " + method + " has no receiver");
			}
		}

		internal GameObject Copy(Dictionary<Object, Object> map) {
			GameObject g = new GameObject(name) { tag = tag, active = active };
			g.components.Clear();
			map[this] = g;
			foreach(Component c in components) {
				Component d = c.Copy();
				d.gameObject = g;
				g.components.Add(d);
				map[c] = d;
			}
			g.transform = (Transform)map[transform];
			g.transform.parent = null;
			g.transform.children = new List<Transform>();
			foreach(Transform t in transform.children) {
				t.gameObject.Copy(map).transform.SetParent(g.transform);
			}
			return g;
		}

		internal void Leave() {
			destroyed = true;
			Host.scene.Remove(this);
			foreach(Transform c in transform.children) {
				c.gameObject.Leave();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>() {
			return gameObject.GetComponentInParent<T>();
		}

		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Host.Run(this, routine);
		}

		internal void Call(string method) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
		}

		internal override Component Copy() {
			MonoBehaviour m = (MonoBehaviour)base.Copy();
			m.started = false;
			return m;
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Parent and children; a position is the parent's position plus the local one (no rotation or scale of parents).
	/// </summary>
	public class Transform : Component {
		public Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		/// <summary>
		/// rotation is a plain field that is not tied to localEulerAngles, unlike Unity, where
		/// setting either one changes the other.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		Vector3 euler;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>
		/// Each angle is kept within 0 to 360.
		/// </summary>
		public Vector3 localEulerAngles {
			get { return euler; }
			set { euler = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360); }
		}

		public Transform root {
			get { return parent == null ? this : parent.root; }
		}

		public void SetParent(Transform p) {
			parent?.children.Remove(this);
			// localPosition is kept, so the world position moves with the new parent, unlike
			// Unity's SetParent, which by default keeps the world position.
			parent = p;
			p?.children.Add(this);
		}

		public void Rotate(float x, float y, float z) {
			localEulerAngles += new Vector3(x, y, z);
		}

		/// <summary>
		/// Turns a direction by the object's own angle about y.
		/// </summary>
		public Vector3 TransformDirection(Vector3 d) {
			double a = euler.y * Math.PI / 180;
			return new Vector3((float)(d.x * Math.Cos(a) + d.z * Math.Sin(a)), d.y, (float)(d.z * Math.Cos(a) - d.x * Math.Sin(a)));
		}
	}
}
