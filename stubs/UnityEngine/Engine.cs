// Stands in for the Unity engine, which is not rebuilt here: objects, components, the frame step,
// coroutines, triggers and scene loading, as far as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<string> log = new List<string>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static string pending;
		internal static double time;
		static int frame;
		static bool endOfFrame;

		public static void Reset()
		{
			objects.Clear(); routines.Clear(); doomed.Clear(); touching.Clear(); log.Clear();
			Input.held.Clear(); Input.axes.Clear();
			pending = null; time = frame = 0;
		}

		public static void Print(string line)
		{
			log.Add(line);
			Console.WriteLine(line);
		}

		internal static T[] All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

		// One frame: Start, triggers, Update, coroutines, LateUpdate, end of frame, destroys and a scene load.
		public static void Step(float deltaTime)
		{
			frame++;
			time += Time.deltaTime = deltaTime;
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (!b.started && Live(b)) { b.started = true; b.Call("Start", null); }
			Physics(deltaTime);
			foreach (MonoBehaviour b in All<MonoBehaviour>()) if (b.started && Live(b)) b.Call("Update", null);
			Resume();
			foreach (MonoBehaviour b in All<MonoBehaviour>()) if (b.started && Live(b)) b.Call("LateUpdate", null);
			endOfFrame = true;
			Resume();
			endOfFrame = false;
			foreach (GameObject g in doomed) Kill(g);
			doomed.Clear();
			if (pending != null) Load(pending);
			Input.down.Clear();
		}

		public static void Load(string scene)
		{
			pending = null;
			foreach (GameObject g in objects.ToArray()) if (!Root(g).kept) Kill(g);
			int first = objects.Count;
			scenes[scene]();
			foreach (GameObject g in objects.Skip(first).ToArray()) if (!g.transform.parent) Enable(g);
			Print("scene " + scene + " loaded");
			foreach (GameObject g in objects.ToArray()) if (g.activeInHierarchy) g.SendMessage("OnLevelWasLoaded", 0);
		}

		static GameObject Root(GameObject g) => g.transform.parent ? Root(g.transform.parent.gameObject) : g;

		/// <summary>
		/// Only OnEnable is sent. Unity also calls Awake before it, and nothing in this stub ever
		/// calls Awake.
		/// </summary>
		internal static void Enable(GameObject root)
		{
			foreach (Transform t in root.transform.Descendants().ToArray())
				foreach (MonoBehaviour b in t.GetComponents<MonoBehaviour>()) if (Live(b)) b.Call("OnEnable", null);
		}

		static void Kill(GameObject root)
		{
			foreach (Transform t in root.transform.Descendants().ToArray())
			{
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
			root.transform.parent?.children.Remove(root.transform);
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public bool atEndOfFrame;
			public int frame;
			public double until;
		}

		internal static void Advance(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.atEndOfFrame = r.body.Current is WaitForEndOfFrame;
			r.frame = frame + (r.atEndOfFrame && !endOfFrame ? 0 : 1);
			r.until = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
		}

		// Deactivating or destroying its object ends a coroutine; turning its script off does not.
		static void Resume()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r) || r.atEndOfFrame != endOfFrame || r.frame > frame || time < r.until - 1e-6) continue;
				if (r.owner.gameObject.activeInHierarchy) Advance(r);
				else routines.Remove(r);
			}
		}

		// Box colliders without rotation; a pair where one is a trigger and one has a Rigidbody
		// sends OnTriggerEnter when it begins to overlap.
		static void Physics(float deltaTime)
		{
			// Velocity alone moves a Rigidbody, once per frame. Unity also applies gravity by
			// default and steps physics at a fixed interval.
			foreach (Rigidbody rb in All<Rigidbody>()) rb.transform.position += rb.velocity * deltaTime;
			Collider[] cols = All<Collider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (!(a.isTrigger || b.isTrigger) || !(a.body || b.body) || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Trigger(a, b);
					Trigger(b, a);
				}
			// Only entering is reported; Unity also sends OnTriggerStay and OnTriggerExit.
			touching = now;
		}

		static void Trigger(Collider self, Collider other)
		{
			self.SendMessage("OnTriggerEnter", other);
			Rigidbody rb = self.body;
			if (rb && rb.gameObject != self.gameObject) rb.SendMessage("OnTriggerEnter", other);
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => o != null && !(o is GameObject g && g.destroyed) && !(o is Component c && c.gameObject.destroyed);

		public static void Destroy(GameObject g) => Engine.doomed.Add(g);

		public static void DontDestroyOnLoad(GameObject g) => g.kept = true;

		// Copies the hierarchy and its public fields; references into the original point at the copy's own parts.
		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = Copy(original, map);
			// Only public fields of value, string, Object or Object-array type are copied. Unity
			// also copies private serialized fields and serializable lists.
			foreach (var (from, to) in map)
				if (from is Component)
					foreach (FieldInfo f in from.GetType().GetFields())
						if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Object[]).IsAssignableFrom(f.FieldType))
							f.SetValue(to, Remap(f.GetValue(from), map));
			Engine.Enable(copy);
			return copy;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
		{
			GameObject g = Instantiate(original);
			g.transform.parent = parent;
			g.transform.position = position;
			g.transform.eulerAngles = rotation.eulerAngles;
			return g;
		}

		static GameObject Copy(GameObject original, Dictionary<object, object> map)
		{
			// The copy keeps the original's name, whereas Unity adds "(Clone)" to the name of the
			// root copy.
			var g = new GameObject(original.name) { tag = original.tag, active = original.active };
			map[original] = g;
			map[original.transform] = g.transform;
			foreach (Component c in original.components.Skip(1)) map[c] = g.AddComponent(c.GetType());
			foreach (Transform t in original.transform.children) Copy(t.gameObject, map).transform.parent = g.transform;
			return g;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Object[] array)
			{
				array = (Object[])array.Clone();
				for (int i = 0; i < array.Length; i++) array[i] = (Object)Remap(array[i], map);
				return array;
			}
			return value is Object && map.TryGetValue(value, out object copy) ? copy : value;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool isPrefab;
		internal bool active = true, kept, destroyed;
		internal List<Component> components = new List<Component>();

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => !destroyed && active && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !isPrefab);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.Enable(this);
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		/// <summary>
		/// Inactive descendants are included, whereas Unity's default call leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => transform.Descendants().SelectMany(t => t.GetComponents<T>()).ToArray();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>
		/// Unity calls Awake, and on an active object OnEnable, when a script is added; this stub
		/// calls neither.
		/// </summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Calls the method on each behaviour, private or without a parameter too; an IEnumerator one runs as a coroutine.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public bool enabled = true;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal void Call(string methodName, object value)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			if (m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator e) StartCoroutine(e);
		}

		public void StartCoroutine(string methodName, object value = null) => Call(methodName, value);

		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Engine.Routine { owner = this, body = routine };
			Engine.routines.Add(r);
			Engine.Advance(r);
		}

		public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

		public void Invoke(string methodName, float time) => StartCoroutine(After(methodName, time));

		IEnumerator After(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Call(methodName, null);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition, eulerAngles;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}

		public Vector3 position
		{
			// Parent rotation and scale are ignored, unlike in Unity's world position.
			get => parent ? parent.position + localPosition : localPosition;
			set => localPosition = parent ? value - parent.position : value;
		}

		/// <summary>
		/// Only the yaw is set, from the horizontal offset; Unity's LookAt also tilts toward a
		/// target above or below.
		/// </summary>
		public void LookAt(Vector3 target) => eulerAngles = new Vector3(0, MathF.Atan2(target.x - position.x, target.z - position.z) * 180 / MathF.PI, 0);

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) t = t?.children.FirstOrDefault(c => c.name == part);
			return t;
		}

		internal IEnumerable<Transform> Descendants() => children.SelectMany(c => c.Descendants()).Prepend(this);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame { }

	public static class Time
	{
		public static float deltaTime;
		public static float time => (float)Engine.time;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Loads at the end of the frame.
		public static void LoadScene(string sceneName) => Engine.pending = sceneName;
	}
}
