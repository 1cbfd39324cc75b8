namespace ETHotfix
{
	/// <summary>
	/// Inner command ids the SDK server sends, each its IMSGID entry.
	/// </summary>
	public enum InnerProtoOpcode : ushort
	{
		Message_EM_ProductListRequest = IMSGID.CMD_P2G_EMALL_CHECK_CHARGE,
		Message_EM_ChargeOrderRequest = IMSGID.CMD_P2G_EMALL_BUILD_ORDER,
		Message_EM_SdkChargeRequest = IMSGID.CMD_P2C_NOTIFY_CHARGED,
		Message_EM_RoleRequest = IMSGID.CMD_P2L_QUERY_ROLE_INFO,
		Message_EM_SendMail = IMSGID.CMD_P2M_EMAIL_HIVE,
		Message_EM_DistRequest = IMSGID.CMD_P2D_QUERY_LOGIN_HISTORY,
		Message_EM_QueryRole = IMSGID.CMD_D2L_QUERY_ROLES,
	}
}
