/*
 * Contract for event arguments that expose a Collider.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public interface IColliderArgs
	{
		Collider Collider { get; }
	}
}
