using System;

namespace ETModel
{
	public static class TimeHelper
	{
		/// <summary>
		/// Milliseconds since 1970-01-01 UTC; differences of two calls give elapsed milliseconds.
		/// </summary>
		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}
}
