// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject,
// Transform and RectTransform, with Unity's null semantics for destroyed objects. The lifecycle (messages,
// frames, coroutines, scenes) lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : objectName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else objectName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o == null ? destroyed : ReferenceEquals(this, o); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		/// <summary>
		/// This takes the same path as Destroy here. In Unity, Destroy waits until the end of the
		/// frame, while DestroyImmediate acts at once.
		/// </summary>
		public static void DestroyImmediate(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			// This moves the whole root to the kept scene, even when given a child. Unity keeps
			// only root objects and warns for others.
			if (go != null) go.transform.root.gameObject.sceneName = Engine.DontDestroyScene;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.HierarchyOrder())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<object, object> map;
			GameObject copy = Engine.Clone(source, out map);
			return comp != null ? (Object)map[comp] : copy;
		}
	}

	public struct Scene
	{
		public string name;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal string sceneName;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Scene scene { get { return new Scene { name = transform.root.gameObject.sceneName }; } }

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list, includeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			return AddOnly(type);
		}

		internal Component AddOnly(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is Transform)
			{
				((Transform)c).CopyFrom(transform);
				components[0] = c;
			}
			else components.Add(c);
			c.gameObject = this;
			Engine.Added(c);
			return c;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Send(b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}


		public static GameObject Find(string name)
		{
			// Only the whole name matches here; Unity also reads a name containing '/' as a path
			// down the hierarchy.
			return Engine.HierarchyOrder().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool awoken, live, started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// This only constructs the object; Unity also sends Awake and OnEnable to a new
		/// ScriptableObject.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
			parentTransform = t.parentTransform;
			children.AddRange(t.children);
			foreach (Transform child in children) child.parentTransform = this;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(t)] = this;
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
			}
			if (was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchorMin;
		public Vector2 anchorMax;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// Both bounds are dropped here; Unity keeps them in the attribute's min and max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
