namespace ETHotfix
{
	/// <summary>
	/// Dice map random event config ids. Hamster to Lollipop are the six match events a visit
	/// starts on (its match node holds the match type, EventType.Match to CrossMonster: 16, 17 and
	/// 20 to 23), which the match roll may leave undone.
	/// </summary>
	public enum DiceMapRandomEvent
	{
		Hamster = 16,
		Owl = 17,
		BlackCat = 20,
		Rabbit = 21,
		Chocolate = 22,
		Lollipop = 23,
		MatryLackSuper = 7,
		Shop = 8,
	}
}
