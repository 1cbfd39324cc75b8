namespace ETHotfix
{
	/// <summary>
	/// Error keys sent to the client; each value is its own name.
	/// </summary>
	public static class ErrTypes
	{
		public const string RelicNoEnergy = "RelicNoEnergy";
		public const string RelicDrawToken = "RelicDrawToken";
		public const string DataError = "DataError";
		public const string ThemeRedPacketOutTime = "ThemeRedPacketOutTime";
		public const string RelicMaxLevel = "RelicMaxLevel";
	}
}
