using System;

namespace ETModel
{
	/// <summary>
	/// The text form of ids: a UID is the id written in base 62 (0-9, a-z, A-Z), so a guid
	/// string and its numeric id convert both ways. The app id and time of an id are read from
	/// the layout that IdGenerater gives it.
	/// </summary>
	public static class RadixHelper
	{
		private const string Digits = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

		/// <summary>
		/// The longest UID: long.MaxValue takes 11 base-62 digits.
		/// </summary>
		private const int MaxLength = 11;

		public static string UID(this long id)
		{
			return ToRadix(id, 62);
		}

		public static string UID(this int id)
		{
			return ToRadix(id, 62);
		}

		/// <summary>
		/// The id of a UID; 0 for null, empty or a string that is not a UID.
		/// </summary>
		public static long UID(this string uid)
		{
			if (!IsUID(uid))
			{
				return 0;
			}
			long id = 0;
			foreach (char c in uid)
			{
				id = id * 62 + Digits.IndexOf(c);
			}
			return id;
		}

		/// <summary>
		/// Whether the string has the shape of a UID: 1 to 11 base-62 digits with a value that
		/// fits a long.
		/// </summary>
		public static bool IsUID(this string uid)
		{
			if (string.IsNullOrEmpty(uid) || uid.Length > MaxLength)
			{
				return false;
			}
			foreach (char c in uid)
			{
				if (Digits.IndexOf(c) < 0)
				{
					return false;
				}
			}
			return uid.Length < MaxLength || string.CompareOrdinal(uid, ToRadix(long.MaxValue, 62)) <= 0;
		}

		public static int AppId(this long id)
		{
			return (int)((id >> IdGenerater.SequenceBits) & ((1 << IdGenerater.AppIdBits) - 1));
		}

		public static int AppId(this string guid)
		{
			return AppId(UID(guid));
		}

		/// <summary>
		/// Robots get ids made for app id 0 (IdGenerater.GenerateId(0)).
		/// </summary>
		public static bool IsRobot(this string guid)
		{
			return AppId(guid) == 0;
		}

		public static long GetTime(string guid)
		{
			return IdGenerater.GetTime(UID(guid));
		}

		public static string Radix60(long id)
		{
			return ToRadix(id, 60);
		}

		public static bool Starts(string key, string prefix)
		{
			return key.StartsWith(prefix, StringComparison.Ordinal);
		}

		/// <summary>
		/// The channel of a "channel:name" key, or -1 where the key has none.
		/// </summary>
		public static int Channel(string key)
		{
			int colon = key.IndexOf(':');
			return colon > 0 && int.TryParse(key.AsSpan(0, colon), out int channel) ? channel : -1;
		}

		private static string ToRadix(long value, int radix)
		{
			if (value == 0)
			{
				return "0";
			}
			bool negative = value < 0;
			ulong rest = negative ? (ulong)(-value) : (ulong)value;
			Span<char> buffer = stackalloc char[66];
			int pos = buffer.Length;
			while (rest > 0)
			{
				buffer[--pos] = Digits[(int)(rest % (ulong)radix)];
				rest /= (ulong)radix;
			}
			if (negative)
			{
				buffer[--pos] = '-';
			}
			return new string(buffer.Slice(pos));
		}
	}
}
