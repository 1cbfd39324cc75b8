using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// Joins a head and a tail into one string (e.g. "buff_" and 1001 give "buff_1001"); with
	/// isCache the joined string is kept and handed out again for the same pair, so keys built
	/// on every event are made once.
	/// </summary>
	public static class SimpleString
	{
		private static readonly Dictionary<(string, object), string> s_Cache = new Dictionary<(string, object), string>();

		public static string GetString(string head, object tail, bool isCache)
		{
			if (!isCache)
			{
				return head + tail;
			}
			lock (s_Cache)
			{
				if (!s_Cache.TryGetValue((head, tail), out string value))
				{
					value = head + tail;
					s_Cache[(head, tail)] = value;
				}
				return value;
			}
		}
	}
}
