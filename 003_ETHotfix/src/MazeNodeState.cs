namespace ETHotfix
{
	/// <summary>
	/// State of a maze node.
	/// </summary>
	public enum MazeNodeState
	{
		Locked = 0,
		Finished = 1,
		Unlock = 2,
		Boss = 3,
		Done = 4,
		Undone = 5,
		BoxOpened = 6,
		OptionClosed = 7,
	}
}
