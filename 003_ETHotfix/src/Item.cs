namespace ETHotfix
{
	/// <summary>
	/// Item class ids the dice map commands cost and give (ItemConfig's Diamond, Dice, DiceCoin
	/// and DiceScore).
	/// </summary>
	public static class Item
	{
		public const int Budiam = 1002;
		public const int DicePoint = 1139;
		public const int RedGem = 1140;
		public const int DiceScore = 1141;
	}
}
