/*
 * Boots the game to the main menu and drives it with look, wait and press commands. The tests
 * check best times on the poster and which course items show, choosing a course while the menu
 * fades in, and cycling every option and reading it back from PlayerPrefs. They also cover wiping
 * saved data with Clear and moving around the menu with a gamepad. Gaze choices confirm only while
 * the look is held, so most choices are followed by a wait.
 */
using System.IO;
using Host;
using Runner.MainMenu;
using Runner.Menu;
using Runner.MyIO;
using UnityEngine;
using UnityEngine.XR;
using Xunit;
using static Runner.Tests.StartTests;

namespace Runner.Tests
{
	/// <summary> The main menu: poster, courses, options, Clear and the gamepad. </summary>
	public class MenuTests
	{
		[Fact]
		public void PosterShowsKeptBestTimesAndOnlyCompletedWorldsUnlockTheNextCourse()
		{
			World.Boot();
			// World 0 gets best times written to disk and world 1 gets completed stages before the
			// menu loads.
			Global.trackRecordManager.Set(0, 0, 10.5f);
			Global.trackRecordManager.Set(0, 1, 11.25f);
			Global.trackRecordManager.Set(0, 2, 9.75f);
			Global.trackRecordManager.Write();
			for (int stage = 0; stage < 3; stage++)
				Global.progressManager.Set(1, stage, 1);

			ToMenu(keepData: true);
			TrackRecordPosterEntry first = World.Find<TrackRecordPosterManager>().trackRecordPosterEntries[0];
			Assert.Equal("1", first.titleText.text);
			// Times show as minutes:seconds:hundredths, and the overall total 10.5 + 11.25 + 9.75
			// = 31.5 shows with three fractional digits as 0:31:500.
			Assert.Equal("0:31:500", first.overallTimeText.text);
			Assert.Equal("0:10:50", first.course1TimeText.text);
			Assert.Equal("0:11:25", first.course2TimeText.text);
			Assert.Equal("0:09:75", first.course3TimeText.text);
			TrackRecordPosterEntry second = World.Find<TrackRecordPosterManager>().trackRecordPosterEntries[1];
			// A world with no recorded times shows empty text rather than a time.
			Assert.Equal("", second.overallTimeText.text);
			Assert.Equal("", second.course1TimeText.text);

			MenuItem[] courses = World.Find<MainMenu.MainMenu>().courseMenuItems;
			// The first three course items are shown, and the rest are hidden and moved to the
			// ignore-UI layer.
			Assert.All(courses[..3], c => Assert.True(c.gameObject.activeSelf));
			Assert.All(courses[3..], c => Assert.False(c.gameObject.activeSelf));
			Assert.Equal(CONSTANT.LAYER_IGNORE_UI, courses[3].gameObject.layer);
		}

		[Fact]
		public void ChoosingACourseWhileTheMenuFadesInFadesAndLoadsItsWorldsFirstStage()
		{
			Program program = World.Boot();
			for (int stage = 0; stage < CONSTANT.COUNT_STAGESPERWORLD; stage++)
				Global.progressManager.Set(0, stage, 1);
			program.Run("look 0 0");
			program.Run("wait 3.1");
			program.Run("press Submit");
			// Course 2 stays under the reticle from the moment the menu shows, after a 1 s fade;
			// the menu fades in over 2 s and the course confirms after 1.5 s.
			program.Run("look 0 -14");
			program.Run("wait 1.5");
			Assert.Equal(CONSTANT.BUILDINDEX_MAINMENU, Scene);
			// The camera tinter is still fading 1.5 s and 2.7 s after the look, and the menu scene
			// stays loaded until the final wait.
			Assert.True(Global.mainPlayer.cameraTinter.IsFading);
			program.Run("wait 1.2");
			Assert.True(Global.mainPlayer.cameraTinter.IsFading);
			Assert.Equal(CONSTANT.BUILDINDEX_MAINMENU, Scene);
			program.Run("wait 1.5");
			// World 1 starts at BUILDINDEX_BASE_LEVEL + 3, three stages past world 0's first.
			Assert.Equal(1, Game.World);
			Assert.Equal(CONSTANT.BUILDINDEX_BASE_LEVEL + 3, Scene);
		}

