/*
 * Event arguments holding a raycast hit in a readonly field.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public class RaycastEventArgs : System.EventArgs
	{
		public readonly RaycastHit HitInfo;

		public RaycastEventArgs(RaycastHit hitInfo)
		{
			this.HitInfo = hitInfo;
		}
	}
}
