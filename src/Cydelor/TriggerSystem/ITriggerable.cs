/*
 * Contract for a receiver of trigger events in the standard event-handler shape.
 */
using UnityEngine;

namespace Cydelor.TriggerSystem
{
	public interface ITriggerable
	{
		void HandleTriggered(object sender, System.EventArgs e);
	}
}
