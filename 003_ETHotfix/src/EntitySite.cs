namespace ETHotfix
{
	/// <summary>
	/// Unit sites beside UnitSite's. Not fixed by any file: Tiannv takes the next value after
	/// UnitSite.Castle (4).
	/// </summary>
	public enum EntitySite
	{
		Tiannv = 5,
	}
}
