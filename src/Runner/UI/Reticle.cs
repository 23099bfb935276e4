/*
 * A gaze reticle with a fillable progress bar. Draw and Cull pass through to its model, and
 * SetProgress sets the bar image's fill amount.
 */
using Cydelor.Rendering;
using UnityEngine;
using UnityEngine.UI;

namespace Runner.UI
{
	public class Reticle : MonoBehaviour, IRenderable
	{
		public Transform target;
		public Image reticleImage;
		public Image backImage;
		public Image barImage;
		public Cydelor.Rendering.Model model;

		public void ShowProgressBar()
		{
			backImage.enabled = true;
			barImage.enabled = true;
		}

		public void HideProgressBar()
		{
			backImage.enabled = false;
			barImage.enabled = false;
		}

		public void SetProgress(float value)
		{
			barImage.fillAmount = value;
		}

		public void Draw()
		{
			model.Draw();
		}

		public void Cull()
		{
			model.Cull();
		}
	}
}
