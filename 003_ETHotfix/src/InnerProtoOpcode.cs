namespace ETHotfix
{
	/// <summary>
	/// Inner command ids the SDK server sends; the payment-side ones are their IMSGID entries.
	/// </summary>
	public enum InnerProtoOpcode : ushort
	{
		Message_EM_ProductListRequest = 1,
		Message_EM_ChargeOrderRequest = IMSGID.CMD_P2G_EMALL_BUILD_ORDER,
		Message_EM_SdkChargeRequest = 2,
		Message_EM_RoleRequest = IMSGID.CMD_P2L_QUERY_ROLE_INFO,
		Message_EM_SendMail = IMSGID.CMD_P2M_EMAIL_HIVE,
		Message_EM_DistRequest = IMSGID.CMD_P2D_QUERY_LOGIN_HISTORY,
		Message_EM_QueryRole = IMSGID.CMD_P2G_QUERY_ROLE_INFO,
	}
}
