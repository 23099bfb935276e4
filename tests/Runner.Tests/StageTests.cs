/*
 * Plays real stages with Program commands and follows the phone's banner and objective text from
 * the countdown through the gems and the exit to the next stage. Other tests cover best times
 * saved to trackRecord.dat and reread by a new TrackRecordManager, death by falling, the quit
 * prompt, the ring of pooled audio sources, ambience and music fades, and themed graphics.
 * ToFirstStage and WaitForRun set up the stage tests: the first boots through the disclaimer, and
 * the second steps frames until the run begins.
 */
using System.IO;
using System.Linq;
using Host;
using Runner.Courses;
using Runner.Engine;
using Runner.Media.Audio;
using Runner.MyIO;
using Runner.MySystem;
using Runner.PlayerManagement;
using UnityEngine;
using Xunit;
using static Runner.Tests.StartTests;

namespace Runner.Tests
{
	/// <summary> A stage: countdown, gems, exit, best times, death and quitting. </summary>
	public class StageTests
	{
		/// <summary> First start: the disclaimer leads to world 0's first stage. </summary>
		private static Program ToFirstStage()
		{
			Program program = World.Boot();
			AcceptDisclaimer(program);
			Assert.Equal(CONSTANT.BUILDINDEX_BASE_LEVEL, Scene);
			return program;
		}

		private static string Banner => Global.mainPlayer.phone.bannerText.text;

		private static void WaitForRun(Program program)
		{
			// Steps one frame at a time until the banner reads Run!, giving up after 300 frames so
			// that a stage that never starts fails at the next check instead of hanging.
			for (int frame = 0; frame < 300 && Banner != "Run!"; frame++)
				Program.Frames(1);
		}

		[Fact]
		public void AStageCountsDownCollectsTheGemsOpensTheExitAndMovesOn()
		{
			Program program = ToFirstStage();
			var course = World.Find<Course>();
			// At load, the countdown and the objective both read 3. Every gem's beacon shows, and
			// the exit zone and its beacon stay hidden.
			Assert.Equal("Begin in 3", Banner);
			Assert.Equal("3", Global.mainPlayer.phone.objectiveText.text);
			Assert.False(course.terminus.zoneModel.gameObject.activeSelf);
			Assert.All(course.objectiveManager.objectives, o => Assert.True(o.beaconModel.gameObject.activeSelf));
			Assert.False(course.terminus.beacon.renderer.enabled);
			program.Run("look 0 0");
			program.Run("wait 1");
			Assert.Equal("Begin in 2", Banner);
			WaitForRun(program);
			Assert.True(Global.stopwatch.enabled);
			// Looking straight ahead is enough to run: 0.6 s after Run! the player is more than 5
			// units on and has taken the first gem.
			Vector3 start = Global.mainPlayer.body.position;
			program.Run("wait 0.6");
			Assert.True(Global.mainPlayer.body.position.z > start.z + 5f);
			Assert.Equal("2", Global.mainPlayer.phone.objectiveText.text);
			Assert.False(course.objectiveManager.objectives[0].beaconModel.gameObject.activeSelf);
			Assert.False(course.objectiveManager.objectives[0].gemModel.gameObject.activeSelf);
			program.Run("wait 1.2");
			// After the last gem the banner reads Exit!, the exit beacon and zone appear, and the
			// beacon material turns white.
			Assert.Equal("Exit!", Banner);
			Assert.True(course.terminus.beacon.renderer.enabled);
			Assert.True(course.terminus.zoneModel.gameObject.activeSelf);
			Assert.Equal(Color.white, Global.graphicsManager.beaconMaterial.color);

			program.Run("wait 0.6");
			// Reaching the exit marks the stage complete and stops the stopwatch. Each firework
			// plays once, and about five seconds on stage 1 loads.
			Assert.True(Global.progressManager.HasCompleted(0, 0));
			Assert.False(Global.stopwatch.enabled);
			Assert.StartsWith("Next stage in", Banner);
			program.Run("wait 2.5");
			Assert.True(course.fireworksManager.fireworks.All(f => f.particleSystem.playCount == 1));
			program.Run("wait 2.5");
			Assert.Equal(CONSTANT.BUILDINDEX_BASE_LEVEL + 1, Scene);
			Assert.Equal(1, Game.Stage);
		}

		[Fact]
		public void AWorldsStageTimesAreKeptWhenTheRunBeatsTheRecord()
		{
			Program program = ToFirstStage();
			program.Run("look 0 0");
			// Thirty-five seconds of looking ahead runs all three stages of world 0 and returns to
			// the menu, with each stage taking 1.5 to 3 s.
			program.Run("wait 35");
			Assert.Equal(CONSTANT.BUILDINDEX_MAINMENU, Scene);
			float[] times = Enumerable.Range(0, 3).Select(i => Global.trackRecordManager.GetBestTime(0, i)).ToArray();
			Assert.All(times, t => Assert.InRange(t, 1.5f, 3f));
			Assert.True(File.Exists(Path.Combine(World.DataPath, "trackRecord.dat")));

			// The new manager reads the file back. Its cumulative time is the sum of the three
			// times, a world with none is infinite, and Set accepts only a strictly lower time, so
			// an equal time returns false.
			var reread = new TrackRecordManager(CONSTANT.COUNT_WORLD, CONSTANT.COUNT_STAGESPERWORLD);
			Assert.Equal(times, Enumerable.Range(0, 3).Select(i => reread.GetBestTime(0, i)));
			Assert.Equal(times.Sum(), reread.GetBestTimeCumulative(0), 3);
			Assert.Equal(float.PositiveInfinity, reread.GetBestTimeCumulative(1));
			Assert.False(reread.Set(0, 0, times[0]));
			Assert.True(reread.Set(0, 0, times[0] - 1f));
		}

