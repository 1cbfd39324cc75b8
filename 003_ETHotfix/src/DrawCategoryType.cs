namespace ETHotfix
{
	/// <summary>
	/// Collection kinds of a cultivate attribute refresh.
	/// </summary>
	public enum DrawCategoryType
	{
		Artifact = 1,
		ArtifactMap = 2,
	}
}
