namespace ETHotfix
{
	/// <summary>
	/// Skill-slot groups Player.GetSkillSlots reads (a team type). Shape, the slots shown with the
	/// main shape, is the main team; no file fixes it otherwise (as BattleBehaviourType.Pve).
	/// </summary>
	public static class SkillGroup
	{
		public const int Shape = (int)TeamType.Main;
	}
}