		[Fact]
		public void EachOptionCyclesFollowsItsLabelAndPersists()
		{
			Program program = ToMenu();
			var options = World.Find<OptionsMenuManager>();
			Assert.Equal("Standard", options.speedMenuItem.text.text);

			// Looks straight ahead before the target, so choosing the same item twice confirms
			// again, then holds the look past the confirm time.
			void Choose(string look)
			{
				program.Run("look 0 0");
				program.Run("look " + look);
				program.Run("wait 1.6");
			}

			Choose("90 -20.6");
			Assert.Equal("OFF", options.musicMenuItem.text.text);
			// Music off leaves the ambience playing, and Sounds off stops it after a further
			// second.
			Assert.True(Global.ambienceManager.audioSourceA.isPlaying || Global.ambienceManager.audioSourceB.isPlaying);
			Choose("90 -14");
			Assert.Equal("OFF", options.soundsMenuItem.text.text);
			program.Run("wait 1");
			Assert.False(Global.ambienceManager.audioSourceA.isPlaying || Global.ambienceManager.audioSourceB.isPlaying);
			Choose("90 -7.1");
			Assert.Equal("OFF", options.vrModeMenuItem.text.text);
			Assert.False(XRSettings.enabled);
			Assert.True(Global.mainPlayer.xrInput.enabled);
			Choose("90 0");
			Assert.Equal("High", options.qualityMenuItem.text.text);
			// The label reads High at once, but QualitySettings moves from 1 to 2 only after the
			// extra wait.
			Assert.Equal(1, QualitySettings.level);
			program.Run("wait 1.2");
			Assert.Equal(2, QualitySettings.level);
			Choose("90 7.1");
			Assert.Equal("Standard", options.speedMenuItem.text.text);
			Assert.Equal(1f, options.speedMenuItem.root.transform.localScale.x);
			Choose("90 14");
			Assert.Equal("OFF", options.hudMenuItem.text.text);
			Assert.False(Global.mainPlayer.phone.gameObject.activeSelf);
			Choose("90 20.6");
			Assert.Equal("OFF", options.hintsMenuItem.text.text);
			// Choosing Sounds again turns it back on and restarts the ambience.
			Choose("90 -14");
			Assert.Equal("ON", options.soundsMenuItem.text.text);
			program.Run("wait 1.2");
			Assert.True(Global.ambienceManager.audioSourceA.isPlaying || Global.ambienceManager.audioSourceB.isPlaying);

			// Reloading PlayerPrefs and building a fresh OptionsManager shows that each choice was
			// saved, not only held in memory.
			PlayerPrefs.Reload();
			var reread = new OptionsManager();
			Assert.False(reread.UseMusic);
			Assert.True(reread.UseSounds);
			Assert.False(reread.UseVRMode);
			Assert.Equal(Quality.High, reread.Quality);
			Assert.False(reread.Hud);
			Assert.Equal(HintOption.Off, reread.Hints);
			Assert.Equal(SpeedOption.Standard, reread.Speed);
		}

		[Fact]
		public void ClearWipesProgressAndBestTimesAndReturnsToTheDisclaimer()
		{
			World.Boot();
			Global.trackRecordManager.Set(0, 0, 10f);
			Global.trackRecordManager.Write();
			Program program = ToMenu(keepData: true);
			// Holding the look on Clear for 3.1 s wipes progress, deletes trackRecord.dat and
			// resets best times to infinity. About two seconds later the game goes back to the
			// disclaimer.
			program.Run("look -90 14");
			program.Run("wait 3.1");
			Assert.False(Global.progressManager.HasCompleted(0, 0));
			Assert.False(File.Exists(Path.Combine(World.DataPath, "trackRecord.dat")));
			Assert.Equal(float.PositiveInfinity, Global.trackRecordManager.GetBestTime(0, 0));
			program.Run("wait 2.1");
			Assert.Equal(CONSTANT.BUILDINDEX_DISCLAIMER, Scene);
		}

		[Fact]
		public void GamepadMovesAlongTheLinksOfTheGridTheHeadFaces()
		{
			Program program = ToMenu();
			var inputModule = World.Find<InputModule>();
			MenuItem[] courses = World.Find<MainMenu.MainMenu>().courseMenuItems;
			var options = World.Find<OptionsMenuManager>();

			program.Run("look 0 0");
			// A gamepad press puts the module in joystick mode and turns off the reticle
			// raycaster, and the selected item grows to scale 1.5.
			program.Run("press Right");
			Assert.True(inputModule.isUsingJoystick);
			Assert.False(Global.mainPlayer.reticleRaycaster.enabled);
			program.Run("wait 0.05");
			Assert.Equal(1.5f, courses[0].root.transform.localScale.x);
			program.Run("press Right");
			Assert.Equal(1.5f, courses[1].root.transform.localScale.x);
			Assert.Equal(1f, courses[0].root.transform.localScale.x);
			// A further Right and a Down leave course 2 selected.
			program.Run("press Right");
			program.Run("press Down");
			Assert.Same(courses[1], inputModule.forwardVRNavigation.currentSelectedMenuItem);

			// Each facing has its own navigation grid, so turning right selects the options' music
			// item and unhighlights the course.
			program.Run("look 90 0");
			Assert.Equal(1.5f, options.musicMenuItem.root.transform.localScale.x);
			Assert.Equal(1f, courses[1].root.transform.localScale.x);
			program.Run("press Down");
			Assert.Same(options.soundsMenuItem, inputModule.rightVRNavigation.currentSelectedMenuItem);
			// Cancel goes back to gaze mode, turns the raycaster back on and clears the highlight.
			program.Run("press Cancel");
			Assert.False(inputModule.isUsingJoystick);
			Assert.True(Global.mainPlayer.reticleRaycaster.enabled);
			Assert.Equal(1f, options.soundsMenuItem.root.transform.localScale.x);
			// Listening ends in gamepad mode and begins again in gaze mode.
			program.Run("press Right");
			inputModule.EndListening();
			inputModule.BeginListening();
			Assert.True(Global.mainPlayer.reticleRaycaster.enabled);

			program.Run("look 0 0");
			program.Run("press Left");
			program.Run("press Submit");
			program.Run("wait 1.5");
			Assert.Equal(CONSTANT.BUILDINDEX_BASE_LEVEL + 3, Scene);
		}
	}
}
