/*
 * Movement modes, holding exactly one value at a time.
 */
namespace Runner.Movement.Automata
{
	public enum MovementState
	{
		GroundMovement,
		Airborne,
		Sliding,
		WallRunning,
		Mantling
	}
}
