namespace ETHotfix
{
	/// <summary>
	/// Keys of skill release data and battle data; each value is its own name.
	/// </summary>
	public static class DataID
	{
		public const string SkillData = "SkillData";
		public const string Charge_LastMovePos = "Charge_LastMovePos";
		public const string Charge_MovePos = "Charge_MovePos";
		public const string Motion_Move = "Motion_Move";
		public const string Motion_Idle = "Motion_Idle";
	}
}
