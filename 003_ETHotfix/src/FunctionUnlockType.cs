namespace ETHotfix
{
	/// <summary>
	/// Feature unlock ids (Role.IsUnlock). Type_33 is the ladder's unlock, the kind whose unlock
	/// (DoUnlock case 16) makes the ladder team and joins the ladder, which checks this id.
	/// </summary>
	public static class FunctionUnlockType
	{
		public const int Type_33 = UnlockKind.Ladder;
	}
}
