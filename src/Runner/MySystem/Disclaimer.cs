/*
 * Keeps the play button locked until the player has spent enough time reading. Each frame, the
 * player counts as reading while their gaze lies within readingAngle of world forward. Once the
 * accumulated time reaches minReadTime, the play item activates and Submit triggers it. Accepting
 * fades the camera tint, then sends first-time players to world 0 and returning players to the
 * main menu.
 */
using System.Collections;
using Runner.Menu;
using Runner.Movement;
using UnityEngine;

namespace Runner.MySystem
{
	public class Disclaimer : MonoBehaviour
	{
		public float minReadTime;
		public float reticleDistance;
		[Range(0.0f, 90.0f)]
		public float readingAngle;

		public float totalReadingTime;
		public bool isReading;
		public bool hasRead;

		public MenuItem playMenuItem;

		private float readingDotThreshold;

		protected virtual void Awake()
		{
			// Stored as a cosine so the angle check becomes a single dot product; 30° gives about
			// 0.866.
			readingDotThreshold = Mathf.Cos(readingAngle * Mathf.Deg2Rad);

			playMenuItem.Deactivate();
			Global.mainPlayer.reticleRaycaster.Activate();
			Global.mainPlayer.reticleRaycaster.SetDistance(reticleDistance);
		}

		protected virtual void Update()
		{
			if (hasRead)
			{
				if (Input.GetButtonDown("Submit"))
				{
					playMenuItem.action.Invoke();
				}
			}
			else
			{
				isReading = Vector3.Dot(Global.mainPlayer.body.Vision, Vector3.forward) >= readingDotThreshold;
				if (isReading)
				{
					// Uses unscaled time, so a changed time scale does not change how long the
					// player must read.
					totalReadingTime += Time.unscaledDeltaTime;
				}

				if (totalReadingTime >= minReadTime)
				{
					hasRead = true;
					playMenuItem.Activate();
				}
			}
		}

		public void Accept()
		{
			StartCoroutine(Transitioning());
		}

		private IEnumerator Transitioning()
		{
			Global.mainPlayer.reticleRaycaster.Deactivate();
			Global.graphicsManager.SetTint(Theme.Urban);
			if (Global.progressManager.HasCompleted(0))
			{
				yield return Global.mainPlayer.cameraTinter.FadeIn(1.0f, true);
			}
			else
			{
				yield return Global.mainPlayer.cameraTinter.FadeIn(2.0f, true);
			}

			// First time
			if (!Global.progressManager.HasCompleted(0))
			{
				Global.bootstrapDriver.GoToWorld(0);
			}
			// Returning user
			else
			{
				Global.bootstrapDriver.GoToMainMenu();
			}
		}
	}
}
