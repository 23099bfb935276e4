using System;

namespace Runner.MyIO
{
	[Flags]
	public enum HintOption
	{
		Off = 0,
		On = 1 << 0,
		/// <summary>
		/// Auto is 3, so testing the On bit is true for both On and Auto.
		/// </summary>
		Auto = 1 << 1 | On // Auto implies On
	}
}
