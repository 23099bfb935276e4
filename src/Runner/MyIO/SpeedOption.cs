/*
 * Speed settings ordered Slowest to Expert, with Standard in the middle.
 */
namespace Runner.MyIO
{
	public enum SpeedOption
	{
		Slowest,
		Slow,
		Standard,
		Fast,
		Expert
	}
}