		[Fact]
		public void ASlowerRunKeepsTheRecord()
		{
			World.Boot();
			// Every stage of world 0 is marked complete with a saved 1 s record, which the run
			// that follows does not replace.
			for (int i = 0; i < 3; i++)
			{
				Global.progressManager.Set(0, i, 1);
				Global.trackRecordManager.Set(0, i, 1f);
			}
			Global.trackRecordManager.Write();
			Program program = ToMenu(keepData: true);
			program.Run("look -17 -14");
			program.Run("wait 1.6");
			program.Run("look 0 0");
			program.Run("wait 37");
			Assert.Equal(CONSTANT.BUILDINDEX_MAINMENU, Scene);
			Assert.Equal(1f, new TrackRecordManager(9, 3).GetBestTime(0, 2));
		}

		[Fact]
		public void FallingBelowTheCriticalHeightRestartsAtTheOrigin()
		{
			Program program = ToFirstStage();
			var course = World.Find<Course>();
			int deaths = 0;
			Global.mainPlayer.movementTasker.deathSensor.DetectedDeath += (s, e) => deaths++;
			program.Run("look 0 0");
			WaitForRun(program);
			program.Run("wait 0.6");
			Assert.Equal("2", Global.mainPlayer.phone.objectiveText.text);
			// Turning 90 degrees runs off the course. After the death the stage restarts with all
			// three gems back, the counter at 3 and the exit hidden.
			program.Run("look 90 0");
			program.Run("wait 2.6");
			Assert.Equal(1, deaths);
			Assert.Equal("Run!", Banner);
			Assert.Equal(3, course.objectiveManager.RemainingCount);
			Assert.All(course.objectiveManager.objectives, o => Assert.True(o.enabled && o.gemModel.gameObject.activeSelf));
			Assert.Equal("3", Global.mainPlayer.phone.objectiveText.text);
			Assert.False(course.terminus.zoneModel.gameObject.activeSelf);
		}

		[Fact]
		public void QuitAsksThenFadesToTheMenuSwitchesPromptsAndExpires()
		{
			Program program = ToFirstStage();
			QuitListener quit = Global.quitListener;
			// Looking down for 3.1 s enables the quit listener.
			program.Run("look 0 90");
			program.Run("wait 3.1");
			Assert.True(quit.enabled);

			// One Cancel shows the system camera and a prompt, and a tap changes the prompt's
			// text. The prompt expires after confirmDuration, while two Cancels in a row disable
			// the listener and fade to the menu.
			program.Run("press Cancel");
			Assert.True(quit.systemCamera.enabled);
			Assert.Equal("Press again to quit", quit.confirmText.text);
			program.Run("tap");
			Assert.Equal("Tap anywhere to quit", quit.confirmText.text);
			program.Run("wait " + (quit.confirmDuration + 0.1f));
			Assert.False(quit.systemCamera.enabled);

			program.Run("press Cancel");
			program.Run("press Cancel");
			Assert.False(quit.enabled);
			program.Run("wait 1.2");
			Assert.Equal(CONSTANT.BUILDINDEX_MAINMENU, Scene);
		}

		[Fact]
		public void SoundsPlayThroughARingOfSourcesAndNoneWithSoundsOff()
		{
			World.Boot();
			AudioHelper audio = Global.audioHelper;
			AudioSource[] sources = Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "Audio Source").ToArray();
			// The pool holds audioSourceCapacity sources. Once each holds a clip, one more play
			// reuses source 0 at full volume, so the ring wraps round to the oldest.
			Assert.Equal(audio.audioManager.audioSourceCapacity, sources.Length);
			for (int i = 0; i < sources.Length; i++)
				audio.Play(AudioCategory.Effects, i % 2 == 0 ? ClipNames.LAND : ClipNames.GRIP, 0.5f);
			audio.Play(AudioCategory.Game, ClipNames.COLLECT);
			Assert.Equal(ClipNames.COLLECT, sources[0].clip.name);
			Assert.Equal(1f, sources[0].volume);
			Assert.Equal(ClipNames.GRIP, sources[1].clip.name);
			Assert.All(sources, s => Assert.True(s.isPlaying));
			// An unknown clip name throws KeyNotFoundException.
			Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => audio.Play(AudioCategory.Game, "Missing"));

			// With Sounds off, new plays reach no source.
			Global.optionsManager.CycleUseSounds();
			audio.Play(AudioCategory.Game, ClipNames.TERMINATE);
			Assert.DoesNotContain(sources, s => s.clip.name == ClipNames.TERMINATE);

