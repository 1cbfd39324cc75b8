namespace ETModel
{
	/// <summary>
	/// Editor switches. IgnoreCheck lets a secret map move skip its done and nearness checks; no
	/// file sets it, so it is off and the checks stay in force.
	/// </summary>
	public static class EdittorConstConfig
	{
		public const bool IgnoreCheck = false;
	}
}
