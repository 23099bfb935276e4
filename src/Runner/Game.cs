using UnityEngine;

namespace Runner
{
	public static class Game
	{
		public static bool isPlaying = false;

		private static int world;
		private static int stage;

		/// <summary>
		/// Worlds 0-2 map to theme 0, 3-5 to 1, 6-8 to 2; relies on Theme having those values in
		/// that order.
		/// </summary>
		public static Theme Theme
		{
			get
			{
				return (Theme)(World / CONSTANT.COUNT_WORLDSPERLAND);
			}
		}
		public static int World
		{
			get
			{
				return world;
			}
			set
			{
				world = value;

				// When changing world, the stage is reset
				Stage = 0;
			}
		}
		public static int Stage
		{
			get
			{
				return stage;
			}
			set
			{
				stage = value;
			}
		}
		// Gets the currently loaded buildindex (important at runtime)
		public static int CurrentBuildIndex
		{
			get
			{
				// Throws if World or Stage has no entry in the level manager.
				return Global.levelManager.buildIndices[World][Stage];
			}
		}
		public static bool IsInFirstStageOfWorld
		{
			get
			{
				return Stage == 0;
			}
		}
		public static bool IsInLastStageOfWorld
		{
			get
			{
				return Stage + 1 == CONSTANT.COUNT_STAGESPERWORLD;
			}
		}
		public static bool IsInLastStageOfGame
		{
			get
			{
				if(!IsInLastStageOfWorld)
				{
					return false;
				}

				if (World + 1 < CONSTANT.COUNT_WORLD)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Moves to next stage, while ensuring a valid stage
		/// </summary>
		/// <returns>True if there are stages remaining in the current world.</returns>
		public static bool MoveNextStage()
		{
			return ++Stage < CONSTANT.COUNT_STAGESPERWORLD;
		}
	}
}