			// After a start with Sounds off, Sounds on in the menu plays the Urban ambience.
			Program program = ToMenu(keepData: true);
			AmbienceManager ambience = Global.ambienceManager;
			Assert.False(ambience.audioSourceA.isPlaying || ambience.audioSourceB.isPlaying);
			program.Run("look 90 -14");
			program.Run("wait 1.6");
			Assert.True(Global.optionsManager.UseSounds);
			Assert.Contains(new[] { ambience.audioSourceA, ambience.audioSourceB }, s => s.isPlaying && s.clip.name == "Ambience (Urban)");
		}

		[Fact]
		public void AmbienceAndMusicFollowTheTheme()
		{
			World.Boot();
			AmbienceManager ambience = Global.ambienceManager;
			// Switching from Urban to Night crossfades between the two ambience sources. After 4.1
			// s only one plays, Night, at a volume of 0.35 to 0.4.
			ambience.SetAmbience(Theme.Urban);
			World.Wait(4.1f);
			ambience.SetAmbience(Theme.Night);
			World.Wait(4.1f);
			AudioSource playing = ambience.audioSourceA.isPlaying ? ambience.audioSourceA : ambience.audioSourceB;
			Assert.Equal("Ambience (Night)", playing.clip.name);
			Assert.False(ambience.audioSourceA.isPlaying && ambience.audioSourceB.isPlaying);
			Assert.InRange(playing.volume, 0.35f, 0.4f);

			MusicManager music = Global.musicManager;
			music.SetStyle(Theme.Uptown);
			Assert.Equal("Music (Uptown)", music.audioSource.clip.name);
			music.Play();
			Assert.True(music.audioSource.isPlaying);
			Assert.Equal(music.maxVolume, music.audioSource.volume);
			// Stop(1) fades over a second, so the volume is about half at 0.5 s and playback has
			// stopped by 1.1 s.
			music.Stop(1f);
			World.Wait(0.5f);
			Assert.InRange(music.audioSource.volume, 0.3f, 0.5f);
			World.Wait(0.6f);
			Assert.False(music.audioSource.isPlaying);
			// Playing during a fade-out cancels the fade.
			music.Play();
			music.Stop(1f);
			World.Wait(0.5f);
			music.Play();
			World.Wait(0.6f);
			Assert.True(music.audioSource.isPlaying);
			Assert.Equal(music.maxVolume, music.audioSource.volume);
		}

		[Fact]
		public void TheLookFollowsTheThemeTheHeadAndThePlayer()
		{
			Program program = World.Boot();
			Player player = Global.mainPlayer;
			GraphicsManager graphics = Global.graphicsManager;
			// Night selects index 2 of the texture and colour arrays and enables INVERT_ON on the
			// cloud material, while tint Uptown selects tint index 1.
			graphics.SetTheme(Theme.Night);
			Assert.Same(graphics.decorationTextures[2], graphics.armMaterial.mainTexture);
			Assert.Same(graphics.fireworkTextures[2], graphics.fireworkMaterial.mainTexture);
			Assert.True(graphics.cloudMaterial.IsKeywordEnabled("INVERT_ON"));
			Assert.Equal(graphics.themeColors[2], player.phone.objectiveText.color);
			graphics.SetTint(Theme.Uptown);
			Assert.Equal(graphics.tintColors[1], player.cameraTinter.material.color);
			graphics.SetQualityLevel(Quality.Ultra);
			Assert.Equal(3, QualitySettings.level);

			// The tint fades out from black at boot, and in again on demand.
			int alpha = Shader.PropertyToID("_Alpha");
			World.Wait(1.2f);
			Assert.False(player.cameraTinter.enabled);
			Assert.Equal(0f, player.cameraTinter.material.GetFloat(alpha));
			player.cameraTinter.FadeIn(0.5f);
			// FadeOut throws while a FadeIn is running.
			Assert.Throws<System.Exception>(() => player.cameraTinter.FadeOut(0.5f));
			World.Wait(0.6f);
			Assert.Equal(1f, player.cameraTinter.material.GetFloat(alpha));

			// Looking down brings the phone up; the clouds follow the player on their grid.
			player.body.position = new Vector3(14f, 0, -26f);
			program.Run("look 0 80");
			// Looking down moves the arm's focused point onto the phone.
			Assert.True((player.GetComponent<Media.Arm>().focused.position - player.phone.transform.position).magnitude < 1e-4f);
			// With the player at (14, 0, -26), the clouds land at (10, 0, -30), both coordinates
			// rounded down onto their grid.
			World.Wait(1f);
			Assert.Equal(new Vector3(10f, 0, -30f), Global.cloudManager.cloudTransform.position);

			// With VR mode off, XRInput turns the head.
			XRManager.SetXRMode(false);
			// With XR mode off, a look of 30 sets the head's yaw to 30 degrees.
			program.Run("look 30 0");
			Assert.Equal(30f, player.body.head.localRotation.eulerAngles.y, 2);
		}
	}
}
