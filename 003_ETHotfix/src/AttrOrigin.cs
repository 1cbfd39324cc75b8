namespace ETHotfix
{
	/// <summary>
	/// Attribute sources named in a profit refresh message.
	/// </summary>
	public static class AttrOrigin
	{
		/// <summary>
		/// Each source is its AttributeType key: vip level, part addition, team dress, appellation.
		/// </summary>
		public enum Type
		{
			VIP = (int)AttributeType.VipLevel,
			Part = (int)AttributeType.PartAddtion,
			Dress = (int)AttributeType.TeamDress,
			Title = AttributeType.Appellation,
		}
	}
}
