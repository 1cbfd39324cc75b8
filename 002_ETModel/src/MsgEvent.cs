namespace ETModel
{
	/// <summary>
	/// Battle messages that skill triggers subscribe to; EventName gives the name they are published under.
	/// </summary>
	public enum MsgEvent
	{
		UnitDie,
		UpdateTotalHp,
		BeforeReleaseSkill,
		ReleaseDemigodSkill,
		ReleaseHumanSkill,
		ReleaseDemonSkill,
		ReleaseElfSkill,
		ReleaseDarkinSkill,
		ReleaseMachinerySkill,
		ReleaseOtherWorldSkill,
	}
}
