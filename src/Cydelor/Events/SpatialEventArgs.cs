/*
 * Event arguments carrying a position, exposed through ISpatialEventArgs.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public class SpatialEventArgs : System.EventArgs, ISpatialEventArgs
	{
		public Vector3 Position { get; private set; }

		public SpatialEventArgs(Vector3 position)
		{
			this.Position = position;
		}
	}
}
