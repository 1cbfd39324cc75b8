namespace ETHotfix
{
	/// <summary>
	/// Kind of a maze node, in the codes of MazeInfoNodeType that the maze commands compare with:
	/// a fight node is a plain node (0) that a click may turn into a battle (2), the altar is the
	/// pub (5).
	/// </summary>
	public enum MazeNodeType
	{
		Fighting = 0,
		Start = 1,
		Elite = 2,
		Reward = 3,
		Hospital = 4,
		Altar = 5,
		Shop = 6,
		Boss = 7,
	}
}
