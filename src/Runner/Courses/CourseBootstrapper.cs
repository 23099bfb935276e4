/*
 * Drives one stage from loading to leaving it. Boot resets world-wide state on a world's first
 * stage, wires the objective, exit and death events, and runs a three-second realtime countdown
 * that ends in BeginCourse, which starts movement, the stopwatch and music. Collecting every
 * objective opens the exit, and a death sends the player back to collecting. Entering the exit
 * runs BeginPostgame, which records the stage time, compares the running total with the stored
 * best, launches fireworks and counts down five seconds to the next scene. Dismount stops the
 * player and, on a world's last stage with a better total, writes the buffered stage times as
 * records.
 */
using System.Collections;
using Runner.Engine;
using Runner.Media.Audio;
using Runner.MySystem.Booting;
using UnityEngine;

namespace Runner.Courses
{
    public class CourseBootstrapper : Bootstrapper
    {
        public Course course;
        public HintsManager hintsManager;

        /// <summary>
        /// Per-stage times for the current world. The field is static so it carries over from one
        /// stage's bootstrapper to the next, and it is reallocated only on a world's first stage.
        /// </summary>
        private static float[] stageTimesBuffer;
        /// <summary>
        /// Set in each postgame and read in Dismount to decide whether the world's times are saved.
        /// It is static for the same reason as the buffer.
        /// </summary>
        private static bool isBeatingBestScore;

        public virtual void BeginCourse()
        {
            Game.isPlaying = true;

            // Enter state
            Global.quitListener.enabled = true;

            // Movement
            Global.mainPlayer.PresetMovement();
            Global.mainPlayer.velocityModule.speed = CONSTANT.SCALAR_SPEED_GROUNDED;
            Global.mainPlayer.StartMovement();
            Global.mainPlayer.AcceptInput();

            // HUD
            Global.mainPlayer.phone.SetBannerText("Run!");

            // Times
            Global.stopwatch.Activate();

            // Music
            if (Global.optionsManager.UseMusic)
            {
                Global.musicManager.Play();
            }
        }

        public virtual void BeginPostgame()
        {
            Game.isPlaying = false;

            // Times
            Global.stopwatch.Deactivate();

            // Movement
            Global.mainPlayer.IgnoreInput();

            // Handle Dismount
            Global.quitListener.enabled = false;

            // Update course and score
            var keyTime = Global.stopwatch.TotalDuration - Global.stopwatch.LastKeyTime;
            // keyTime is the time since the key time marked by the previous postgame's SetKeyTime,
            // which is this stage's own time. For example, a total of 95 s with a last key time of
            // 60 s stores 35 s at index Game.Stage.
            stageTimesBuffer[Game.Stage] = keyTime;

            // Compares the running world total, not the single stage, with the stored cumulative
            // best for this world up to this stage. For example, a total of 95 s against a best of
            // 100 s sets the flag.
            isBeatingBestScore = Global.stopwatch.TotalDuration < Global.trackRecordManager.GetBestTimeCumulative(Game.World, Game.Stage);
            if (isBeatingBestScore)
            {
                // The postgame display appears only for a new best; otherwise the phone shows
                // nothing.
                Global.mainPlayer.phone.SetDisplayMode(UI.Phone.DisplayMode.Postgame);
            }
            else
            {
                Global.mainPlayer.phone.SetDisplayMode(UI.Phone.DisplayMode.None);
            }

            // Handle progress
            Global.progressManager.Set(Game.World, Game.Stage, 1);

            // Sounds
            Global.audioHelper.Play(AudioCategory.Game, "Terminate");

            // Fireworks
            course.fireworksManager.Launch();
            // Marks the current total so the next stage's time is measured from this point.
            Global.stopwatch.SetKeyTime();

            // Begin countdown
            StartCoroutine(PostgameCountdown(5));
        }


        /* Messages */
        public override void Boot()
        {
            base.Boot();

            // reset time if this is the first stage
            if (Game.IsInFirstStageOfWorld)
            {
                // Sized to the number of stages per world and indexed by Game.Stage.
                stageTimesBuffer = new float[CONSTANT.COUNT_STAGESPERWORLD];
                isBeatingBestScore = false;

                // HUD
                if (Global.optionsManager.Hud)
                {
                    Global.mainPlayer.phone.Activate();
                }
                else
                {
                    Global.mainPlayer.phone.Deactivate();
                }

                // Sound
                if (Global.optionsManager.UseSounds)
                {
                    Global.ambienceManager.SetAmbience(Game.Theme);
                }
                if (Global.optionsManager.UseMusic)
                {
                    Global.musicManager.SetStyle(Game.Theme);
                }

                // Style
                Global.graphicsManager.SetTheme(Game.Theme);
                // The main menu bootstrapper disables the phone component, so it is re-enabled
                // when a world starts.
                Global.mainPlayer.phone.enabled = true;

                // Times
                Global.stopwatch.Reset();
            }

            // Listeners
            {
                // These three events drive the rest of the stage; the private handlers below are
                // reached only through them.
                course.terminus.Entered += Finish;
                course.objectiveManager.CollectedAll += ActivateTerminus;
                Global.mainPlayer.movementTasker.deathSensor.DetectedDeath += Restart;
            }

            // Style
            Global.graphicsManager.SetBeaconColor(Game.Theme);

            // HUD
            Global.mainPlayer.phone.SetBannerText("");
            Global.mainPlayer.phone.SetDisplayMode(UI.Phone.DisplayMode.Collecting);
            // Shows the remaining count, which ObjectiveManager sets to its total in Awake.
            Global.mainPlayer.phone.SetObjectiveText(course.objectiveManager.RemainingCount);

            // Ready
            hintsManager.Initialize();
            // The exit starts closed and is activated only when CollectedAll fires.
            course.terminus.Deactivate();
            Global.mainPlayer.cameraTinter.FadeOut(1f);

            // Begin
            StartCoroutine(PregameCountdown(3));
        }

