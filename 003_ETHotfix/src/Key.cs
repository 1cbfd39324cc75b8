/*
 * Holds the string keys that theme command arguments and results are read and written under, so
 * every caller and handler spells a key the same way.
 */
namespace ETHotfix
{
	/// <summary>
	/// Argument keys of the theme commands, in the lower camel case the other commands use.
	/// </summary>
	public static class Key
	{
		/// <summary>
		/// Being const, each string is copied into calling code when it is compiled, so changing a
		/// value here also needs those callers rebuilt.
		/// </summary>
		public const string ID = "id";
		public const string NUM = "num";
		public const string RESULT_DB = "resultDb";
		public const string LOG_DB = "logDb";
		public const string CHECK_STEP = "checkStep";
		public const string CHECK_DAMAGE = "checkDamage";
		public const string BONUS = "bonus";
		public const string SEED = "seed";
		public const string IS_NEW_RECORD = "isNewRecord";
		public const string IS_FILL = "isFill";
		public const string NO = "no";
		public const string ROUND = "round";
		public const string LIST = "list";
		public const string RANK = "rank";
		public const string DIAMOND = "diamond";
		public const string OPPONENT = "opponent";
		public const string TEAM = "team";
		public const string WEAKEN = "weaken";
		public const string STAT = "stat";
		public const string SVER = "sver";
		public const string GUID = "guid";
		public const string ROLE = "role";
	}
}
