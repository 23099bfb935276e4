/*
 * Each frame, invokes the inherited actions when keyCode matches keyAction. Down and Up fire only
 * on the frame of the change, while Pressed and Lifted fire on every frame the key is held or not
 * held.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Cydelor.ControlSystem
{
	public class KeyListener : InputListener
	{
		public KeyCode keyCode;
		public KeyAction keyAction;

		protected virtual void Update()
		{
			switch (keyAction)
			{
				case KeyAction.Down:
					if (Input.GetKeyDown(keyCode))
					{
						actions.Invoke();
					}
					break;
				case KeyAction.Up:
					if (Input.GetKeyUp(keyCode))
					{
						actions.Invoke();
					}
					break;
				case KeyAction.Lifted:
					if (Input.GetKey(keyCode) == false)
					{
						actions.Invoke();
					}
					break;
				case KeyAction.Pressed:
					if (Input.GetKey(keyCode))
					{
						actions.Invoke();
					}
					break;
			}
		}
	}
}
