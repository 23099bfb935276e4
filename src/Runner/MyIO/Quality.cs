/*
 * Quality levels, ordered from Low at zero up to Ultra.
 */
namespace Runner.MyIO
{
	public enum Quality
	{
		Low,
		Medium,
		High,
		Ultra
	}
}
