/*
 * Holds a 3D anchor and one handle offset. The back and forward handle points mirror that offset
 * through the anchor.
 */
using UnityEngine;

namespace Bezier
{

	public struct ControlPoint
	{
		public Vector3 position;
		public Vector3 handler;

		public float HandlerLength
		{
			get
			{
				return handler.magnitude;
			}
		}

		/// <summary>
		/// For example, position (0,0,0) with handler (1,0,0) gives a back handle at (-1,0,0) and a
		/// forward handle at (1,0,0).
		/// </summary>
		public Vector3 BackHandler
		{
			get
			{
				return position - handler;
			}
		}

		public Vector3 ForwardHandler
		{
			get
			{
				return position + handler;
			}
		}

		public ControlPoint(Vector3 position, Vector3 handler)
		{
			this.position = position;
			this.handler = handler;
		}
	}
}
