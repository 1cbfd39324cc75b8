using System;
using System.Globalization;

namespace ETModel
{
	/// <summary>
	/// The 18-character resident identity card a real-name check takes: 17 digits (the birth date,
	/// yyyyMMdd, at 7 to 14) and a check character, the weighted sum of the digits mod 11 mapped to
	/// "10X98765432".
	/// </summary>
	public static class IDCardInfo
	{
		private static readonly int[] s_Weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
		private const string CHECK_CODES = "10X98765432";

		public static bool IsValid(string idCard)
		{
			if (idCard == null || idCard.Length != 18)
			{
				return false;
			}
			int sum = 0;
			for (int i = 0; i < 17; i++)
			{
				char c = idCard[i];
				if (c < '0' || c > '9')
				{
					return false;
				}
				sum += (c - '0') * s_Weights[i];
			}
			if (!DateTime.TryParseExact(idCard.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
			{
				return false;
			}
			return char.ToUpperInvariant(idCard[17]) == CHECK_CODES[sum % 11];
		}
	}
}
