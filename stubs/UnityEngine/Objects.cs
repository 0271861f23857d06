// A stand-in for the engine: game objects, their components and the transform tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class GameObject {
		// Every object made, in order: the scene. The engine's part walks it, and empties it for a new scene.
		public static readonly List<GameObject> scene = new List<GameObject>();
		readonly List<Component> components = new List<Component>();
		public string name, tag;
		public readonly Transform transform = new Transform();

		public GameObject (string name) {
			this.name = name;
			transform.gameObject = this;
			scene.Add(this);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public static GameObject FindWithTag (string tag) { return scene.Find(o => o.tag == tag); }

		public T GetComponent<T> () { return GetComponents<T>().FirstOrDefault(); }
		public T[] GetComponents<T> () { return components.OfType<T>().ToArray(); }

		// Adds first what the type's RequireComponent names, then calls the new component's Awake.
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		Component AddComponent (Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			Call(component, "Awake", null);
			return component;
		}

		// Calls the method of that name, private ones too, on each component that has one.
		public void SendMessage (string methodName, object value = null) {
			foreach (Component component in components.ToArray()) Call(component, methodName, value == null ? null : new[] { value });
		}

		static void Call (Component component, string methodName, object[] args) {
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(component, args);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;

		public RequireComponent (Type type) { this.type = type; }
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	// A child's world position and rotation follow its parent's.
	public class Transform : Component {
		Transform parentTransform;
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : parentTransform.rotation.inverse * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : parentTransform.rotation.inverse * value; }
		}

		// A new parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform = value;
				position = p;
				rotation = r;
			}
		}

		// Looks among the direct children by name.
		public Transform Find (string name) {
			GameObject child = GameObject.scene.Find(o => o.transform.parentTransform == this && o.name == name);
			return child == null ? null : child.transform;
		}

		public Transform FindChild (string name) { return Find(name); }

		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
	}
}
