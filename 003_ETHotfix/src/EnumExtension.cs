using System;

namespace ETHotfix
{
	/// <summary>
	/// AsInt stores an enum value in an int field, as the battle and hook battle states are kept.
	/// </summary>
	public static class EnumExtension
	{
		public static int AsInt<T>(this T self) where T : struct, Enum => Convert.ToInt32(self);
	}
}
