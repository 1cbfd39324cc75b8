namespace ETHotfix
{
	/// <summary>
	/// Extra message types of the collection refreshes.
	/// </summary>
	public static class NetMessageType
	{
		public const int ArtifactDownloadActived = 1;
		public const int CultivateUpdateAttr = 2;
	}
}
