/*
 * Carries one trigger contact: the GameObject that entered, the GameObject that owns the trigger,
 * and the phase. The values are fixed at construction.
 */
using System;
using UnityEngine;

namespace Cydelor.TriggerSystem
{
	public class TriggerEventArgs : EventArgs, TriggerArgs
	{
		public GameObject Triggerer { get; private set; }
		public GameObject Triggeree { get; private set; }
		public TriggerPhase Phase { get; private set; }

		public TriggerEventArgs(GameObject triggerer, GameObject triggeree, TriggerPhase phase)
		{
			this.Triggerer = triggerer;
			this.Triggeree = triggeree;
			this.Phase = phase;
		}
	}
}
