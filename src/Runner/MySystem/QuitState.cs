/*
 * Quit flow states: idle, or awaiting confirmation after a tap or escape.
 */
namespace Runner.MySystem
{
	public enum QuitState
	{
		Idling,
		ConfirmingTap,
		ConfirmingEsc
	}
}
