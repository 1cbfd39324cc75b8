namespace ETHotfix
{
	/// <summary>
	/// Resonance slot kinds: the numbers the callers pass as a kind (SetSlotCool(1, ...) for a unit
	/// slot, SetSlotCool(2, ...) for a holy item slot).
	/// </summary>
	public enum SlotKind
	{
		Holy = 2,
		Unit = 1,
	}
}
