/*
 * Mirrors objective progress onto the phone and plays a sound for each pickup. It does this by
 * subscribing to the objective manager's three events in Awake, and each handler rewrites the
 * remaining count.
 */
using Runner.Media.Audio;
using UnityEngine;

namespace Runner.Courses
{
    public class CourseMediaAdapter : MonoBehaviour
    {
        public ObjectiveManager objectiveManager;

        /* Messages */
        protected virtual void Awake()
        {
            Initialize();
        }

        /* Event Handling */
        private void HandleCollected(object sender, System.EventArgs e)
        {
            Global.audioHelper.Play(AudioCategory.Game, "Collect");
            // Runs after ObjectiveManager has already decremented, so it shows the new value. For
            // example, with 5 objectives the first pickup shows 4.
            Global.mainPlayer.phone.SetObjectiveText(objectiveManager.RemainingCount);
        }

        private void HandleCollectedAll(object sender, System.EventArgs e)
        {
            Global.mainPlayer.phone.SetObjectiveText(objectiveManager.RemainingCount);
        }

        private void HandleRestarted(object sender, System.EventArgs e)
        {
            Global.mainPlayer.phone.SetObjectiveText(objectiveManager.RemainingCount);
        }

        /* Methods */
        private void Initialize()
        {
            objectiveManager.CollectedOne += HandleCollected;
            objectiveManager.CollectedAll += HandleCollectedAll;
            objectiveManager.Restarted += HandleRestarted;
            // The initial text uses Count, the array length, which is available even before the
            // manager's own Awake has set RemainingCount.
            Global.mainPlayer.phone.SetObjectiveText(objectiveManager.Count);
        }
    }
}
