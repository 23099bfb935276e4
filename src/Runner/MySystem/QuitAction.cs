/*
 * Inputs the quit flow reacts to: tap, escape or cancel.
 */
namespace Runner.MySystem
{
	public enum QuitAction
	{
		Tap,
		Esc,
		Cancel,
	}
}
