using System;
using UnityEngine;

namespace Cydelor.Polygons
{
	/// <summary>
	/// A set of helpful geometry reasoning functions, especially in 2D.
	/// </summary>
	public static class GeometryHelper
	{
		/// <summary>
		/// Gets the intersection 2D.
		/// Does not check sign of directions, so must be equal.
		/// </summary>
		/// <param name="positionA">Position a.</param>
		/// <param name="directionA">Direction a.</param>
		/// <param name="positionB">Position b.</param>
		/// <param name="directionB">Direction b.</param>
		/// <returns>The intersection 2D</returns>
		public static Vector3 GetIntersection2D(Vector3 positionA, Vector3 directionA, Vector3 positionB, Vector3 directionB)
		{
			// Only x and z are used; y of the inputs is ignored.
			float det = positionA.z * directionB.x - positionA.x * directionB.z + positionB.x * directionB.z - positionB.z * directionB.x;
			// Zero when the directions are parallel on the floor plane, including a zero
			// direction.
			float s = directionA.x * directionB.z - directionA.z * directionB.x;

			// Exact zero test: nearly parallel rays pass and give a very distant point.
			if (s == 0)
			{
				throw new ArithmeticException("The two rays do not intersect in R^3");
			}

			float factor = det / s;
			// Example: A (0,0,0) along (1,0,0) and B (2,0,-1) along (0,0,1) gives det 2, s 1,
			// factor 2, result (2,0,0).
			Vector3 result = positionA + factor * directionA;

			return result;
		}

		/// <summary>
		/// Gets the intersection 2D.
		/// Does not check sign of directions, so must be equal.
		/// </summary>
		/// <param name="positionA">Position a.</param>
		/// <param name="directionA">Direction a.</param>
		/// <param name="positionB">Position b.</param>
		/// <param name="directionB">Direction b.</param>
		/// <returns>The intersection 2D</returns>
		public static Vector3 GetIntersection2D(Vector3 positionA, Vector3 directionA, Vector3 positionB, Vector3 directionB, out float s, out float t)
		{
			// s is the parameter along ray A and t along ray B; A+s*dirA equals B+t*dirB at the
			// meeting point.
			float det = directionA.x * directionB.z - directionA.z * directionB.x;
			if (det == 0)
			{
				throw new ArithmeticException("The two rays do not intersect in R^3");
			}
			float det_s = positionA.z * directionB.x - positionA.x * directionB.z + positionB.x * directionB.z - positionB.z * directionB.x;

			s = det_s / det;
			// Solves t from whichever axis of dirB is nonzero to avoid dividing by zero.
			if (directionB.x != 0)
			{
				t = (positionA.x + s * directionA.x - positionB.x) / directionB.x;
			}
			else
			{
				t = (positionA.z + s * directionA.z - positionB.z) / directionB.z;
			}

			Vector3 result = positionA + s * directionA;
			return result;
		}

		/// <summary>
		/// Determines whether the specified vectors are co-directional.
		/// </summary>
		public static bool AreCodirectional(Vector3 directionA, Vector3 directionB)
		{
			// Exact comparison; also true for opposite directions and when either vector is zero.
			return Vector3.Cross(directionA, directionB) == Vector3.zero;
		}

		/// <summary>
		/// Determines if the oriented points a, b, c are clockwise.
		/// </summary>
		/// <param name="normal">The expected normal.</param>
		public static bool AreClockwise(Vector3 a, Vector3 b, Vector3 c, Vector3 normal)
		{
			// With normal up, a positive dot means clockwise seen from above in Unity's
			// left-handed frame.
			return Vector3.Dot(Vector3.Cross(b - a, c - b), normal) > 0;
		}

		public static bool AreRaysCollinear(Vector3 positionA, Vector3 directionA, Vector3 positionB, Vector3 directionB)
		{
			if (!AreCodirectional(directionA, directionB))
			{
				return false;
			}
			// Checks the offset between the origins lies on the same line as the directions.
			Vector3 directionNewToB = positionA - positionB;
			return AreCodirectional(directionA, directionNewToB);
		}

		/// <summary>
		/// Converts from the specified basis vectors to <code>Vector3.up</code>, than projects the onto the xy plane.
		/// </summary>
		/// <returns>The basis vector horizontal.</returns>
		/// <param name="vector">Vector.</param>
		/// <param name="basis">Basis.</param>
		public static Vector3 ToBasisVectorHorizontal(Vector3 vector, params Vector4[] basis)
		{
			// Columns are the first two basis vectors and world up; the inverse expresses the
			// vector in that basis. Needs at least two basis vectors.
			Matrix4x4 matrix = new Matrix4x4(basis[0], basis[1], new Vector4(0, 1, 0, 0), new Vector4(0, 0, 0, 1));
			return matrix.inverse * vector;
		}

		/// <summary>
		/// Checks if line segments a and b intersect (at some point that is not the end).
		/// </summary>
		public static bool DoSegmentsIntersect(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1)
		{
			try
			{
				GetIntersection2D(a0, a1 - a0, b0, b1 - b0, out float s, out float t);
				// Strict bounds exclude touching at endpoints, so segments sharing a vertex do not
				// count.
				return 0 < s && s < 1 && 0 < t && t < 1;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Determines whether x is between vectors in counter clockwise order
		/// </summary>
		public static bool IsBetween(Vector3 x, Vector3 a, Vector3 b)
		{
			// Compares the angle to the bisector with half the angle between a and b; for opposite
			// a and b the bisector is zero. Where a to b turns clockwise seen from above, the
			// counter clockwise span is the wider one, outside the narrower.
			var bisector = a.normalized + b.normalized;
			float xAngle = Vector3.Angle(x, bisector);
			float deltaAngle = Vector3.Angle(a, b);

			return Vector3.Cross(a, b).y > 0 ? xAngle >= (deltaAngle / 2f) : xAngle <= (deltaAngle / 2f);
		}
	}
}
