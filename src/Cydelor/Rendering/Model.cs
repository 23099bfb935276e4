/*
 * Draws and hides the model by switching its whole GameObject active or inactive.
 */
using UnityEngine;

namespace Cydelor.Rendering
{
	public class Model : MonoBehaviour, IRenderable
	{
		public virtual void Draw()
		{
			gameObject.SetActive(true);
		}

		public virtual void Cull()
		{
			gameObject.SetActive(false);
		}
	}
}
