namespace ETHotfix
{
	/// <summary>
	/// Team kinds whose skill slots Player.GetSkillSlots / GetCollectionSkills read. Pve is the main team
	/// (TeamType.Main, 1); no file fixes it otherwise.
	/// </summary>
	public static class BattleBehaviourType
	{
		public const int Pve = 1;
	}
}
