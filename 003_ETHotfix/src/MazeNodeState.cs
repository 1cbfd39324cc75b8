namespace ETHotfix
{
	/// <summary>
	/// State of a maze node, in the codes of MazeInfoNodeState that the maze commands compare
	/// with: 0 not reachable yet, 1 may be entered, 2 and 3 a won fight's choice, 4 over.
	/// </summary>
	public enum MazeNodeState
	{
		Locked = 0,
		Undone = 0,
		Unlock = 1,
		Boss = 1,
		BoxOpened = 2,
		OptionClosed = 3,
		Finished = 4,
		Done = 4,
	}
}
