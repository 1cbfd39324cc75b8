namespace ETHotfix
{
	/// <summary>
	/// Extra message ids role commands queue for the client.
	/// </summary>
	public static class Extra
	{
		/// <summary>
		/// A cultivate attribute group was refreshed; the parameter is the group's Module.
		/// </summary>
		public const int Cultivate = 11;
	}
}
