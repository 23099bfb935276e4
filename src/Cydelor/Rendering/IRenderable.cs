/*
 * Contract for objects that can be drawn or culled.
 */
using UnityEngine;

namespace Cydelor.Rendering
{
	public interface IRenderable
	{
		void Draw();
		void Cull();
	}
}
