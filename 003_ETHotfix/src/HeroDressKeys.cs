namespace ETHotfix
{
	/// <summary>
	/// Team data key of the dress each hero wears (unit id to dress id).
	/// </summary>
	public static class HeroDressKeys
	{
		public const string DressData = "DressData";
	}
}
