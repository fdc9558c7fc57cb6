// Stand-in of the Unity engine, written for this project and not the real engine: the scene's
// objects, their components, messages by name and the frame loop in Unity's order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's part: the loaded scene and its frames.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		public static bool quitRequested;

		/// <summary>Unloads the scene; its objects read as destroyed from then on.</summary>
		public static void Clear()
		{
			foreach (GameObject go in scene)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			scene.Clear();
			quitRequested = false;
			PlayerPrefs.values = null;
		}

		static MonoBehaviour[] Behaviours()
		{
			return scene.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
		}

		/// <summary>Awake, then Start, where they are due before a behaviour's first update.</summary>
		static void Wake(MonoBehaviour b, bool start = true)
		{
			if (!b.gameObject.activeInHierarchy)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				b.Call("Awake");
			}
			if (start && !b.started && b.enabled)
			{
				b.started = true;
				b.Call("Start");
			}
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.enabled || !b.gameObject.activeInHierarchy)
					continue;
				Wake(b);
				b.Call(message);
			}
		}

		public static void Frame()
		{
			MonoBehaviour[] all = Behaviours();
			foreach (MonoBehaviour b in all)
				Wake(b, false);
			foreach (MonoBehaviour b in all)
				Wake(b);
			// FixedUpdate runs once per frame here, unlike Unity, which runs it zero or more times
			// depending on the time passed.
			Send("FixedUpdate");
			Send("Update");
			foreach (MonoBehaviour b in Behaviours())
				if (b.gameObject.activeInHierarchy)
					b.RunCoroutines();
			Send("LateUpdate");
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours())
				b.Call("OnApplicationQuit");
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o)
		{
			return o is not null && !o.destroyed;
		}

		/// <summary>Copies a prefab's object with its components into the scene.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			// Only the object's own components are copied here, unlike Unity, which also copies
			// the child objects; Awake waits for the next frame rather than running inside
			// Instantiate.
			foreach (Component c in source.components.Skip(1))
			{
				Component k = c.Copy();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();

		/// <summary>A prefab (inScene false) stays outside the scene until it is instantiated.</summary>
		public GameObject(string name, bool inScene = true)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			if (inScene)
				Engine.scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Only the flag changes here, unlike Unity, which also sends OnEnable or OnDisable to
			// the behaviours.
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake waits for the next frame here, unlike Unity, which calls Awake inside
			// AddComponent when the object is active.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.scene.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		/// <summary>Calls the method of that name on every behaviour of this object, private ones too.</summary>
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				received |= b.Call(method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(method, value, options);
		}

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		List<IEnumerator> coroutines = new List<IEnumerator>();

		internal bool Call(string method, object value = null)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		/// <summary>Runs to the first yield now; the rest a step a frame, after Update.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add(routine);
		}

		internal void RunCoroutines()
		{
			// Each step resumes on the next frame whatever was yielded, unlike Unity, which waits
			// as the yielded instruction says.
			foreach (IEnumerator routine in coroutines.ToArray())
				if (!routine.MoveNext())
					coroutines.Remove(routine);
		}

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			copy.coroutines = new List<IEnumerator>();
			return copy;
		}
	}

	public sealed class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform = value;
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}
	}
}
