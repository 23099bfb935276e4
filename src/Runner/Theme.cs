/*
 * Themes, with Unknown at minus one so that real themes start at zero.
 */
namespace Runner
{
	public enum Theme
	{
		Unknown = -1,
		Urban,
		Uptown,
		Night,
	}
}
