// The example host: does what Unity and the scene files do, so that the game starts and is played
// from typed input. One command a line on standard input:
//   look YAW PITCH   the headset's rotation in degrees (a positive pitch looks down)
//   press BUTTON     Submit, Cancel, Left, Right, Up or Down, down for one frame
//   tap              a finger touches the screen
//   wait SECONDS     runs frames for that much game time
// After each command it prints a line when the active scene changed, and a line for each visible
// Text whose content changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Runner.MySystem.Booting;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;

namespace Host
{
	public class Program
	{
		public const float FRAME = 1f / 60f;

		private readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
		private int lastScene = -1;

		public static void Main(string[] args)
		{
			var program = new Program();
			program.Start(gyroscope: !args.Contains("--no-gyro"));
			Console.Out.Flush();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
					continue;
				try
				{
					program.Run(line);
				}
				catch (FormatException)
				{
					Console.WriteLine("? " + line);
				}
				Console.Out.Flush();
			}
		}

		/// <summary> Powers the phone on: the engine loads the boot scene. </summary>
		public void Start(bool gyroscope)
		{
			Runtime.Reset();
			SystemInfo.supportsGyroscope = gyroscope;
			Scenes.RegisterAll();
			SceneManager.LoadScene(CONSTANT.BUILDINDEX_BOOTSTRAPPER);
			Frames(1);
			Report();
		}

		/// <summary> Carries out one command, then reports what changed. </summary>
		public void Run(string command)
		{
			string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words[0])
			{
				case "look":
					float yaw = float.Parse(words[1], CultureInfo.InvariantCulture);
					float pitch = float.Parse(words[2], CultureInfo.InvariantCulture);
					InputTracking.SetLocalRotation(XRNode.CenterEye, Quaternion.Euler(pitch, yaw, 0));
					Frames(1);
					break;
				case "press":
					Press(words[1]);
					break;
				case "tap":
					Input.BeginTouch();
					Frames(1);
					break;
				case "wait":
					Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FRAME));
					break;
				default:
					throw new FormatException();
			}
			Report();
		}

		/// <summary> Submit and Cancel are the Return and Escape keys too, as on a keyboard. </summary>
		private static void Press(string button)
		{
			KeyCode key = button == "Submit" ? KeyCode.Return : button == "Cancel" ? KeyCode.Escape : KeyCode.None;
			Input.PressButton(button);
			if (key != KeyCode.None)
				Input.SetKey(key, true);
			Frames(1);
			if (key != KeyCode.None)
				Input.SetKey(key, false);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Runtime.RunFrame(FRAME);
		}

		private void Report()
		{
			int scene = SceneManager.GetActiveScene().buildIndex;
			if (scene != lastScene)
			{
				lastScene = scene;
				var bootstrapper = UnityEngine.Object.FindObjectOfType<Bootstrapper>();
				Console.WriteLine($"scene {scene}: {(bootstrapper ? bootstrapper.GetType().Name : "none")}");
			}
			foreach (Text text in shown.Keys.Where(t => !t).ToList())
				shown.Remove(text);
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Concat(shown.Keys.ToList()).Distinct())
			{
				string content = IsVisible(text) ? text.text ?? "" : null;
				shown.TryGetValue(text, out string before);
				if (content == before)
					continue;
				shown[text] = content;
				if (before != null || !string.IsNullOrEmpty(content))
					Console.WriteLine(content == null ? $"{text.name}: (hidden)" : $"{text.name}: {content}");
			}
		}

		/// <summary> Shown while active, enabled and under no disabled camera. </summary>
		private static bool IsVisible(Text text)
		{
			if (!text.isActiveAndEnabled)
				return false;
			for (Transform t = text.transform; t != null; t = t.parent)
			{
				Camera camera = t.gameObject.GetComponent<Camera>();
				if (camera != null && !camera.enabled)
					return false;
			}
			return true;
		}
	}
}
