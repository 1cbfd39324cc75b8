/*
 * String keys for skill release and battle data. Using these constants instead of literals keeps
 * every writer and reader of an entry on one spelling, since a mistyped literal would still
 * compile but find nothing. Each value equals its name, so renaming a constant without its value
 * leaves stored keys unchanged.
 */
namespace ETHotfix
{
	/// <summary>
	/// Keys of skill release data and battle data; each value is its own name.
	/// </summary>
	public static class Attr
	{
		public const string SkillData = "SkillData";
		public const string SkillDamage = "SkillDamage";
		public const string Position = "Position";
		public const string DisplayFlag = "DisplayFlag";
		public const string ReleaseDamage = "ReleaseDamage";
		public const string DisplayId = "DisplayId";
		public const string MoveDamage = "MoveDamage";
		public const string LastMovePos = "LastMovePos";
		public const string MovePos = "MovePos";
		public const string Motion_Idle = "Motion_Idle";
		public const string Motion_Move = "Motion_Move";
		public const string MoveAnim = "MoveAnim";
		public const string SkillAtkAnimNum = "SkillAtkAnimNum";
		public const string Motion_SkillAtkNum = "Motion_SkillAtkNum";
		public const string DieAnim = "DieAnim";
		public const string Motion_Die = "Motion_Die";
		public const string CauseSkillDamage = "CauseSkillDamage";
	}
}
