namespace ETHotfix
{
	/// <summary>
	/// Error keys sent to the client (each value is its own name), and the data-center inner
	/// commands: set name, name or guid query, gift code and channel code.
	/// </summary>
	public static class ErrCode
	{
		public const string Data_Error = "Data_Error";
		public const string Unit_Up_SameConfig = "Unit_Up_SameConfig";
		public const string HomeGuard_Team_Max = "HomeGuard_Team_Max";
		public const string Unit_Up_Full = "Unit_Up_Full";
		public const string HomeGuard_NoTimes = "HomeGuard_NoTimes";
		public const string Team_Cant_Empty = "Team_Cant_Empty";
		public const string HomeGuard_Battle_Lock = "HomeGuard_Battle_Lock";
		public const string RaceTower_Floor = "RaceTower_Floor";
		public const string TrialTower_DailyChange = "TrialTower_DailyChange";
		public const string Battle_NotMatch = "Battle_NotMatch";
		public const string Castle_LevelLimit = "Castle_LevelLimit";
		public const string NotEnough_Material = "NotEnough_Material";
		public const string NotEnough_Gold = "NotEnough_Gold";
		public const ushort IC_SetName = IMSGID.CMD_G2D_SET_NAME;
		public const ushort IC_GetGuidByName = IMSGID.CMD_G2D_QUERY_NAME;
		public const ushort IC_ExchangeGiftCode = IMSGID.CMD_G2D_EXCHANGE_CODE;
		public const ushort IC_ExchangeChannelCode = IMSGID.CMD_G2D_EXCHANGE_CHANNELCODE;
	}
}
