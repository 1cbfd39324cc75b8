namespace ETHotfix
{
	/// <summary>
	/// Legion operations checked against a member post: each is the id of its privilege in
	/// LegionPrivilege, whose table of least posts IsPermit indexes with it.
	/// </summary>
	public enum LegionOpCol
	{
		Setting = LegionPrivilege.JoinSettings,
		AgreeJoin = LegionPrivilege.JoinAgree,
		LegionCup = LegionPrivilege.CupTeam,
		ModifyName = LegionPrivilege.Rename,
		SetIcon = LegionPrivilege.SetIcon,
		Kickout = LegionPrivilege.Kickout,
		SetPost = LegionPrivilege.Appoint,
		SetNotice = LegionPrivilege.Notice,
	}
}
