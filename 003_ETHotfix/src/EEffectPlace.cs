namespace ETHotfix
{
	/// <summary>
	/// Where a node plays its hit effect on the unit.
	/// </summary>
	public enum EEffectPlace
	{
		IDLE = 0,
	}
}
