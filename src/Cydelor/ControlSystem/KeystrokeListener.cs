/*
 * Shows target while signalButton is held, or hides it while held if invert is set.
 */
using UnityEngine;

namespace Cydelor.ControlSystem
{
	public class KeystrokeListener : MonoBehaviour
	{
		public KeyCode signalButton;
		public GameObject target;
		public bool invert;

		protected virtual void Start()
		{
			// Starts in the released state; the release branch below restores the same state.
			target.SetActive(invert);
		}

		protected virtual void Update()
		{
			if (Input.GetKeyDown(signalButton))
			{
				target.SetActive(!invert);
			}
			else if (Input.GetKeyUp(signalButton))
			{
				target.SetActive(invert);
			}
		}
	}
}
