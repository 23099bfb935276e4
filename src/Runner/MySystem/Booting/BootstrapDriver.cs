/*
 * Boots each newly loaded scene. After every finished load it waits for the end of the frame,
 * finds a Bootstrapper, boots it and remembers it as Current. Every navigation method dismounts
 * Current before asking the transition controller for the next scene, so Current must have been
 * set by at least one completed load.
 */
using System.Collections;
using UnityEngine;

namespace Runner.MySystem.Booting
{
    public class BootstrapDriver : MonoBehaviour
    {
        public Bootstrapper Current { get; private set; }

        public virtual void Initialize()
        {
            Global.transitionController.FinishedLoad += HandleFinishLoad;
        }

        public IEnumerator SyncThenScan()
        {
            yield return new WaitForEndOfFrame();
            // Takes the first Bootstrapper found; if there is none, the Boot call below throws.
            Bootstrapper bootstrapper = FindObjectOfType<Bootstrapper>();
            bootstrapper.Boot();
            Current = bootstrapper;
        }

        public virtual void GoToDisclaimer()
        {
            Current.Dismount();
            Global.transitionController.Transition(CONSTANT.BUILDINDEX_DISCLAIMER);
        }

        public virtual void GoToWorld(int worldIndex)
        {
            Current.Dismount();
            Global.transitionController.TransitionIntoWorld(worldIndex);
        }

        public virtual void GoToNextLevel()
        {
            Current.Dismount();
            Global.transitionController.TransitionToNext();
        }

        public virtual void GoToMainMenu()
        {
            Current.Dismount();
            Global.transitionController.TransitionToMainMenu();
        }

        public virtual void GoToCredits()
        {
            Current.Dismount();
            Global.transitionController.TransitionToCredits();
        }

        private void HandleFinishLoad(object sender, System.EventArgs e)
        {
            StartCoroutine(SyncThenScan());
        }
    }
}
