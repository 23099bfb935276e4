/*
 * Kind of mantle, with None as the zero default.
 */
namespace Runner.Movement
{
	public enum MantleType
	{
		None = 0,
		Step,
		Climb
	}
}
