/*
 * Shows or hides guidance beacons according to the hints option: objective beacons while
 * collecting, and the exit beacon once everything is collected. Initialize subscribes to
 * CollectedAll and Restarted and sets the starting beacon state. Only HintOption.On shows beacons;
 * Off and Auto both leave them hidden.
 */
using System;
using Runner.Engine;
using Runner.MyIO;
using UnityEngine;

namespace Runner.Courses
{
    public class HintsManager : MonoBehaviour
    {
        public ObjectiveManager objectiveManager;
        public Terminus terminus;

        /* Methods */
        public void Initialize()
        {
            objectiveManager.CollectedAll += HandleCollectedAll;
            objectiveManager.Restarted += HandleRestarted;

            if (Global.optionsManager.Hints == HintOption.On)
            {
                ShowBeaconsObjective();
            }
            else
            {
                HideBeaconsObjective();
            }
            // The exit beacon always starts hidden, whatever the option.
            HideBeaconExit();
        }

        public void ShowBeaconsObjective()
        {
            foreach (var objective in objectiveManager.objectives)
            {
                objective.ShowBeacon();
            }
        }

        public void ShowBeaconExit()
        {
            terminus.ShowBeacon();
        }

        public void HideBeaconsObjective()
        {
            foreach (var objective in objectiveManager.objectives)
            {
                objective.HideBeacon();
            }
        }

        public void HideBeaconExit()
        {
            terminus.HideBeacon();
        }

        /* Event Handling */
        private void HandleCollectedAll(object sender, EventArgs e)
        {
            if (Global.optionsManager.Hints == HintOption.On)
            {
                ShowBeaconExit();
            }
        }

        private void HandleRestarted(object sender, EventArgs e)
        {
            // On restart the exit beacon is hidden and the objective beacons are redrawn.
            // Collected objectives hid their own beacons at pickup.
            HideBeaconExit();

            if (Global.optionsManager.Hints == HintOption.On)
            {
                ShowBeaconsObjective();
            }
        }
    }
}
