// A stand-in for the Unity engine (the host of the game), not Unity itself: the device's input and
// hardware, and the XR head tracking, set through host-side members.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Return, Escape, Space }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class SystemInfo
	{
		/// <summary> Whether the device has a gyroscope; set host side. </summary>
		public static bool supportsGyroscope { get; set; }
	}

	public static class Input
	{
		private static readonly HashSet<string> pendingButtons = new HashSet<string>();
		private static readonly HashSet<string> buttonsDown = new HashSet<string>();
		private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly List<Touch> pendingTouches = new List<Touch>();
		private static Touch[] frameTouches = new Touch[0];

		public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
		public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
		public static Touch[] touches => frameTouches;
		public static int touchCount => frameTouches.Length;

		/// <summary> Host side: the button is down for the next frame. </summary>
		public static void PressButton(string buttonName) => pendingButtons.Add(buttonName);

		/// <summary> Host side: a key goes down or up on the next frame. </summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held != keysHeld.Contains(key))
				pendingKeys.Add(key);
		}

		/// <summary> Host side: a stick or trigger's value. </summary>
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		/// <summary> Host side: a finger touches the screen on the next frame. </summary>
		public static void BeginTouch() => pendingTouches.Add(new Touch { phase = TouchPhase.Began });

		internal static void BeginFrame()
		{
			buttonsDown.UnionWith(pendingButtons);
			pendingButtons.Clear();
			foreach (KeyCode key in pendingKeys)
			{
				if (keysHeld.Remove(key))
					keysUp.Add(key);
				else if (keysHeld.Add(key))
					keysDown.Add(key);
			}
			pendingKeys.Clear();
			frameTouches = pendingTouches.ToArray();
			pendingTouches.Clear();
		}

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			keysDown.Clear();
			keysUp.Clear();
			frameTouches = new Touch[0];
		}

		internal static void Reset()
		{
			EndFrame();
			pendingButtons.Clear();
			pendingKeys.Clear();
			pendingTouches.Clear();
			keysHeld.Clear();
			axes.Clear();
			SystemInfo.supportsGyroscope = false;
			XR.InputTracking.SetLocalRotation(XR.XRNode.CenterEye, Quaternion.identity);
		}
	}
}

namespace UnityEngine.XR
{
	public enum XRNode { CenterEye }

	public static class XRSettings
	{
		public static bool enabled;
	}

	public static class InputTracking
	{
		private static readonly Dictionary<XRNode, Quaternion> rotations = new Dictionary<XRNode, Quaternion>();

		public static Quaternion GetLocalRotation(XRNode node) =>
			rotations.TryGetValue(node, out Quaternion rotation) ? rotation : Quaternion.identity;

		/// <summary> Host side: the headset's tracked rotation. </summary>
		public static void SetLocalRotation(XRNode node, Quaternion rotation) => rotations[node] = rotation;

		/// <summary> While XR renders, the head's rotation drives every enabled camera. </summary>
		internal static void ApplyToCameras()
		{
			if (!XRSettings.enabled)
				return;
			foreach (Camera camera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
				camera.transform.localRotation = GetLocalRotation(XRNode.CenterEye);
		}
	}
}
