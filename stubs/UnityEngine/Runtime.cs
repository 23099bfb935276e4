// A stand-in for the Unity engine (the host of the game), not Unity itself: the player loop that
// sends the messages, runs coroutines and invokes, and moves the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Unity's CustomYieldInstruction is abstract, with a keepWaiting property polled each frame;
	/// this one has no members, and a coroutine that yields any subclass other than
	/// WaitForSecondsRealtime resumes on the next frame.
	/// </summary>
	public class CustomYieldInstruction : YieldInstruction { }

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		/// <summary>
		/// Counted on the simulated Time.time and checked only in the Update phase, where Unity
		/// counts real time.
		/// </summary>
		public readonly float seconds;

		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object waitingOn;
		internal int yieldFrame;
		internal int yieldFixedStep;
		internal float resumeTime;
		internal bool done;
		/// <summary> Ran to its end; a stopped coroutine never finishes, so what waits on it waits on, as in Unity. </summary>
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	/// <summary> Host side: the player loop. </summary>
	public static class Runtime
	{
		private enum Phase { FixedUpdate, Update, EndOfFrame }

		private static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
		private static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Invocation> invocations = new List<Invocation>();
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		private static float fixedTime;
		private static int fixedStep;

		private sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeatRate;
		}

		/// <summary> Host side: empties the world, as a fresh start of the player does. </summary>
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all.ToArray())
				if (g.transform.parent == null)
					g.DestroyTree();
			awoken.Clear();
			started.Clear();
			coroutines.Clear();
			invocations.Clear();
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.frameCount = 0;
			fixedTime = 0;
			fixedStep = 0;
			Input.Reset();
			PlayerPrefs.Reload();
			SceneManagement.SceneManager.Reset();
			XR.XRSettings.enabled = false;
			QualitySettings.level = 0;
		}

		/// <summary> Host side: runs one frame of the given length. </summary>
		public static void RunFrame(float deltaTime)
		{
			SceneManagement.SceneManager.LoadPending();
			Time.frameCount++;
			Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
			Time.time += deltaTime;
			Input.BeginFrame();
			XR.InputTracking.ApplyToCameras();

			List<Behaviour> live = Live();
			foreach (Behaviour b in live)
				if (!started.Contains(b) && b.isActiveAndEnabled && started.Add(b))
					Send(b, "Start");
			// Only what has started gets the frame's messages, and starting happens only here, so
			// this one list serves them all; what is destroyed or disabled meanwhile is skipped.

			while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
			{
				fixedTime += Time.fixedDeltaTime;
				float frameTime = Time.time;
				Time.time = fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				SendToStarted(live, "FixedUpdate");
				fixedStep++;
				ResumeCoroutines(Phase.FixedUpdate);
				Time.time = frameTime;
				Time.deltaTime = deltaTime;
			}

			SendToStarted(live, "Update");
			RunInvocations();
			ResumeCoroutines(Phase.Update);
			SendToStarted(live, "LateUpdate");
			ResumeCoroutines(Phase.EndOfFrame);
			Input.EndFrame();
		}

		private static List<Behaviour> Live() =>
			GameObject.all.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>().Where(b => b && awoken.Contains(b)).ToList();

		private static void SendToStarted(List<Behaviour> live, string message)
		{
			foreach (Behaviour b in live)
				if (started.Contains(b) && b.isActiveAndEnabled)
					Send(b, message);
		}

		/// <summary> Calls the named message on the component, whatever its access; exceptions are logged. </summary>
		public static void Send(Component component, string message, params object[] arguments)
		{
			MethodInfo method = FindMessage(component.GetType(), message, arguments.Length);
			if (method == null || !component)
				return;
			try
			{
				method.Invoke(component, arguments);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary> A physics message goes to every behaviour of an active object, disabled ones too, as in Unity. </summary>
		internal static void SendToObject(GameObject gameObject, string message, params object[] arguments)
		{
			if (!gameObject.activeInHierarchy)
				return;
			foreach (Component c in gameObject.components.ToArray())
				if (c is Behaviour b && awoken.Contains(b))
					Send(b, message, arguments);
		}

		private static MethodInfo FindMessage(Type type, string message, int argumentCount)
		{
			if (messages.TryGetValue((type, message), out MethodInfo cached))
				return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == argumentCount);
			messages[(type, message)] = found;
			return found;
		}

		internal static void Awaken(Component component)
		{
			if (component is Behaviour b && awoken.Add(b))
			{
				Send(b, "Awake");
				if (b.isActiveAndEnabled)
					Send(b, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject gameObject, bool nowActive)
		{
			foreach (GameObject g in gameObject.Subtree().ToList())
			{
				if (nowActive && !g.activeInHierarchy || !nowActive && !g.activeSelf)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is Behaviour b))
						continue;
					if (nowActive)
					{
						if (!awoken.Contains(b))
							Awaken(b);
						else if (b.enabled)
							Send(b, "OnEnable");
					}
					else
					{
						if (awoken.Contains(b) && b.enabled)
							Send(b, "OnDisable");
						if (b is MonoBehaviour mb)
							StopCoroutines(mb);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!awoken.Contains(b) || !b.gameObject.activeInHierarchy)
				return;
			Send(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		internal static void Destroying(Component component)
		{
			if (component is Behaviour b)
			{
				if (awoken.Contains(b))
				{
					if (b.isActiveAndEnabled)
						Send(b, "OnDisable");
					Send(b, "OnDestroy");
				}
				if (b is MonoBehaviour mb)
				{
					StopCoroutines(mb);
					CancelInvokes(mb);
				}
				awoken.Remove(b);
				started.Remove(b);
			}
			component.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner).ToList())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		/// <summary> Runs the coroutine to its next yield and records what it waits for. </summary>
		private static void Advance(Coroutine coroutine)
		{
			bool more;
			try
			{
				more = coroutine.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || coroutine.done)
			{
				coroutine.finished = !coroutine.done;
				coroutine.done = true;
				coroutines.Remove(coroutine);
				return;
			}
			coroutine.waitingOn = coroutine.routine.Current;
			coroutine.yieldFrame = Time.frameCount;
			coroutine.yieldFixedStep = fixedStep;
			if (coroutine.waitingOn is WaitForSecondsRealtime wait)
				coroutine.resumeTime = Time.time + wait.seconds;
		}

		private static void ResumeCoroutines(Phase phase)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !c.owner)
					continue;
				// A yielded AsyncOperation falls to the last case and resumes on the next frame,
				// where Unity waits until the operation is done; a pending scene load still runs
				// first, at the start of that frame.
				bool ready = c.waitingOn switch
				{
					WaitForFixedUpdate _ => phase == Phase.FixedUpdate && fixedStep > c.yieldFixedStep,
					WaitForEndOfFrame _ => phase == Phase.EndOfFrame,
					WaitForSecondsRealtime _ => phase == Phase.Update && Time.time >= c.resumeTime - 1e-5f,
					Coroutine other => other.finished && phase != Phase.FixedUpdate,
					_ => phase == Phase.Update && Time.frameCount > c.yieldFrame,
				};
				if (ready)
					Advance(c);
			}
		}

		internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeatRate)
		{
			invocations.Add(new Invocation { owner = owner, method = method, time = Time.time + delay, repeatRate = repeatRate });
		}

		internal static void CancelInvokes(MonoBehaviour owner)
		{
			invocations.RemoveAll(i => i.owner == (object)owner);
		}

		private static void RunInvocations()
		{
			foreach (Invocation i in invocations.ToList())
			{
				if (!invocations.Contains(i) || Time.time < i.time - 1e-5f)
					continue;
				if (i.repeatRate > 0)
					i.time += i.repeatRate;
				else
					invocations.Remove(i);
				if (i.owner && i.owner.gameObject.activeInHierarchy)
					Send(i.owner, i.method);
			}
		}
	}
}
