/*
 * Rolls credits read from a tab-separated text asset. Each line's first field is a title and each
 * further field is a name under it. The coroutine shows every name for displayDuration seconds
 * with an animation trigger and a firework burst, then plays a finale, fades in and returns to the
 * main menu. The quit listener is enabled for the sequence, and Skip returns to the menu at once.
 */
using System.Collections;
using Cydelor.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Runner.CreditsEngine
{
    public class CreditsManager : MonoBehaviour
    {
        public TextAsset namesTextAssset;
        public float initialDelay;
        public float displayDuration;
        public CreditsFireworksManager creditsFireworksManager;
        public Text titleText;
        public Text nameText;
        public Animator canvasAnimator;

        /// <summary>
        /// Hashed once per instance so the triggers are not looked up by string on every call.
        /// </summary>
        private readonly int ID_DISPLAY = Animator.StringToHash("display");
        private readonly int ID_COMPLETE = Animator.StringToHash("complete");

        /* Messages */
        protected virtual void Awake()
        {
            titleText.text = null;
            nameText.text = null;
        }

        /* Methods */
        public void BeginCreditsSequence()
        {
            StartCoroutine(RollingCredits());
        }

        public void Skip()
        {
            Global.bootstrapDriver.GoToMainMenu();
        }

        private IEnumerator RollingCredits()
        {
            MultiDictionary<string, string> dictionary = GetDictionaryAuto();

            // Enter state
            Global.quitListener.enabled = true;

            // Begin
            yield return new WaitForSecondsRealtime(initialDelay);
            foreach (string title in dictionary.Keys)
            {
                titleText.text = title;

                foreach (string name in dictionary[title])
                {
                    nameText.text = name;

                    var duration = displayDuration;
                    {
                        canvasAnimator.SetTrigger(ID_DISPLAY);
                        // Scales the animator so one second of clip time lasts duration seconds.
                        // For example, a 4 s duration gives a speed of 0.25.
                        canvasAnimator.speed = 1 / duration;
                        creditsFireworksManager.Detonate();
                    }
                    yield return new WaitForSecondsRealtime(duration);
                }
            }

            creditsFireworksManager.DetonateAll();
            // Normal speed is restored before the completion trigger plays.
            canvasAnimator.speed = 1f;
            canvasAnimator.SetTrigger(ID_COMPLETE);
            yield return new WaitForSecondsRealtime(8f);

            Global.mainPlayer.cameraTinter.FadeIn(2f);
            yield return new WaitForSecondsRealtime(2f);

            // Exit state
            Global.quitListener.enabled = false;

            // End
            Global.bootstrapDriver.GoToMainMenu();
        }

        private MultiDictionary<string, string> GetDictionaryAuto()
        {
            // CR and LF are both separators and empty entries are dropped, so CRLF line endings
            // and blank lines produce no empty lines.
            var lines = namesTextAssset.text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            var dictionary = new MultiDictionary<string, string>(lines.Length);
            foreach (var line in lines)
            {
                // For example, "Art\tA\tB" adds A and B under Art, while a line holding only a
                // title adds nothing.
                var tokens = line.Split(new[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int i = 1; i < tokens.Length; i++)
                {
                    dictionary.Add(tokens[0], tokens[i]);
                }
            }
            return dictionary;
        }
    }
}
