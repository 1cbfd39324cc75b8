namespace ETHotfix
{
	/// <summary>
	/// Ids shared with the client protocol.
	/// </summary>
	public static class ProtoEnum
	{
		public enum RankType
		{
			/// <summary>
			/// The rally draw's rank: each draw adds its heat to RankConfig.RallyHeat (1998).
			/// </summary>
			RT_大聚会抽奖 = 1998,
		}
	}
}
