namespace ETHotfix
{
	/// <summary>
	/// Kind of a maze node; 0 is a plain node.
	/// </summary>
	public enum MazeNodeType
	{
		Elite = 1,
		Boss = 2,
		Reward = 3,
		Start = 4,
		Hospital = 5,
		Altar = 6,
		Shop = 7,
		Fighting = 8,
	}
}
