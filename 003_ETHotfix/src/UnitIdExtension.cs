namespace ETHotfix
{
	/// <summary>
	/// A unit id's config row.
	/// </summary>
	public static class UnitIdExtension
	{
		public static UnitConfig ToUnit(this int unitId)
		{
			return UnitConfigCategory.Instance.Get(unitId);
		}
	}
}
