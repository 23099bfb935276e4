/*
 * Each frame copies the XR center-eye tracked rotation onto the body head's local rotation.
 */
using UnityEngine;
using UnityEngine.XR;

namespace Runner.Movement
{
	public class XRInput : MonoBehaviour
	{
		public Body target;

		protected virtual void Update()
		{
			target.head.localRotation = InputTracking.GetLocalRotation(XRNode.CenterEye);
		}
	}
}
