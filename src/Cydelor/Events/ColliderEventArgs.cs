/*
 * Event arguments carrying the Collider involved, exposed through IColliderArgs.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public class ColliderEventArgs : System.EventArgs, IColliderArgs
	{
		public Collider Collider { get; private set; }

		public ColliderEventArgs(Collider collider)
		{
			this.Collider = collider;
		}
	}
}
