/*
 * Holds quads as four corner points. To2D flattens a 3D quad by expressing its corners, relative
 * to lowA, in an orthonormal frame built from the quad's own edges.
 */
using System;
using UnityEngine;

namespace Cydelor.Polygons.Data
{

	public struct Rect2D
	{
		public Vector2 lowA, highA;
		public Vector2 lowB, highB;

		public Rect2D(Vector2 lowA, Vector2 highA, Vector2 lowB, Vector2 highB)
		{
			this.lowA = lowA;
			this.highA = highA;
			this.lowB = lowB;
			this.highB = highB;
		}
	}

	public struct Rect3D
	{
		public const int COUNT_VERTEX = 4;
		public const int COUNT_INDEX_TRIANGLE = 6;

		public Vector3 lowA, highA;
		public Vector3 lowB, highB;

		public Rect3D(Vector3 lowA, Vector3 highA, Vector3 lowB, Vector3 highB)
		{
			this.lowA = lowA;
			this.highA = highA;
			this.lowB = lowB;
			this.highB = highB;
		}

		public Rect2D To2D()
		{
			// deltaA runs lowA→lowB, deltaB runs lowA→highA and deltaC runs lowB→highB, so deltaA
			// + deltaC is highB taken relative to lowA.
			Vector3 deltaA = lowB - lowA;
			Vector3 deltaB = highA - lowA;
			Vector3 deltaC = highB - lowB;

			Rect3D local = new Rect3D(
				Vector3.zero, deltaB, deltaA, deltaA + deltaC
			);

			// Gram-Schmidt: x follows lowA→lowB, y is the part of lowA→highA perpendicular to x,
			// and z is their cross product. A flat quad therefore has local z = 0 at every corner.
			Vector3 x = deltaA;
			x.Normalize();
			Vector3 y = deltaB - x * Vector3.Dot(x, deltaB);
			y.Normalize();
			Vector3 z = Vector3.Cross(x, y);

			// The vectors become the matrix columns, and the inverse maps offsets into (x, y, z)
			// coordinates; Rect2D keeps x and y. For example, lowB (2,0,0) and highA (0,3,0) with
			// lowA at the origin give (2,0) and (0,3).
			Matrix4x4 matrix = new Matrix4x4(x, y, z, new Vector4(0, 0, 0, 1));

			return new Rect2D(
				matrix.inverse * local.lowA,
				matrix.inverse * local.highA,
				matrix.inverse * local.lowB,
				matrix.inverse * local.highB
			);
		}
	}
}
