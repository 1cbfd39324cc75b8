namespace ETModel
{
	/// <summary>
	/// Fixed maze node ids (row * 10 + column on the 4 x 9 grid): the start in the first column,
	/// the hospitals in the last band (columns 8 and 9).
	/// </summary>
	public enum MazeNodes
	{
		Start = 21,
		Hospital = 29,
		Hospital2 = 39,
	}
}
