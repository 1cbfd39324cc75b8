/*
 * Gives the error key strings a reply carries when a request fails, each equal to its own name,
 * plus the integer code for success.
 */
namespace ETHotfix
{
	/// <summary>
	/// Error keys sent to the client (each value is its own name), and ERR_Success, the error code
	/// of a successful response.
	/// </summary>
	public static class ErrorCode
	{
		/// <summary>
		/// This is the only int member. Every other member is a string key, so this one is compared
		/// as a code rather than sent as a key.
		/// </summary>
		public const int ERR_Success = 0;
		/// <summary>
		/// The Server_* keys cover distribution, area, connection, zone and general server
		/// failures.
		/// </summary>
		public const string Server_Dist_Null = "Server_Dist_Null";
		public const string Server_Area_Error = "Server_Area_Error";
		public const string Server_Error = "Server_Error";
		public const string Server_Connect_Fail = "Server_Connect_Fail";
		public const string Server_Zone_Error = "Server_Zone_Error";
		public const string Data_Error = "Data_Error";
		public const string Trial_Unreachable = "Trial_Unreachable";
		public const string Trial_Altar_Over = "Trial_Altar_Over";
		public const string NotEnough_Diamond = "NotEnough_Diamond";
		public const string Activity_Shopout = "Activity_Shopout";
		public const string Trial_Camp_Over = "Trial_Camp_Over";
		public const string NotEnough_Item = "NotEnough_Item";
		public const string Trial_No_Rewains = "Trial_No_Rewains";
		public const string Trial_In_Shop = "Trial_In_Shop";
		public const string Reward_Received = "Reward_Received";
		public const string TrialTower_DailyChange = "TrialTower_DailyChange";
		public const string Battle_NotMatch = "Battle_NotMatch";
		public const string Activity_Over = "Activity_Over";
		public const string Activity_Bonused = "Activity_Bonused";
		public const string Activity_NoProduct = "Activity_NoProduct";
	}
}
