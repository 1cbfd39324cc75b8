/*
 * Numbers the admin operation codes consecutively from 1 to 55, with no gaps. No member is 0, so
 * default(AdminOper) matches none of them.
 */
namespace ETHotfix
{
	/// <summary>
	/// A new operation only gets a fresh code if it is appended after QueryGiftType (55).
	/// Renumbering an existing member changes the integer every stored or transmitted value maps
	/// to.
	/// </summary>
	public enum AdminOper
	{
		SetState = 1,
		Reload = 2,
		Shutdown = 3,
		EnableDist = 4,
		SetMaxRegister = 5,
		AddBlackIp = 6,
		DelBlackIp = 7,
		ClearBlackIp = 8,
		AddWhiteIp = 9,
		DelWhiteIp = 10,
		ClearWhiteIp = 11,
		AddBlackUser = 12,
		DelBlackUser = 13,
		ClearBlackUser = 14,
		AddWhiteUser = 15,
		DelWhiteUser = 16,
		ClearWhiteUser = 17,
		AddBlackChat = 18,
		DelBlackChat = 19,
		ClearBlackChat = 20,
		AddBlackUserByRole = 21,
		DelBlackUserByRole = 22,
		AddBlackChatByRole = 23,
		DelBlackChatByRole = 24,
		AddBlackRole = 25,
		DelBlackRole = 26,
		AddBlackRoleChat = 27,
		DelBlackRoleChat = 28,
		SetFilterWord = 29,
		SetRoleName = 30,
		SetPartyProfile = 31,
		SendMailRole = 32,
		SendMailDist = 33,
		SendHornRole = 34,
		SendHornDist = 35,
		SendMailConfig = 36,
		SendFakeMoney = 37,
		ExportRole = 38,
		GetRoleName = 39,
		GetRoleGuid = 40,
		ExportBattleRecord = 41,
		GetRoleBag = 42,
		QueryItem = 43,
		SetItem = 44,
		KickoutRole = 45,
		ExportRoleLowData = 46,
		ExportLegionLowData = 47,
		PartyQuit = 48,
		PartySetPost = 49,
		QueryOrder = 50,
		RefundOrder = 51,
		RepayOrder = 52,
		SetDistPriority = 53,
		SetMaintainTips = 54,
		QueryGiftType = 55,
	}
}
