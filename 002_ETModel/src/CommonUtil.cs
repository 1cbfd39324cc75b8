using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ETModel
{
	public static class CommonUtil
	{
		/// <summary>
		/// Instance methods of any visibility: handlers found by name are often private.
		/// </summary>
		public const BindingFlags MethodFlag = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Static and instance methods of any visibility (GA_ handlers are static, TrialBuff_ handlers instance).
		/// </summary>
		public const BindingFlags MethodStaticFlag = BindingFlags.Static | MethodFlag;

		/// <summary>
		/// One item picked at random from any collection (the dan match draws from a HashSet); none gives default.
		/// </summary>
		public static T SelectItem<T>(RandomX random, ICollection<T> source)
		{
			if (source == null || source.Count == 0)
			{
				return default(T);
			}
			return source.ElementAt(random.Next(source.Count));
		}

		/// <summary>
		/// Reads a flat array as key, value pairs: { 1, 10, 2, 12 } gives { 1: 10, 2: 12 }.
		/// </summary>
		public static Dictionary<int, int> Array2Dict(int[] array)
		{
			var dict = new Dictionary<int, int>(array.Length / 2);
			for (int i = 0; i + 1 < array.Length; i += 2)
			{
				dict[array[i]] = array[i + 1];
			}
			return dict;
		}
	}
}
