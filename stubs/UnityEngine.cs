// Stand-in for the Unity engine (UnityEngine), which is the host and is not served here: its
// objects, components and the plain part of its loop (Awake, Start, Update, coroutines), with only
// the members that src/ and the host example call. No rendering, physics, serialization or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.behaviours.OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		public string name;
		// A GameObject that is not live is a prefab asset: its behaviours get no Awake, Start or
		// Update, and only its copies made by Instantiate are live.
		internal bool live;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, bool live)
		{
			this.name = name;
			this.live = live;
			this.Attach(new Transform());
		}

		public Transform transform
		{
			get { return (Transform)this.components[0]; }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			this.Attach(component);
			if (this.live)
				Engine.Wake(component);
			return component;
		}

		public Component GetComponent(Type type)
		{
			return this.components.Find(type.IsInstanceOfType);
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			this.components.Add(component);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public Transform transform
		{
			get { return this.owner.transform; }
		}

		public Renderer renderer
		{
			get { return (Renderer)this.GetComponent(typeof(Renderer)); }
		}

		public Component GetComponent(Type type)
		{
			return this.owner.GetComponent(type);
		}
	}

	/// <summary>
	/// Positions add up along the parents; rotation and scale stay the transform's own.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return this.parentTransform != null ? this.parentTransform.position + this.localPosition : this.localPosition; }
			set { this.localPosition = this.parentTransform != null ? value - this.parentTransform.position : value; }
		}

		public Transform parent
		{
			get { return this.parentTransform; }
			set
			{
				Vector3 keep = this.position;
				if (this.parentTransform != null)
					this.parentTransform.children.Remove(this);
				this.parentTransform = value;
				if (value != null)
					value.children.Add(this);
				this.position = keep;
			}
		}

		public Transform Find(string name)
		{
			return this.children.Find(child => child.owner.name == name);
		}

		public IEnumerator GetEnumerator()
		{
			return this.children.GetEnumerator();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(routine);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1);
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForFixedUpdate
	{
	}

	/// <summary>
	/// The engine's loop, which the host drives one frame at a time.
	/// </summary>
	public static class Engine
	{
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Waiting> waiting = new List<Waiting>();
		static int frame;
		static double time;

		class Waiting
		{
			public IEnumerator routine;
			public int frame;
			public double until;
		}

		/// <summary>
		/// Unloads every live behaviour and coroutine, as loading a new scene does.
		/// </summary>
		public static void NewScene()
		{
			behaviours.Clear();
			waiting.Clear();
		}

		/// <summary>
		/// Runs one frame of step seconds in which the named keys go down: Start for behaviours
		/// that have not started, every Update, then each coroutine that is due.
		/// </summary>
		public static void Frame(float step, params string[] keys)
		{
			frame++;
			time += step;
			Time.deltaTime = step;
			Input.down = keys;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started || !b.enabled)
					continue;
				b.started = true;
				if (Send(b, "Start") is IEnumerator routine)
					b.StartCoroutine(routine);
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && b.enabled)
					Send(b, "Update");
			}
			foreach (Waiting w in waiting.ToArray())
			{
				if (w.frame >= frame || w.until > time)
					continue;
				waiting.Remove(w);
				Resume(w.routine);
			}
		}

		/// <summary>
		/// Runs the coroutine up to its next yield, and keeps it until the frame that it waits for.
		/// </summary>
		internal static void Resume(IEnumerator routine)
		{
			if (!routine.MoveNext())
				return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			waiting.Add(new Waiting { routine = routine, frame = frame, until = time + (wait != null ? wait.seconds : 0) });
		}

		internal static void Wake(Component component)
		{
			if (component is MonoBehaviour b)
			{
				behaviours.Add(b);
				Send(b, "Awake");
			}
		}

		static object Send(MonoBehaviour b, string message)
		{
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			return method == null ? null : method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		/// <summary>
		/// Copies the original's GameObject with its children and components. Public fields that
		/// are not [NonSerialized] are copied, and references into the original point at the
		/// copy's own parts. The copy is live: its behaviours wake at once.
		/// </summary>
		internal static Object Clone(Object original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			Copy(original is Component c ? c.owner : (GameObject)original, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					{
						if (!f.IsDefined(typeof(NonSerializedAttribute)))
							f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), copies));
					}
				}
			}
			foreach (Object copy in copies.Values)
			{
				if (copy is Component component)
					Wake(component);
			}
			return copies[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
			{
				Component k = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(k);
				copies[c] = k;
			}
			foreach (Transform child in source.transform)
				Copy(child.owner, copies).transform.parent = copy.transform;
			return copy;
		}

		static object CopyValue(object value, Dictionary<Object, Object> copies)
		{
			if (value is Material m)
				return new Material { color = m.color };
			if (value is Object o)
				return copies.TryGetValue(o, out Object copy) ? copy : o;
			if (value is System.Array a)
			{
				a = (System.Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(CopyValue(a.GetValue(i), copies), i);
				return a;
			}
			return value;
		}
	}
}
