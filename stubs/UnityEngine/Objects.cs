// A stand-in for the Unity engine (the host of the game), not Unity itself: objects, components
// and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary> A destroyed object compares equal to null, as in Unity. </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		public override bool Equals(object other) => other is Object o ? this == o : other == null && this == null;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		/// <summary>
		/// Destroys at once, where Unity delays destruction until after the current update loop; a
		/// Transform is removed here like any other component, while Unity refuses to destroy one.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject gameObject)
				gameObject.DestroyTree();
			else if (obj is Component component)
				component.gameObject.RemoveComponent(component);
			else
				obj.destroyed = true;
		}

		/// <summary> Keeps a root object and its children through scene loads; a child is not kept on its own. </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target as GameObject ?? (target as Component)?.gameObject;
			if (gameObject && gameObject.transform.parent == null)
				gameObject.kept = true;
			else
				Debug.LogWarning("DontDestroyOnLoad only works for root objects");
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		/// <summary> Components of active objects, as Unity finds them. </summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		private bool isActiveSelf = true;

		public int layer;
		public string tag = "Untagged";

		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			all.Add(this);
		}

		public bool activeSelf => isActiveSelf;
		public bool activeInHierarchy => !destroyed && isActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == isActiveSelf)
				return;
			bool before = activeInHierarchy;
			isActiveSelf = value;
			if (activeInHierarchy != before)
				Runtime.ActivationChanged(this, !before);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.Attach(this);
			components.Add(component);
			if (activeInHierarchy)
				Runtime.Awaken(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		internal void RemoveComponent(Component component)
		{
			Runtime.Destroying(component);
			components.Remove(component);
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.DestroyTree();
			foreach (Component component in components.ToArray())
				Runtime.Destroying(component);
			destroyed = true;
			transform.SetParent(null);
			all.Remove(this);
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.Subtree())
					yield return g;
		}
	}

	public class Component : Object
	{
		private GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public string tag => owner.tag;

		internal void Attach(GameObject gameObject)
		{
			owner = gameObject;
			// The name is copied once, so renaming the GameObject later leaves the component's
			// name as it was, unlike Unity, where a component's name is its GameObject's.
			name = gameObject.name;
		}

		public T GetComponent<T>() => owner.GetComponent<T>();

		/// <summary>
		/// Looks at every ancestor, active or not, whereas Unity's default skips components on
		/// inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default;
		}
	}

	public sealed class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent => parentTransform;
		public Transform root => parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 scale = lossyScale;
			return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}

		/// <summary> Keeps the world position and rotation, as Unity does by default. </summary>
		public void SetParent(Transform newParent)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			// Only position and rotation are restored, so localScale stays and the world scale
			// changes under a scaled parent, where Unity also adjusts localScale to keep it.
			position = worldPosition;
			rotation = worldRotation;
			if (!gameObject.destroyed && gameObject.activeInHierarchy != wasActive)
				Runtime.ActivationChanged(gameObject, !wasActive);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (value == isEnabled)
					return;
				isEnabled = value;
				Runtime.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Runtime.StartCoroutine(this, routine);

		public void StopAllCoroutines() => Runtime.StopCoroutines(this);

		public void Invoke(string methodName, float time) => Runtime.Schedule(this, methodName, time, -1f);

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.Schedule(this, methodName, time, repeatRate);

		public void CancelInvoke() => Runtime.CancelInvokes(this);
	}
}
