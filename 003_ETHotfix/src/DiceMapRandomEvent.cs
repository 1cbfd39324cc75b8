namespace ETHotfix
{
	/// <summary>
	/// Dice map random event config ids.
	/// </summary>
	public enum DiceMapRandomEvent
	{
		Hamster = 1,
		Owl = 2,
		BlackCat = 3,
		Rabbit = 4,
		Chocolate = 5,
		Lollipop = 6,
		MatryLackSuper = 7,
		Shop = 8,
	}
}
