/*
 * Contract describing a trigger: both game objects involved and its phase.
 */
using UnityEngine;

namespace Cydelor.TriggerSystem
{
	public interface TriggerArgs
	{
		GameObject Triggerer { get; }
		GameObject Triggeree { get; }
		TriggerPhase Phase { get; }
	}
}
