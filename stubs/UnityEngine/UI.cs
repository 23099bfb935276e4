// A stand-in for the Unity engine (the host of the game), not Unity itself: the UI elements and
// events, which hold their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public int vertexCount => vertices.Length;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
	}

	public class Text : Graphic
	{
		public string text;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		/// <summary> How a host wires a scene's calls. </summary>
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);

		public void Invoke()
		{
			foreach (UnityAction listener in listeners.ToArray())
				listener();
		}
	}
}
