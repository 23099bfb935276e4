/*
 * Raises focus events for UI colliders under the reticle, remembering the last focused one. A new
 * UI collider gains focus after the previous one loses it, and hitting a non-UI collider or
 * nothing makes the previous one lose focus. Example: the sequence A, A, B, nothing gives gained
 * A, then lost A and gained B, then lost B.
 */
using Cydelor.Events;
using System;
using UnityEngine;

namespace Runner.UI
{
	public class UIReticleRaycaster : ReticleRaycast
	{
		public LayerMask uiMask;

		public event EventHandler UIGainedFocus;
		public event EventHandler UILostFocus;

		private Collider lastCollider;

		protected override void Update()
		{
			if (UpdateReticle())
			{
				// Hit a UI collider
				if (Utility.BitTest(uiMask, hitInfo.collider.gameObject.layer))
				{
					// Skip same collider event
					if (hitInfo.collider.Equals(lastCollider))
					{
						return;
					}

					// Lost focus
					if (lastCollider != null && hitInfo.collider != lastCollider)
					{
						OnUILostFocus(new ColliderEventArgs(lastCollider));
					}

					OnUIGainFocus(new ColliderEventArgs(hitInfo.collider));

					lastCollider = hitInfo.collider;
				}
				// Hit a different collider
				else
				{
					if (lastCollider != null)
					{
						OnUILostFocus(new ColliderEventArgs(lastCollider));
					}

					lastCollider = null;
				}
			}
			// Did not hit a collider
			else
			{
				if (lastCollider != null)
				{
					OnUILostFocus(new ColliderEventArgs(lastCollider));
				}

				lastCollider = null;
			}
		}

		protected virtual void OnUIGainFocus(EventArgs e)
		{
			UIGainedFocus?.Invoke(this, e);
		}

		protected virtual void OnUILostFocus(EventArgs e)
		{
			UILostFocus?.Invoke(this, e);
		}
	}
}
