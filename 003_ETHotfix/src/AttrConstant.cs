namespace ETHotfix
{
	/// <summary>
	/// Keys of a trial slot record.
	/// </summary>
	public static class AttrConstant
	{
		public const string SlotId = "SlotId";
		public const string HpP = "HpP";
		public const string SkillP = "SkillP";
		public const string HolyP = "HolyP";
		public const string Slot = "Slot";
		public const string Icon = "Icon";
	}
}
