/*
 * The 2D form of the anchor-and-handle pair. The back and forward handle points mirror the single
 * offset through the anchor.
 */
using UnityEngine;

namespace Bezier
{

	public struct ControlPoint2D
	{
		public Vector2 position;
		public Vector2 handler;

		public float HandlerLength
		{
			get
			{
				return handler.magnitude;
			}
		}

		/// <summary>
		/// For example, position (2,2) with handler (0,1) gives a back handle at (2,1) and a
		/// forward handle at (2,3).
		/// </summary>
		public Vector2 BackHandler
		{
			get
			{
				return position - handler;
			}
		}

		public Vector2 ForwardHandler
		{
			get
			{
				return position + handler;
			}
		}

		public ControlPoint2D(Vector2 position, Vector2 handler)
		{
			this.position = position;
			this.handler = handler;
		}
	}
}
