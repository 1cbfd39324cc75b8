/*
 * Six awaken kinds numbered 1–6; no member equals the default value 0.
 */
namespace ETHotfix
{
	public enum AwakenType
	{
		SkillCd = 1,
		BassUp = 2,
		ChildSkill = 3,
		JobUp = 4,
		MainSkill = 5,
		SpecialBuff = 6,
	}
}
