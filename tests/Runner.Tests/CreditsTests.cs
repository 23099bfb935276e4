/*
 * Checks the credits by driving the game with Program commands. One test marks earlier worlds
 * complete, picks the last course and records each distinct credit line until the credits scene
 * ends. The other opens the credits directly and skips them with Submit. Both tests read the
 * current scene through Scene.
 */
using System.Collections.Generic;
using Host;
using Runner.CreditsEngine;
using UnityEngine;
using Xunit;
using static Runner.Tests.StartTests;

namespace Runner.Tests
{
	public class CreditsTests
	{
		[Fact]
		public void TheLastWorldsLastStageRollsTheCreditsThenReturnsToTheMenu()
		{
			World.Boot();
			// Only worlds 1 through COUNT_WORLD - 2 are marked complete; world 0 and the last
			// world keep their stored progress.
			for (int world = 1; world < CONSTANT.COUNT_WORLD - 1; world++)
				for (int stage = 0; stage < CONSTANT.COUNT_STAGESPERWORLD; stage++)
					Global.progressManager.Set(world, stage, 1);
			Program program = ToMenu(keepData: true);
			program.Run("look 17 14");
			program.Run("wait 1.6");
			program.Run("look 0 0");
			var shown = new List<string>();
			bool rolled = false;
			// The loop ends after 3600 frames, or once the credits have appeared and the scene has
			// left them; rolled must be true before a scene change can end it.
			for (int frame = 0; frame < 60 * 60 && !(rolled && Scene != CONSTANT.BUILDINDEX_CREDITS); frame++)
			{
				Program.Frames(1);
				var credits = World.Find<CreditsManager>();
				// Frames before the credits scene loads have no CreditsManager, so they are
				// skipped.
				if (!credits)
					continue;
				if (!rolled)
					Assert.True(Global.quitListener.enabled);
				rolled = true;
				string line = credits.titleText.text + ": " + credits.nameText.text;
				// A line is kept only when the name is set and it differs from the last kept line,
				// so each credit counts once however many frames it stays up.
				if (credits.nameText.text != null && (shown.Count == 0 || shown[^1] != line))
					shown.Add(line);
			}
			Assert.Equal(new[]
			{
				"Game: Runner",
				"Libraries: Cydelor", "Libraries: Bezier",
				"Movement: MovementMachine", "Movement: MantleModule", "Movement: LedgeTester",
			}, shown);
			Assert.Equal(CONSTANT.BUILDINDEX_MAINMENU, Scene);
		}

		[Fact]
		public void SubmitSkipsTheCredits()
		{
			Program program = ToMenu();
			Global.bootstrapDriver.GoToCredits();
			program.Run("wait 3");
			Assert.Equal(CONSTANT.BUILDINDEX_CREDITS, Scene);
			var fireworks = World.Find<CreditsFireworksManager>();
			Assert.Contains(fireworks.fireworks, f => f.particleSystem.playCount > 0);
			program.Run("press Submit");
			program.Run("wait 0.1");
			Assert.Equal(CONSTANT.BUILDINDEX_MAINMENU, Scene);
		}
	}
}
