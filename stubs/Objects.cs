// A plain stand-in for the Unity engine, not the engine: objects, components, behaviours and
// transforms, with only the members that the game's scripts and the example call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Copies a GameObject with its components, their fields copied, into the scene.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					Component clone = (Component)component.MemberwiseClone();
					clone.gameObject = copy;
					copy.components.Add(clone);
				}
			}
			return copy;
		}
	}

	/// <summary>A new GameObject joins the running scene.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			this.transform = this.AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			this.activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			this.components.Add(component);
			return component;
		}

		/// <summary>The first component of that type or a subtype, or null.</summary>
		public Component GetComponent(Type type)
		{
			return this.components.Find(type.IsInstanceOfType);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)this.GetComponent(typeof(T));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return this.gameObject.transform; }
		}

		public override string name
		{
			get { return this.gameObject.name; }
			set { this.gameObject.name = value; }
		}

		public Component GetComponent(Type type)
		{
			return this.gameObject.GetComponent(type);
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>Calls that method of this behaviour after time seconds of scene time.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { due = Engine.time + time, behaviour = this, method = methodName });
		}
	}

	/// <summary>Position and rotation, relative to the parent where there is one.</summary>
	public sealed class Transform : Component
	{
		Transform parentTransform;

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		/// <summary>Setting the parent keeps the world position and rotation, as Unity does.</summary>
		public Transform parent
		{
			get { return this.parentTransform; }
			set
			{
				Vector3 worldPosition = this.position;
				Quaternion worldRotation = this.rotation;
				this.parentTransform = value;
				this.position = worldPosition;
				this.rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get { return this.parent == null ? this.localPosition : this.parent.position + this.parent.rotation * this.localPosition; }
			set { this.localPosition = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * (value - this.parent.position); }
		}

		public Quaternion rotation
		{
			get { return this.parent == null ? this.localRotation : this.parent.rotation * this.localRotation; }
			set { this.localRotation = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles
		{
			get { return this.localRotation.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 up
		{
			get { return this.rotation * new Vector3(0, 1, 0); }
		}

		public Vector3 forward
		{
			get { return this.rotation * new Vector3(0, 0, 1); }
		}

		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			this.localRotation = (this.localRotation * Quaternion.Euler(xAngle, yAngle, zAngle)).normalized;
		}

		internal bool IsWithin(Transform root)
		{
			return this == root || (this.parent != null && this.parent.IsWithin(root));
		}
	}
}
