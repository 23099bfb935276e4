/*
 * A collectible whose enabled state decides whether it can be picked up. Enabling it draws the gem
 * and puts its trigger on the trigger layer; disabling it culls the gem and moves the trigger to a
 * layer that ignores collisions. HandleTriggered disables it, hides its beacon and raises
 * Collected.
 */
using System;
using Cydelor.Rendering;
using Cydelor.TriggerSystem;
using UnityEngine;

namespace Runner.Courses
{
    public class Objective : MonoBehaviour, ITriggerable
    {
    	public event EventHandler Collected;

        /* Refs */
        public Model gemModel;
        public Model beaconModel;
        public GameObject trigger;

        /* Messages */
        protected virtual void OnEnable()
        {
            gemModel.Draw();
            trigger.layer = CONSTANT.LAYER_TRIGGER;
        }

        protected virtual void OnDisable()
        {
            gemModel.Cull();
            trigger.layer = CONSTANT.LAYER_IGNORE_COLLISIONS;
        }

        /* Methods */
        public void ShowBeacon()
        {
            beaconModel.Draw();
        }

        public void HideBeacon()
        {
            beaconModel.Cull();
        }

        /* Event Handling */
        public void HandleTriggered(object sender, EventArgs e)
        {
            // Disabling runs OnDisable, which hides the gem and takes the trigger off the trigger
            // layer. ObjectiveManager.Restart turns it back on.
            enabled = false;
            HideBeacon();
            OnCollect(e);
        }

        protected virtual void OnCollect(EventArgs e)
        {
            Collected?.Invoke(this, e);
        }
    }
}
