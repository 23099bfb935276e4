/*
 * Forwards physics trigger entries to the nearest ITriggerable on this object or its parents. It
 * raises Triggered with the entering object, this trigger's object and the Enter phase.
 */
using System;
using UnityEngine;

namespace Cydelor.TriggerSystem
{

	public class Trigger : MonoBehaviour
	{
		protected ITriggerable Master
		{
			get; private set;
		}

		protected virtual void Awake()
		{
			Master = GetComponentInParent<ITriggerable>();
			// Requires an ITriggerable on this object or a parent; without one, Master is null and
			// this subscription throws.
			Triggered += Master.HandleTriggered;
		}

		protected virtual void OnTriggerEnter(Collider collider)
		{
			var e = new TriggerEventArgs(collider.gameObject, this.gameObject, TriggerPhase.Enter);
			OnTrigger(e);
		}

		#region Events
		public event EventHandler Triggered;

		protected virtual void OnTrigger(EventArgs e)
		{
			Triggered?.Invoke(this, e);
		}
		#endregion Events
	}
}
