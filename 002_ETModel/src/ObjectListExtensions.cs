using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// Typed reads of an untyped list taken from DData.QueryList, converting like DData.QueryInt.
	/// </summary>
	public static class ObjectListExtensions
	{
		public static int QueryInt(this List<object> self, int index)
		{
			return Convert.ToInt32(self[index]);
		}
	}
}
