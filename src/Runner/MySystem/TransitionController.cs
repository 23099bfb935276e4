/*
 * Loads scenes asynchronously in Single mode and raises FinishedLoad when each load completes.
 * World and stage moves go through Game's World and Stage values and the level manager's build
 * index map.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

namespace Runner.MySystem
{
	public class TransitionController : MonoBehaviour
	{
		public LevelManager levelManager;

		public event EventHandler FinishedLoad;

		public virtual void Transition(int buildIndex)
		{
			Load(buildIndex);
		}

		public virtual void TransitionIntoWorld(int worldIndex)
		{
			// Setting World resets Stage to 0, so this loads the world's first stage.
			Game.World = worldIndex;
			Load(Game.CurrentBuildIndex);
		}

		public virtual void TransitionToNext()
		{
			int buildIndex;
			// MoveNextStage increments Stage first. From stage 1, this loads stage 2; from stage
			// 2, Stage becomes 3 and the main menu loads instead.
			if (Game.MoveNextStage())
			{
				buildIndex = Game.CurrentBuildIndex;
			}
			else
			{
				buildIndex = CONSTANT.BUILDINDEX_MAINMENU;
			}

			Load(buildIndex);
		}

		public virtual void TransitionToMainMenu()
		{
			if (SceneManager.GetActiveScene().buildIndex == CONSTANT.BUILDINDEX_MAINMENU)
			{
				throw new Exception("The main menu is already loaded");
			}
			Load(CONSTANT.BUILDINDEX_MAINMENU);
		}

		public virtual void TransitionToCredits()
		{
			Load(CONSTANT.BUILDINDEX_CREDITS);
		}

		private void HandleLoadCompleted(AsyncOperation operation)
		{
			OnFinishLoad(EventArgs.Empty);
		}

		protected virtual void OnFinishLoad(EventArgs e)
		{
			FinishedLoad?.Invoke(this, e);
		}

		/// <summary>
		/// Single mode unloads all non-persistent scenes.
		/// </summary>
		private void Load(int buildIndex)
		{
			AsyncOperation operation = SceneManager.LoadSceneAsync(buildIndex, LoadSceneMode.Single);
			operation.completed += HandleLoadCompleted;
		}
	}
}
