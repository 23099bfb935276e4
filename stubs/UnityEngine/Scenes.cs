// A stand-in for the Unity engine (the host of the game), not Unity itself: scenes, saved
// preferences, the log and the player's settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		private static readonly List<(int buildIndex, AsyncOperation operation)> pending = new List<(int, AsyncOperation)>();
		private static Scene active = new Scene { buildIndex = -1 };

		/// <summary> Host side: what the scene of a build index holds, made as its scene file would. </summary>
		public static void RegisterScene(int buildIndex, Action build) => builders[buildIndex] = build;

		public static Scene GetActiveScene() => active;

		/// <summary> Loads at once; the host starts the first scene with it. </summary>
		public static void LoadScene(int sceneBuildIndex) => Load(sceneBuildIndex, null);

		/// <summary> The load happens at the start of the next frame. </summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			var operation = new AsyncOperation();
			pending.Add((sceneBuildIndex, operation));
			return operation;
		}

		internal static void LoadPending()
		{
			var loads = pending.ToList();
			pending.Clear();
			foreach (var (buildIndex, operation) in loads)
				Load(buildIndex, operation);
		}

		private static void Load(int buildIndex, AsyncOperation operation)
		{
			if (!builders.TryGetValue(buildIndex, out Action build))
				throw new ArgumentException($"Scene with build index {buildIndex} is not in the build");
			foreach (GameObject g in GameObject.all.ToArray())
				if (g.transform.parent == null && !g.kept)
					Object.Destroy(g);
			build();
			active = new Scene { buildIndex = buildIndex };
			operation?.Complete();
		}

		internal static void Reset()
		{
			pending.Clear();
			builders.Clear();
			active = new Scene { buildIndex = -1 };
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public event Action<AsyncOperation> completed;

		internal void Complete() => completed?.Invoke(this);
	}

	public static class Application
	{
		/// <summary> Set by the environment variable UNITY_PERSISTENT_DATA_PATH, else a folder in the home. </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Runner");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	/// <summary> Kept in PlayerPrefs.txt in the data folder, one "key value" a line. </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values;

		private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		private static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int space = line.LastIndexOf(' ');
							if (space > 0 && int.TryParse(line.Substring(space + 1), out int value))
								values[line.Substring(0, space)] = value;
						}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(FilePath, values.Select(pair => $"{pair.Key} {pair.Value}"));
		}

		/// <summary> Host side: forgets what was read, so the file is read again. </summary>
		public static void Reload() => values = null;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogFormat(string format, params object[] args) => Console.Error.WriteLine(format, args);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		private static readonly HashSet<string> loggedExceptions = new HashSet<string>();

		/// <summary> Each distinct exception once, as the console shows them collapsed. </summary>
		public static void LogException(Exception exception)
		{
			if (loggedExceptions.Add(exception.ToString()))
				Console.Error.WriteLine("Exception: " + exception);
		}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class QualitySettings
	{
		public static int level;

		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = index;
	}

	/// <summary> The project's settings in ProjectSettings/, copied beside the program. </summary>
	internal static class ProjectSettings
	{
		/// <summary> The list under a "name:" line of an asset, one "- item" a line, empty items kept. </summary>
		internal static List<string> ReadList(string asset, string name)
		{
			var items = new List<string>();
			string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", asset);
			bool inList = false;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line == name + ":")
					inList = true;
				else if (inList && line.StartsWith("-"))
					items.Add(line.Substring(1).Trim());
				else if (inList)
					break;
			}
			return items;
		}
	}

	public struct LayerMask
	{
		private static List<string> layers;

		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		/// <summary> The layers of ProjectSettings/TagManager.asset; -1 for a name that is not there. </summary>
		public static int NameToLayer(string layerName)
		{
			layers ??= ProjectSettings.ReadList("TagManager.asset", "layers");
			return layers.IndexOf(layerName);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
