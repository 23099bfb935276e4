/*
 * Collects vertices in insertion order and records the first vertex's bottom and top points as
 * world origins. CreateOutline works on a copy: it merges a closing duplicate of the first point,
 * optionally removes collinear points, shifts positions relative to the bottom origin, and builds
 * an Outline from the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cydelor.Polygons
{
	public class VertexList : IEnumerable<Vertex>
	{
		private readonly LinkedList<Vertex> vertices;

		public int Count
		{
			get
			{
				return vertices.Count;
			}
		}

		public Vector3 WorldOriginBottom
		{
			get;
			private set;
		}

		public Vector3 WorldOriginTop
		{
			get;
			private set;
		}

		public VertexList()
		{
			vertices = new LinkedList<Vertex>();
		}

		public void Add(Vertex vertex)
		{
			// Only the first vertex sets the origins, and later adds never move them.
			if (vertices.Count == 0)
			{
				Vector3 position = vertex.position;

				Vector3 bottom = position;
				bottom.y = vertex.bottom;
				WorldOriginBottom = bottom;

				Vector3 top = position;
				top.y = vertex.top;
				WorldOriginTop = top;
			}
			vertices.AddLast(vertex);
		}

		public Outline CreateOutline(bool simplify)
		{
			// Copying leaves the stored list untouched, so CreateOutline can run more than once.
			// An empty list makes copy.First null and throws.
			var copy = new LinkedList<Vertex>(vertices);
			var first = copy.First.Value;
			// When the last point repeats the first, the last vertex replaces the first, so its
			// bottom, top and visibility describe the closing segment, which Outline stores last.
			if (first.position.Equals(copy.Last.Value.position))
			{
				var lastNode = copy.Last;
				copy.RemoveLast();
				copy.First.Value = lastNode.Value;
			}
			else
			{
				Debug.LogWarning("Not enclosed!");
			}

			if (simplify)
			{
				Simplify(copy);
			}

			// Subtracts the whole bottom origin, y included, and leaves the bottom and top values
			// unchanged; first position (5,2,3) with bottom 1 becomes (0,1,0).
			var next = copy.First;
			while (next != null)
			{
				Vertex v = next.Value;
				v.position = v.position - WorldOriginBottom;
				next.Value = v;
				next = next.Next;
			}

			var outline = new Outline(copy);
			return outline;
		}

		#region Interfaces
		public IEnumerator<Vertex> GetEnumerator()
		{
			return vertices.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion Interfaces

		/// <summary>
		/// Removes each vertex whose neighbours in x-z lie on one line through it, whether the path
		/// runs straight or doubles back. The test uses Unity's tolerant Vector3 equality and the
		/// list as already pruned, so after a removal the next vertex is compared with the removed
		/// node's predecessor.
		/// </summary>
		private static void Simplify(LinkedList<Vertex> vertices)
		{
			var node = vertices.First;
			while (node != null)
			{
				var previous = node.Previous;
				if (previous == null)
				{
					// The ends wrap, so the first vertex's previous neighbour is the last vertex.
					previous = vertices.Last;
				}

				var next = node.Next;
				if (next == null)
				{
					next = vertices.First;
				}

				Vector3 directionPrev = previous.Value.position - node.Value.position;
				directionPrev.y = 0;
				Vector3 directionNext = next.Value.position - node.Value.position;
				directionNext.y = 0;
				// Read before Remove, because a removed node no longer links to the list.
				var following = node.Next;
				if (GeometryHelper.AreCodirectional(directionPrev, directionNext))
				{
					vertices.Remove(node);
				}

				node = following;
			}
		}
	}
}
