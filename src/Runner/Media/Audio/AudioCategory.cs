/*
 * Groups that audio can be sorted into.
 */
namespace Runner.Media.Audio
{
	public enum AudioCategory
	{
		System,
		Game,
		Effects,
		Impact
	}
}
