// Stand-in for the Unity engine (not Unity's code): objects, components and the scene they live in.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>Removes the object or component at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (obj != null) Engine.toDestroy.Add(obj);
		}

		/// <summary>Clones a GameObject with its tag, transform and components (fields copied).</summary>
		public static T Instantiate<T>(T original) where T : Object {
			// Only this object is cloned, not its children, and copied fields still refer to what
			// the original's did; Unity clones the whole hierarchy and remaps references inside
			// it.
			GameObject from = original as GameObject;
			GameObject copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
			copy.transform.position = from.transform.position;
			copy.transform.eulerAngles = from.transform.eulerAngles;
			copy.transform.localScale = from.transform.localScale;
			copy.transform.SetParent(from.transform.parent);
			copy.SetActive(from.activeSelf);
			foreach (Component c in from.components.Where(c => !(c is Transform))) {
				Component clone = (Component)c.MemberwiseClone();
				if (clone is MonoBehaviour b) b.awoken = b.started = false;
				copy.Attach(clone);
			}
			return copy as T;
		}

		public static T FindObjectOfType<T>() where T : Object =>
			Engine.ActiveObjects().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		/// <summary>Keeps the object through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target) {
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, destroyed;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			active = value;
			if (value && activeInHierarchy) Engine.Awaken();
		}

		public bool CompareTag(string tag) => this.tag == tag;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			return c;
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Awaken();
		}

		internal GameObject Root() => transform.parent == null ? this : transform.parent.gameObject.Root();
		internal bool IsUnder(GameObject ancestor) => this == ancestor || (transform.parent != null && transform.parent.gameObject.IsUnder(ancestor));

		/// <summary>Finds an object active in the hierarchy by name.</summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
	}

	/// <summary>Its position follows its parent's (rotation and scale aside).</summary>
	public class Transform : Component {
		Vector3 localPosition;
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;
		public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
		public Quaternion rotation;
		public Transform parent { get; private set; }

		public void SetParent(Transform parent) {
			Vector3 world = position;
			this.parent = parent;
			position = world;
		}
		public void Translate(Vector3 translation) => position += translation;

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation) {
			this.position = position;
			this.rotation = rotation;
		}
	}
}
