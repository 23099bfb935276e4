/*
 * Static vector helpers for movement: projections, jump speed, plane intersection and a layer mask
 * test.
 */
using UnityEngine;

namespace Runner
{
	public static class Utility
	{
		public static Vector3 ProjectOnFloor(Vector3 vector)
		{
			return new Vector3(vector.x, 0, vector.z);
		}

		public static Vector3 ProjectOptimized(Vector3 vector, Vector3 onNormal)
		{
			// Skips Vector3.Project's division by the squared length, so onNormal must have length
			// 1; a normal of length 2 scales the result by 4.
			return Vector3.Dot(vector, onNormal) * onNormal;
		}

		public static Vector3 ProjectOnPlaneOptimized(Vector3 vector, Vector3 planeNormal)
		{
			return vector - ProjectOptimized(vector, planeNormal);
		}

		public static float CalculateJumpSpeed(float height)
		{
			// v = sqrt(2gh), with gravity.y negative: a height of 1 with gravity -9.81 gives about
			// 4.43.
			return Mathf.Sqrt(-2.0f * height * Physics.gravity.y);
		}

		public static Vector3 CrossUp(Vector3 vector)
		{
			// Equal to Vector3.Cross(vector, Vector3.up).
			return new Vector3(-vector.z, 0, vector.x);
		}

		public static Vector3 GetPlaneIntersection(Vector3 planeOrigin, Vector3 planeNormal, Vector3 point, Vector3 direction)
		{
			// Divides by zero when direction lies in the plane.
			float distance = (Vector3.Dot(planeNormal, planeOrigin) - Vector3.Dot(planeNormal, point))
				/ Vector3.Dot(planeNormal, direction);
			return point + distance * direction;
		}

		public static bool BitTest(this LayerMask layerMask, int position)
		{
			return ((1 << position) & layerMask.value) != 0;
		}
	}
}
