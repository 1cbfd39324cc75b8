namespace ETHotfix
{
	/// <summary>
	/// The play service a game-server proxy stands for; each is the area service of the same kind.
	/// </summary>
	public enum AreaType
	{
		Default = PlayServiceType.Default,
		Theme = PlayServiceType.Theme,
		GodFall = PlayServiceType.GodFall,
	}
}
