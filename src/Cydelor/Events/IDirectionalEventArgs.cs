/*
 * Contract for event arguments that expose a direction vector.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public interface IDirectionalEventArgs
	{
		Vector3 Direction { get; }
	}
}
