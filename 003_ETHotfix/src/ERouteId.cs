namespace ETHotfix
{
	/// <summary>
	/// Inner message ids the zone god region posts to a host's district: the host refresh and the
	/// request count, handled by MSG_CS2G_GODREGION_REFRESH_HOST and MSG_CS2G_GODREGION_REQUEST.
	/// </summary>
	public enum ERouteId : ushort
	{
		ZONE_HINTOFF_POST_MESSAGE = IMSGID.MSG_CS2G_GODREGION_REFRESH_HOST,
		ZONE_GOD_REQUEST_POST_MESSAGE = IMSGID.MSG_CS2G_GODREGION_REQUEST,
	}
}
