/*
 * Contract for event arguments that expose a RaycastHit result.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public interface IRaycastArgs
	{
		RaycastHit HitInfo { get; }
	}
}
