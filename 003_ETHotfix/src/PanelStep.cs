namespace ETHotfix
{
	/// <summary>
	/// Castle panel steps, counted from 1 as SlotHelper.GetSlotStep gives them.
	/// </summary>
	public enum PanelStep
	{
		Three = 3,
	}
}
