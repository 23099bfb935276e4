/*
 * Each Cycle method advances one setting in the options manager, applies any immediate side
 * effect, and then calls UpdateGUI, which rewrites every item's label from the current values. A
 * quality change runs a coroutine that hides the switch behind a fade and blocks the reticle until
 * it completes.
 */
using System;
using System.Collections;
using Runner.Menu;
using Runner.MyIO;
using Runner.MySystem;
using UnityEngine;

namespace Runner.MainMenu
{
    public class OptionsMenuManager : MonoBehaviour
    {
        public MenuItem musicMenuItem;
        public MenuItem soundsMenuItem;
        public MenuItem vrModeMenuItem;
        public MenuItem qualityMenuItem;
        public MenuItem speedMenuItem;
        public MenuItem hudMenuItem;
        public MenuItem hintsMenuItem;

        /* Messages */
        protected virtual void Awake()
        {
            // Labels are filled in Awake so they are correct before the menu is first shown.
            UpdateGUI();
        }

        /* Methods */
        public void CycleMusic()
        {
            // Music is not started or stopped here; BeginCourse reads UseMusic when a course
            // starts.
            Global.optionsManager.CycleUseMusic();
            UpdateGUI();
        }

        public void CycleSound()
        {
            Global.optionsManager.CycleUseSounds();
            // The sound toggle starts or stops ambience immediately.
            if (Global.optionsManager.UseSounds)
            {
                Global.ambienceManager.Play();
            }
            else
            {
                Global.ambienceManager.Stop();
            }
            UpdateGUI();
        }

        public void CycleVRMode()
        {
            Global.optionsManager.CycleUseVRMode();
            // The XR mode follows the new option value at once.
            XRManager.SetXRMode(Global.optionsManager.UseVRMode);
            UpdateGUI();
        }

        public void CycleQuality()
        {
            Global.optionsManager.CycleQuality();
            // The label updates before the fade, so the new value shows immediately.
            UpdateGUI();
            StartCoroutine(ChangingQuality());
        }

        public void CycleSpeed()
        {
            throw new NotSupportedException();
        }

        public void CycleHud()
        {
            Global.optionsManager.CycleHud();
            // Applies the same show or hide rule as the bootstrappers, without waiting for a
            // reload.
            if (Global.optionsManager.Hud)
            {
                Global.mainPlayer.phone.Activate();
            }
            else
            {
                Global.mainPlayer.phone.Deactivate();
            }
            UpdateGUI();
        }

        public void CycleHints()
        {
            Global.optionsManager.CycleHints();
            // Hints are only relabelled here. HintsManager reads the option when a course
            // initializes and when objective events fire.
            UpdateGUI();
        }

        private IEnumerator ChangingQuality()
        {
            // Begin
            Global.mainPlayer.reticleRaycaster.Deactivate();
            // The reticle stays off for the whole switch, and the 0.5 s fade-in is awaited before
            // anything changes.
            yield return Global.mainPlayer.cameraTinter.FadeIn(0.5f, true);
            Global.mainPlayer.cameraTinter.Show();
            // Waits for the end of the frame so a frame is rendered behind the tint before the
            // quality level changes.
            yield return new WaitForEndOfFrame();

            // End
            Global.graphicsManager.SetQualityLevel(Global.optionsManager.Quality);
            // Fades back out over 0.5 s, then re-enables selection.
            yield return Global.mainPlayer.cameraTinter.FadeOut(0.5f);
            Global.mainPlayer.reticleRaycaster.Activate();
        }


        /// <summary>
        /// Every label is rewritten on each call, so one change refreshes the whole menu.
        /// </summary>
        private void UpdateGUI()
        {
            // Local
            var musicStr = BoolToString(Global.optionsManager.UseMusic);
            var soundsStr = BoolToString(Global.optionsManager.UseSounds);
            var vrStr = BoolToString(Global.optionsManager.UseVRMode);
            var qualityStr = QualityToString(Global.optionsManager.Quality);
            var speedStr = SpeedToString(Global.optionsManager.Speed);
            var hudStr = BoolToString(Global.optionsManager.Hud);
            var hintsStr = HintToString(Global.optionsManager.Hints);

            // GUI
            musicMenuItem.SetText(musicStr);
            soundsMenuItem.SetText(soundsStr);
            vrModeMenuItem.SetText(vrStr);
            qualityMenuItem.SetText(qualityStr);
            speedMenuItem.SetText(speedStr);
            hudMenuItem.SetText(hudStr);
            hintsMenuItem.SetText(hintsStr);
        }

        // Converters
        private static string BoolToString(bool boolean)
        {
            return boolean ? "ON" : "OFF";
        }

        private static string QualityToString(Quality quality)
        {
            switch (quality)
            {
                case Quality.Low:
                    return "Low";
                case Quality.Medium:
                    return "Medium";
                case Quality.High:
                    return "High";
                case Quality.Ultra:
                    return "Ultra";
                default:
                    // Any value outside the four named levels is labelled "Default".
                    return "Default";
            }
        }

        private static string SpeedToString(SpeedOption speedOption)
        {
            switch (speedOption)
            {
                case SpeedOption.Slowest:
                    return "Slowest";
                case SpeedOption.Slow:
                    return "Slow";
                case SpeedOption.Standard:
                    return "Standard";
                case SpeedOption.Fast:
                    return "Fast";
                case SpeedOption.Expert:
                    return "Expert";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Maps a speed index to a multiplier: 0 gives 0.65, 2 gives 1 and 4 gives 1.5. Any other
        /// index falls back to 1.
        /// </summary>
        private static float SpeedToFloat(int speed)
        {
            switch (speed)
            {
                case 0:
                    return 0.65f;
                case 1:
                    return 0.8f;
                case 2:
                    return 1f;
                case 3:
                    return 1.25f;
                case 4:
                    return 1.5f;
                default:
                    return 1f;
            }
        }

        /// <summary>
        /// Auto has its own label, but HintsManager shows beacons only for On.
        /// </summary>
        private static string HintToString(HintOption hintOption)
        {
            switch (hintOption)
            {
                case HintOption.Off:
                    return "OFF";
                case HintOption.Auto:
                    return "AUTO";
                case HintOption.On:
                    return "ON";
                default:
                    return "?";
            }
        }
    }
}
