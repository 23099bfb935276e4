/*
 * Builds a new mesh that shows the other side of the input. Normals are negated, UVs are negated,
 * vertices are copied as they are, and each triangle's winding is reversed by swapping its second
 * and third indices.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cydelor
{

	public static class MeshExtensions
	{

		public static Mesh Flip(this Mesh mesh)
		{

			var vertices = new List<Vector3>(mesh.vertices);
			var normals = new List<Vector3>(mesh.normals);
			// Both loops index by vertexCount, so the mesh needs one normal and one UV per vertex.
			for (int i = 0; i < mesh.vertexCount; i++)
			{
				normals[i] = -normals[i];
			}
			var uv = new List<Vector2>(mesh.uv);
			for (int i = 0; i < mesh.vertexCount; i++)
			{
				// For example, a UV of (0.25, 0.5) becomes (-0.25, -0.5).
				uv[i] = -uv[i];
			}

			int x = 0;
			int triangleCount = mesh.triangles.Length;
			var triangles = new List<int>(triangleCount);
			// Reads indices three at a time; triangle (0,1,2) is written as (0,2,1), which turns
			// its front face around.
			while (x < triangleCount)
			{
				int a = x++;
				int b = x++;
				int c = x++;
				triangles.Add(mesh.triangles[a]);
				triangles.Add(mesh.triangles[c]);
				triangles.Add(mesh.triangles[b]);
			}

			Mesh output = new Mesh
			{
				vertices = vertices.ToArray(),
				normals = normals.ToArray(),
				uv = uv.ToArray(),
				triangles = triangles.ToArray()
			};
			return output;
		}
	}
}
