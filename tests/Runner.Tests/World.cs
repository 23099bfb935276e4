using System;
using System.IO;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using Xunit;

// The stand-in is one static world, as Unity is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Runner.Tests
{
	/// <summary> Starts the game through the example host, on a data folder of the tests' own. </summary>
	public static class World
	{
		public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "runner-tests-" + Environment.ProcessId);

		[ModuleInitializer]
		internal static void PointDataFolder()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		}

		/// <summary> Powers the phone on, by default with no saved data. </summary>
		public static Program Boot(bool gyroscope = true, bool keepData = false)
		{
			if (!keepData && Directory.Exists(DataPath))
				Directory.Delete(DataPath, true);
			var program = new Program();
			program.Start(gyroscope);
			return program;
		}

		/// <summary> An empty world for a test that builds its own objects. </summary>
		public static void Empty()
		{
			if (Directory.Exists(DataPath))
				Directory.Delete(DataPath, true);
			Runtime.Reset();
		}

		/// <summary> A solid box on the layer; obstacles take their pivot on their top, through center. </summary>
		public static void Box(int layer, Vector3 position, Vector3 size, Vector3 center = default)
		{
			var box = new GameObject("Box") { layer = layer };
			box.transform.position = position;
			var collider = box.AddComponent<BoxCollider>();
			collider.size = size;
			collider.center = center;
		}

		public static void Wait(float seconds) => Program.Frames((int)Math.Round(seconds / Program.FRAME));

		public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	}
}
