/*
 * String constants naming audio clips, so every caller uses one spelling instead of repeating
 * literals. A mismatch between a constant and an actual clip name would only show up at run time.
 */
namespace Runner.Media.Audio
{
	public static class ClipNames
	{
		public const string NOTIFY = "Notify";
		public const string REAPPEAR_1 = "Reappear 1";
		public const string REAPPEAR_2 = "Reappear 2";
		public const string DING_LOW = "Ding (Low)";
		public const string DING_HIGH = "Ding (High)";
		public const string TERMINATE = "Terminate";

		/// <summary>
		/// Gameplay and movement sounds; the Impact_ names further down are per-material impact
		/// sounds.
		/// </summary>
		public const string COLLECT = "Collect";
		public const string MANTLE = "Mantle";
		public const string LAND = "Land";
		public const string BUMP = "Bump";
		public const string BUMP_GLASS = "Bump (Glass)";
		public const string PUSHOFF = "Pushoff";
		public const string GRIP = "Grip";
		public const string RELEASE = "Release";
		public const string EXPLODE = "Explode";
		public const string FOLIAGE = "Impact_Foliage";
		public const string BRICK = "Impact_Brick";
		public const string METAL = "Impact_Metal";
		public const string GLASS = "Impact_Glass";
	}
}
