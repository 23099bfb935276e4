/*
 * Formats a time in seconds as minutes:seconds:fraction, showing hundredths or, at high precision,
 * thousandths.
 */
using UnityEngine;

namespace Runner
{
	public static class TextFormatter
	{
		private const string FORMAT_TIME = "{0}:{1:00}:{2:00}";
		private const string FORMAT_TIME_PRECISE = "{0:0}:{1:00}:{2:000}";

		public static string FormatTime(float time, bool highPrecision = false)
		{
			// do not modify inf
			if (time == Mathf.Infinity)
			{
				return "";
			}

			int totalSeconds = (int)time;

			// Get minutes without rounding
			int min = totalSeconds / 60;
			int sec = totalSeconds % 60;

			// Round remaining value based on precision
			int ms = highPrecision ? 1_000 : 100;
			// Example: 75.456 gives 1:15:46, or 1:15:456 at high precision. A fraction that rounds
			// up to 100 shows as 99 instead of carrying over.
			int remaining = Mathf.RoundToInt(ms * (time - totalSeconds));

			return string.Format(
				highPrecision ? FORMAT_TIME_PRECISE : FORMAT_TIME,
				Mathf.Min(min, 99),
				Mathf.Min(sec, 59),
				Mathf.Min(remaining, ms - 1));
		}
	}
}
