/*
 * Triangulates a polygon in the x-z plane by brute force. Every index triple i<j<k is tested in
 * turn, and a triple is accepted when its new sides cross no recorded edge, it passes AreClockwise
 * with up, and no other vertex lies inside it. Each accepted triangle adds its sides to the edge
 * matrix, so later candidates must respect it, and the result depends on this scan order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cydelor.Polygons
{
	public class PolygonSolver
	{
		/// <summary>
		/// The triangles.
		/// </summary>
		public readonly ICollection<Tri> tris;

		/// <summary>
		/// The points of the polygon.
		/// </summary>
		public readonly Vector3[] vertices;

		/// <summary>
		/// The adjacency matrix for vertices on the polygon.
		/// </summary>
		public readonly Vector3[,] deltas;

		/// <summary>
		/// The adjacency matrix for added edges.
		/// </summary>
		public readonly bool[,] edges;

		public int N
		{
			get
			{
				return vertices.Length;
			}
		}

		/// <summary>
		/// The vertex array is stored, not copied, and deltas is filled once here, so the positions
		/// must not change before Solve.
		/// </summary>
		public PolygonSolver(Vector3[] vertices)
		{
			this.vertices = vertices;
			this.deltas = new Vector3[N, N];
			this.edges = new bool[N, N];
			this.tris = new LinkedList<Tri>();

			// Seeds only the outline sides, one direction each, i→i+1, including the closing side
			// N-1→0.
			for (int i = 0; i < N; i++)
			{
				int k = (i + 1) % N;
				edges[i, k] = true;
			}

			// deltas[a, b] is vertices[a] - vertices[b], so deltas[b, a] points from a to b; the
			// diagonal stays zero.
			for (int i = 0; i < N; i++)
			{
				for (int k = i + 1; k < N; k++)
				{
					deltas[i, k] = vertices[i] - vertices[k];
					deltas[k, i] = vertices[k] - vertices[i];
				}
			}
		}

		/// <summary>
		/// Tests N^3/6 triples, and each edge check scans about N^2/2 matrix entries, so the cost
		/// grows steeply with N.
		/// </summary>
		public void Solve()
		{
			for (int i = 0; i < N; i++)
			{
				for (int j = i + 1; j < N; j++)
				{
					for (int k = j + 1; k < N; k++)
					{
						if (DoesOutlineIntersectWithEdges(i, j, k))
						{
							continue;
						}

						if (!IsTriangleInSpan(i, j, k))
						{
							continue;
						}

						if (!IsTriangleClear(i, j, k))
						{
							continue;
						}

						tris.Add(new Tri(i, j, k));
						// Sides are stored both ways because the scan in
						// DoesCandidateEdgeIntersect reads entries with ii < jj, plus entries
						// ending at index 0.
						edges[i, j] = true;
						edges[j, k] = true;
						edges[k, i] = true;
						edges[j, i] = true;
						edges[k, j] = true;
						edges[i, k] = true;
					}
				}
			}
		}

		/// <summary>
		/// Tests each side of the candidate, passing the third corner so that the candidate's own
		/// sides are excluded from the scan.
		/// </summary>
		private bool DoesOutlineIntersectWithEdges(int index0, int index1, int index2)
		{
			if (DoesCandidateEdgeIntersect(index0, index1, index2))
			{
				return true;
			}
			if (DoesCandidateEdgeIntersect(index1, index2, index0))
			{
				return true;
			}
			if (DoesCandidateEdgeIntersect(index2, index0, index1))
			{
				return true;
			}
			return false;
		}

		private bool DoesCandidateEdgeIntersect(int begin, int end, int other)
		{
			// Outline sides are never tested here; only new diagonals are checked against recorded
			// edges.
			if (AreAdjacent(begin, end))
			{
				return false;
			}

			for (int i = 0; i < N; i++)
			{
				int ii = i % N;
				// j runs up to N so that jj wraps to 0 and reaches the closing side stored at
				// [N-1, 0].
				for (int j = i + 1; j < N + 1; j++)
				{
					int jj = j % N;
					if (!edges[ii, jj])
					{
						continue;
					}
					if ((ii == begin && jj == end) || (ii == end && jj == begin))
					{
						continue;
					}
					if ((ii == end && jj == other) || (ii == other && jj == end))
					{
						continue;
					}
					if ((ii == begin && jj == other) || (ii == other && jj == begin))
					{
						continue;
					}
					// DoSegmentsIntersect needs 0 < s, t < 1, so edges that only touch this side
					// at an endpoint do not count, and parallel segments report no intersection.
					if (GeometryHelper.DoSegmentsIntersect(vertices[begin], vertices[end], vertices[ii], vertices[jj]))
					{
						return true;
					}
				}
			}

			return false;
		}

		private bool IsTriangleInSpan(int index0, int index1, int index2)
		{
			Vector3 v01 = deltas[index1, index0];
			Vector3 v12 = deltas[index2, index1];
			Vector3 v20 = deltas[index0, index2];

			if (AreAdjacent(index0, index1) && Vector3.Dot(deltas[index1, index0], v01) < 0)
			{
				return false;
			}
			if (AreAdjacent(index1, index2) && Vector3.Dot(deltas[index2, index1], v12) < 0)
			{
				return false;
			}
			if (AreAdjacent(index2, index0) && Vector3.Dot(deltas[index0, index2], v20) < 0)
			{
				return false;
			}

			// Needs Cross(v1-v0, v2-v1)·up > 0; for example, (0,0,0), (0,0,1), (1,0,0) gives
			// (0,1,0), which is accepted. Since indices are always ascending, the order of the
			// vertex array decides which triangles can pass.
			if (!GeometryHelper.AreClockwise(vertices[index0], vertices[index1], vertices[index2], Vector3.up))
			{
				return false;
			}

			return true;
		}

		private bool IsTriangleClear(int index0, int index1, int index2)
		{
			// A vertex that shares a position with a triangle corner but has a different index is
			// tested too, and counts as inside.
			for (int i = 0; i < N; i++)
			{
				if (i == index0 || i == index1 || i == index2)
				{
					continue;
				}

				Vector3 v01 = deltas[index1, index0];
				Vector3 v02 = deltas[index2, index0];
				Vector3 v12 = deltas[index2, index1];

				// Finds the vertex's coordinates along v01 and v02 from corner 0, inside the
				// parallelogram [0,1]². The second test does the same from corner 1, and a point
				// inside both lies in the closed triangle. With (0,0,0), (0,0,1), (1,0,0), the
				// point (0.6,0,0.6) passes the first test but gets -0.2 in the second.
				Vector3 result = GeometryHelper.ToBasisVectorHorizontal(deltas[i, index0], v01, v02);
				if (result.x < 0)
				{
					continue;
				}
				if (result.x > 1)
				{
					continue;
				}
				if (result.y < 0)
				{
					continue;
				}
				if (result.y > 1)
				{
					continue;
				}

				result = GeometryHelper.ToBasisVectorHorizontal(deltas[i, index1], -v01, v12);
				if (result.x < 0)
				{
					continue;
				}
				if (result.x > 1)
				{
					continue;
				}
				if (result.y < 0)
				{
					continue;
				}
				if (result.y > 1)
				{
					continue;
				}

				// A vertex inside the triangle or on its border rejects the candidate.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Indices wrap, so for N = 5 the pairs (4,0) and (2,3) are adjacent but (1,3) is not.
		/// </summary>
		private bool AreAdjacent(int index0, int index1)
		{
			if (index0 == 0 && index1 == N - 1)
			{
				return true;
			}
			if (index1 == 0 && index0 == N - 1)
			{
				return true;
			}
			return Mathf.Abs(index1 - index0) == 1;
		}
	}

	public static class PolygonSolverExtensions
	{

		/// <summary>
		/// Draws cyan debug rays for 100 seconds on each outline side: the side normal, Cross(side
		/// direction, up), at the midpoint, and the unit side direction from the side's start.
		/// </summary>
		public static void DrawNormals(this PolygonSolver solver)
		{
			for (int i = 0; i < solver.N; i++)
			{
				int current = (i) % solver.N;
				int next = (i + 1) % solver.N;
				Vector3 p1 = solver.vertices[current];
				Vector3 p2 = solver.vertices[next];
				Vector3 position = (p1 + p2) / 2f;
				Vector3 normal = Vector3.Cross(solver.deltas[next, current], Vector3.up).normalized;
				Debug.DrawRay(position, normal, Color.cyan, 100f);
				Debug.DrawRay(p1, solver.deltas[next, current].normalized, Color.cyan, 100f);
			}
		}
	}
}
