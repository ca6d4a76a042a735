// A stand-in for the Unity engine, not Unity: objects, game objects, components and transforms.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { None, DontSave }

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags;

		// A destroyed object compares equal to null, as in Unity
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here: a component as original throws
			// InvalidCastException, whereas Unity clones its game object and returns the copied
			// component.
			GameObject copy = GameObject.Clone((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		// At the end of the frame in which that much game time has passed
		public static void Destroy(Object obj, float t) { Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.live.SelectMany(go => go.components).OfType<T>().ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		protected internal Object Copy() { return (Object)MemberwiseClone(); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.live.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// No Awake is called here, unlike Unity, which calls Awake on the new behaviour at
			// once.
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Finds subclasses too
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.live.Where(go => go.tag == tag).ToArray(); }
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		// A copy with its children and components, live in the scene
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, hideFlags = original.hideFlags };
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				// A shallow copy: fields that point into the original's hierarchy still point
				// there, whereas Unity's Instantiate repoints them to the copies.
				Component c = (Component)component.Copy();
				c.gameObject = copy;
				if (c is MonoBehaviour behaviour)
				{
					behaviour.started = false;
				}
				copy.components.Add(c);
			}
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Transform child in original.transform.children)
			{
				Clone(child.gameObject, copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	// A child moves and turns with its parent; no scale
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation { get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; } }

		// Setting it keeps where the child stands
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
					localRotation = Quaternion.Inverse(value.rotation) * r;
				}
				else
				{
					localRotation = r;
				}
				position = p;
			}
		}
	}
}
