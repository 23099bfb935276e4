/*
 * Event arguments carrying a direction, normalized on construction to unit length.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public class DirectionalEventArgs : System.EventArgs, IDirectionalEventArgs
	{
		public Vector3 Direction { get; private set; }

		public DirectionalEventArgs(Vector3 direction)
		{
			this.Direction = direction.normalized;
		}
	}
}
