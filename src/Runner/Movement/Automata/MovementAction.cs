/*
 * Actions that drive changes between MovementState values.
 */
namespace Runner.Movement.Automata
{
	public enum MovementAction
	{
		DetectGround,
		DetectWall,
		DetectWallSticky,
		LoseGrip,
		ExitSurface,
		Cancel,
		Climb,
	}
}
