/*
 * The key condition that a KeyListener tests each frame.
 */
namespace Cydelor.ControlSystem
{
	public enum KeyAction
	{
		Down,
		Up,
		Lifted,
		Pressed,
	}
}
