namespace ETHotfix
{
	/// <summary>
	/// Resonance slot kinds.
	/// </summary>
	public enum SlotKind
	{
		Holy = 1,
		Unit = 2,
	}
}
