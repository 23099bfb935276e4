/*
 * Tracks collection across a fixed set of objectives. Awake subscribes to each objective's
 * Collected event and sets the remaining count to the total. Each pickup decrements the count and
 * raises CollectedOne, and reaching zero also raises CollectedAll. Restart re-enables every
 * objective, restores the count and raises Restarted.
 */
using System;
using UnityEngine;

namespace Runner.Courses
{
    public class ObjectiveManager : MonoBehaviour
    {
        // Internal
        public Objective[] objectives;
        public int RemainingCount { get; protected set; }

        public int Count
        {
            get
            {
                return objectives.Length;
            }
        }

        /* Event Handling */
        public event EventHandler CollectedOne;
        public event EventHandler CollectedAll;
        public event EventHandler Restarted;

        protected virtual void Awake()
        {
            Initialize();
        }

        protected virtual void Initialize()
        {
            foreach (var objective in objectives)
            {
                objective.Collected += CollectOne;
            }

            RemainingCount = Count;
        }

        public virtual void Restart()
        {
            foreach (var objective in objectives)
            {
                objective.enabled = true;
            }
            RemainingCount = Count;
            OnRestart(EventArgs.Empty);
        }

        private void CollectOne(object sender, EventArgs e)
        {
            // CollectedOne is raised before CollectedAll, and RemainingCount is already updated
            // for both. For example, with 3 objectives the third pickup brings the count to 0 and
            // raises both events.
            RemainingCount--;
            OnCollectOne(e);
            
            // The equality check fires only on the step that reaches zero.
            if (RemainingCount == 0)
            {
                OnCollectAll(e);
            }
        }

        protected virtual void OnCollectOne(EventArgs e)
        {
            CollectedOne?.Invoke(this, e);
        }

        protected virtual void OnCollectAll(EventArgs e)
        {
            CollectedAll?.Invoke(this, e);
        }

        protected virtual void OnRestart(EventArgs e)
        {
            Restarted?.Invoke(this, e);
        }
    }
}
