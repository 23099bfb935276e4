/*
 * Drives the game through the example host's text commands ("look", "wait", "press") and checks
 * the active scene and Global state after each step. Each test boots through World.Boot, which
 * deletes the data folder unless keepData is set, so a test starts without progress from earlier
 * tests. ToMenu builds on AcceptDisclaimer: it marks every stage of world 0 before accepting, so
 * accepting leads to the main menu and not into world 0.
 */
using Host;
using Runner.Menu;
using Runner.UI;
using Runner.MySystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;
using Xunit;

namespace Runner.Tests
{
	/// <summary> Boot, the disclaimer and gaze selection, through the example host. </summary>
	public class StartTests
	{
		public static int Scene => SceneManager.GetActiveScene().buildIndex;

		/// <summary> Reads the disclaimer and accepts it with Submit. </summary>
		public static void AcceptDisclaimer(Program program)
		{
			program.Run("look 0 0");
			// 3.1 seconds is enough reading time: the disclaimer test unlocks Play after 2 s plus
			// 1.1 s of looking at it, and the time spent looking away does not count.
			program.Run("wait 3.1");
			program.Run("press Submit");
			// Looking up, so that no menu item is under the reticle when the next scene starts.
			program.Run("look 0 -60");
			program.Run("wait 2.5");
		}

		/// <summary> Boots with world 0 completed, then goes to the main menu. </summary>
		public static Program ToMenu(bool keepData = false)
		{
			Program program = World.Boot(keepData: keepData);
			// Progress must be set before the disclaimer is accepted, because accepting with world
			// 0 unfinished loads the base level instead.
			for (int stage = 0; stage < CONSTANT.COUNT_STAGESPERWORLD; stage++)
				Global.progressManager.Set(0, stage, 1);
			AcceptDisclaimer(program);
			Assert.Equal(CONSTANT.BUILDINDEX_MAINMENU, Scene);
			// The extra second lets the scene's fade finish, so later gaze input reaches the menu.
			program.Run("wait 1");
			Assert.False(Global.mainPlayer.cameraTinter.IsFading);
			return program;
		}

		[Fact]
		public void BootFillsGlobalAndLoadsTheDisclaimerWithAGyroscope()
		{
			World.Boot();
			Assert.NotNull(Global.optionsManager);
			Assert.NotNull(Global.trackRecordManager);
			Assert.Equal(4, Global.levelManager.buildIndices[0][0]);
			Assert.Equal(30, Global.levelManager.buildIndices[8][2]);
			Assert.Equal("Reticle", Global.mainPlayer.reticleRaycaster.reticle.reticleImage.sprite.name);
			Assert.Equal("Trophy", Global.mainPlayer.phone.trophyImage.sprite.name);
			Assert.Equal((int)Global.optionsManager.Quality, QualitySettings.level);
			Assert.True(XRSettings.enabled);
			Assert.False(Cursor.visible);
			Assert.Equal(CONSTANT.BUILDINDEX_DISCLAIMER, Scene);
			Assert.IsType<Runner.Disclaimer.DisclaimerBootstrapper>(Global.bootstrapDriver.Current);
			Assert.True(Global.mainPlayer.cameraTinter.IsFading);
		}

		[Fact]
		public void BootShowsOnlyTheErrorViewWithoutAGyroscope()
		{
			World.Boot(gyroscope: false);
			var bootstrapper = World.Find<ApplicationBootstrapper>();
			Assert.True(bootstrapper.errorParent.activeInHierarchy);
			// The overloaded == of UnityEngine.Object also treats a destroyed object as null.
			Assert.True(bootstrapper.successParent == null);
			World.Wait(1f);
			Assert.Equal(CONSTANT.BUILDINDEX_BOOTSTRAPPER, Scene);
		}

		[Fact]
		public void DisclaimerUnlocksPlayAfterItsReadingTimeAndGoesToWorldZeroFirst()
		{
			Program program = World.Boot();
			var disclaimer = World.Find<Runner.MySystem.Disclaimer>();
			program.Run("look 0 0");
			program.Run("wait 2");
			program.Run("look 0 60");
			program.Run("wait 2");
			program.Run("press Submit");
			Assert.False(disclaimer.playMenuItem.gameObject.activeSelf);
			program.Run("look 0 0");
			program.Run("wait 1.1");
			Assert.True(disclaimer.playMenuItem.gameObject.activeSelf);
			program.Run("press Submit");
			program.Run("wait 2.5");
			Assert.Equal(CONSTANT.BUILDINDEX_BASE_LEVEL, Scene);
			Assert.Equal(0, Game.World);
		}

		[Fact]
		public void DisclaimerGoesToTheMainMenuOnceWorldZeroIsCompleted()
		{
			ToMenu();
		}

		[Fact]
		public void GazeConfirmsAfterTheItemsDurationUnlessLookedAwayAndAtOnceWithSubmit()
		{
			Program program = ToMenu();
			MenuItem music = World.Find<Runner.MainMenu.OptionsMenuManager>().musicMenuItem;
			Reticle reticle = Global.mainPlayer.reticleRaycaster.reticle;
			// After 1 s of gaze the bar is 0.5–0.8 full, so the item's duration lies between 1.25
			// and 2 s.
			program.Run("look 90 -20.6");
			program.Run("wait 1");
			Assert.True(reticle.barImage.enabled);
			Assert.InRange(reticle.barImage.fillAmount, 0.5f, 0.8f);
			Assert.Equal(1.5f, music.root.transform.localScale.x);
			// Looking away clears the bar and the scale, and the gaze timer restarts, so music
			// stays on.
			program.Run("look 0 0");
			Assert.False(reticle.barImage.enabled);
			Assert.Equal(1f, music.root.transform.localScale.x);
			program.Run("wait 1");
			Assert.True(Global.optionsManager.UseMusic);

			// 1.6 s of unbroken gaze confirms, so the duration is at most 1.6 s.
			program.Run("look 90 -20.6");
			program.Run("wait 1.6");
			Assert.False(Global.optionsManager.UseMusic);
			Assert.Equal("OFF", music.text.text);

			program.Run("look 90 -14");
			// Submit confirms the item under the reticle at once, whatever the bar shows.
			program.Run("press Submit");
			Assert.False(Global.optionsManager.UseSounds);
		}
	}
}
