namespace ETHotfix
{
	/// <summary>
	/// State of a secret map node.
	/// </summary>
	public enum ExploreSolitaryState
	{
		Fail = 1,
		Default = 0,
	}
}
