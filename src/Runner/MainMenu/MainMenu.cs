/*
 * On Start, fills the track-record poster and unlocks course entries by progress. Its public
 * methods switch off the reticle, run a tinted fade and change scene through the bootstrap driver.
 * Clear wipes progress and records before returning to the disclaimer.
 */
using System.Collections;
using Cydelor.Collections;
using Runner.Media.Audio;
using Runner.Menu;
using Runner.MyIO;
using Runner.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Runner.MainMenu
{
    public class MainMenu : MonoBehaviour
    {
        public TrackRecordPosterManager trackRecordPosterManager;
        public MenuItem[] courseMenuItems;

        /* Messages */
        protected virtual void Start()
        {
            trackRecordPosterManager.UpdatePosterAuto();
            // The first entry is always available, and entry i + 1 unlocks once world i is
            // completed. The loop therefore needs at least nine menu items.
            courseMenuItems[0].enabled = true;
            for (var i = 0; i < 8; i++)
            {
                if (Global.progressManager.HasCompleted(i))
                {
                    courseMenuItems[i + 1].Activate();
                }
                else
                {
                    courseMenuItems[i + 1].Deactivate();
                }
            }
        }

        /* Methods */
        public void LoadWorld(int worldIndex)
        {
            // Switching off the reticle stops further selections during the fade.
            Global.mainPlayer.reticleRaycaster.Deactivate();

            StartCoroutine(FadeThenLoad(worldIndex));
        }

        public void Clear()
        {
            Global.mainPlayer.reticleRaycaster.Deactivate();

            StartCoroutine(FadeThenRestart());
        }

        private IEnumerator FadeThenLoad(int worldIndex)
        {
            // Integer division groups worlds into lands. For example, with 3 worlds per land,
            // world 4 gets theme 1.
            var theme = (Theme)(worldIndex / CONSTANT.COUNT_WORLDSPERLAND);
            Global.graphicsManager.SetTint(theme);
            // Yielding on the fade waits for it to finish before the scene changes.
            yield return Global.mainPlayer.cameraTinter.FadeIn(1f, true);
            Global.bootstrapDriver.GoToWorld(worldIndex);
        }

        private IEnumerator FadeThenRestart()
        {
            Global.progressManager.Clear();
            Global.trackRecordManager.Clear();
            yield return Global.mainPlayer.cameraTinter.FadeIn(2f, true);
            Global.bootstrapDriver.GoToDisclaimer();
        }
    }
}
