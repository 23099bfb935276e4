/*
 * Selects menu items by gaze. When the reticle raycaster reports focus on a collider, the matching
 * item is highlighted and a countdown fills the reticle's progress bar. When the countdown ends,
 * or Submit is pressed, the current item's action runs. The collider-to-item lookup is rebuilt
 * from menuItems each time the transition controller reports FinishedLoad, so focus events need a
 * finished load first. Losing focus stops the countdown and removes the highlight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Runner.Menu
{
    public class MenuItemManager : MonoBehaviour, IInterruptable
    {
        /// <summary>
        /// Each item's collider becomes a dictionary key, so colliders must be distinct; a repeated
        /// one makes Add throw.
        /// </summary>
        public MenuItem[] menuItems;

        private MenuItem currentMenuItem;
        private Dictionary<Collider, MenuItem> dictionary;


        protected virtual void Awake()
        {
            // Every subscription made here is undone in OnDestroy, so the global objects stop
            // calling into a destroyed manager.
            Global.transitionController.FinishedLoad += HandleFinishedLoad;
            Global.mainPlayer.reticleRaycaster.UIGainedFocus += Highlight;
            Global.mainPlayer.reticleRaycaster.UILostFocus += Dehighlight;
        }
        protected virtual void OnDestroy()
        {
            Global.transitionController.FinishedLoad -= HandleFinishedLoad;
            Global.mainPlayer.reticleRaycaster.UIGainedFocus -= Highlight;
            Global.mainPlayer.reticleRaycaster.UILostFocus -= Dehighlight;
        }
        public void Cancel()
        {
            // Stops a running confirmation countdown. The highlight and progress bar are left as
            // they are.
            StopAllCoroutines();
        }

        private void HandleFinishedLoad(object sender, EventArgs e)
        {
            // A fresh dictionary per load, so items from an earlier load are not kept.
            dictionary = new Dictionary<Collider, MenuItem>(menuItems.Length);
            foreach (var menuItem in menuItems)
            {
                dictionary.Add(menuItem.collider, menuItem);
            }
        }
        private void Highlight(object sender, EventArgs e)
        {
            // The event args must implement IColliderArgs and the collider must be registered, or
            // the cast or the lookup throws.
            var collider = ((Cydelor.Events.IColliderArgs)e).Collider;
            var menuItem = dictionary[collider];
            menuItem.Highlight();
            currentMenuItem = menuItem;
            StartCoroutine(Confirming(menuItem));
        }
        private void Dehighlight(object sender, EventArgs e)
        {
            // Stopping the countdown first keeps it from invoking an action after focus has moved
            // away.
            StopAllCoroutines();
            Global.mainPlayer.reticleRaycaster.reticle.HideProgressBar();
            currentMenuItem.Dehighlight();
        }
        private IEnumerator Confirming(MenuItem menuItem)
        {
            // With fixedDeltaTime 0.02 and confirmDuration 1, alphaStep is 0.02, so the bar fills
            // over about 50 fixed steps.
            float alphaStep = Time.fixedDeltaTime / menuItem.confirmDuration;
            WaitForFixedUpdate wait = new WaitForFixedUpdate();

            Global.mainPlayer.reticleRaycaster.reticle.ShowProgressBar();
            for (float alpha = 0; alpha < 1f; alpha += alphaStep)
            {               
                // Submit ends the wait early, and the action below then runs at once.
                if (Input.GetButtonDown("Submit"))
                {
                    break;
                }                
                else
                {
                    Global.mainPlayer.reticleRaycaster.reticle.SetProgress(alpha);
                    yield return wait;
                }
            }
            
            // Reached whether the countdown filled or Submit broke out of it.
            currentMenuItem.action.Invoke();
            currentMenuItem.Dehighlight();
            Global.mainPlayer.reticleRaycaster.reticle.HideProgressBar();
        }
    }
}
