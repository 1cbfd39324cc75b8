namespace ETHotfix
{
	/// <summary>
	/// Team type id of the secret map team, 36 as the team configs give it.
	/// </summary>
	public enum TeamTypeId
	{
		SecretMap = 36,
	}
}