        public override void Dismount()
        {
            base.Dismount();

            // Stop movement
            Global.mainPlayer.StopMovement();
            // Detaching this means a death after leaving the stage no longer resets the
            // objectives.
            Global.mainPlayer.movementTasker.deathSensor.DetectedDeath -= Restart;
            Global.stopwatch.Deactivate();

            Global.quitListener.enabled = false;

            // Records are written only at the end of a world's last stage, and only when the
            // cumulative total beat the stored best; all three stage slots are saved together.
            if (Game.IsInLastStageOfWorld && isBeatingBestScore)
            {
                Global.trackRecordManager.Set(Game.World, 0, stageTimesBuffer[0]);
                Global.trackRecordManager.Set(Game.World, 1, stageTimesBuffer[1]);
                Global.trackRecordManager.Set(Game.World, 2, stageTimesBuffer[2]);
                Global.trackRecordManager.Write();
            }
        }

        /* Event Handling */
        private void Restart(object sender, System.EventArgs e)
        {
            // A death returns the player to collecting: the objectives are re-enabled and the
            // beacon and HUD go back to their collecting state.
            DeactivateTerminus();
        }

        private void ActivateTerminus(object sender, System.EventArgs e)
        {
            ActivateTerminus();
        }

        private void Finish(object sender, System.EventArgs e)
        {
            BeginPostgame();
        }


        /* Utility */
        private IEnumerator PregameCountdown(int seconds)
        {
            // The banner counts 3, 2, 1, one realtime second apart, then the course begins.
            // Realtime waits are not affected by Time.timeScale.
            while (seconds > 0)
            {
                Global.mainPlayer.phone.SetBannerText($"Begin in {seconds}");
                yield return new WaitForSecondsRealtime(1f);
                seconds--;
            }
            BeginCourse();
        }

        private IEnumerator PostgameCountdown(int seconds)
        {
            bool showCountdown;
            string prefix;
            System.Action goToAction;
            // This branch is checked first, so it takes precedence over the world-end branch.
            if (Game.IsInLastStageOfGame)
            {
                showCountdown = false;
                prefix = null;
                goToAction = Global.bootstrapDriver.GoToCredits;
            }
            else if (Game.IsInLastStageOfWorld)
            {
                showCountdown = true;
                prefix = "Menu in ";
                goToAction = Global.bootstrapDriver.GoToMainMenu;
            }
            else
            {
                showCountdown = true;
                prefix = "Next stage in ";
                goToAction = Global.bootstrapDriver.GoToNextLevel;
            }

            while (seconds > 0)
            {
                // The decrement comes first, so starting from 5 the banner reads 4, 3, 2, 1, 0. At
                // 0 a one-second fade-in starts during the final wait.
                seconds--;
                if (showCountdown)
                {
                    Global.mainPlayer.phone.SetBannerText(prefix + seconds);
                }
                if (seconds == 0) { Global.mainPlayer.cameraTinter.FadeIn(1f); }
                yield return new WaitForSecondsRealtime(1f);
            }

            // Waits frame by frame until the fade finishes before changing scene.
            while (Global.mainPlayer.cameraTinter.IsFading)
            {
                yield return null;
            }

            // Go to the next level
            goToAction.Invoke();
        }

        private void ActivateTerminus()
        {
            course.terminus.Activate();
            // The beacon turns white while the exit is open; DeactivateTerminus restores the theme
            // colour.
            Global.graphicsManager.SetBeaconColor(Color.white);
            Global.mainPlayer.phone.SetBannerText("Exit!");
            Global.mainPlayer.phone.SetObjectiveText("");
            Global.mainPlayer.phone.SetDisplayMode(UI.Phone.DisplayMode.Exiting);
            Global.mainPlayer.phone.Vibrate();
        }

        private void DeactivateTerminus()
        {
            // Restart re-enables every objective and raises Restarted, which CourseMediaAdapter
            // and HintsManager use to refresh the count and the beacons.
            course.objectiveManager.Restart();
            Global.graphicsManager.SetBeaconColor(Game.Theme);
            Global.mainPlayer.phone.SetBannerText("Run!");
            Global.mainPlayer.phone.SetDisplayMode(UI.Phone.DisplayMode.Collecting);
        }
    }
}
