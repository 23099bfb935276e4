/*
 * Contract for event arguments that expose a position.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public interface ISpatialEventArgs
	{
		Vector3 Position { get; }
	}
}
