/*
 * Event arguments carrying one Vector3, exposed through IVector3Args.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public class Vector3EventsArgs : System.EventArgs, IVector3Args
	{
		public Vector3 Vector3 { get; private set; }

		public Vector3EventsArgs(Vector3 vector3)
		{
			this.Vector3 = vector3;
		}
	}
}
