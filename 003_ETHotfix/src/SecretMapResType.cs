namespace ETHotfix
{
	/// <summary>
	/// Sub types of the secret map's resource events. These values are not fixed by any file.
	/// </summary>
	public enum SecretMapResType
	{
		Explore = 1,
		Magnet = 2,
	}
}
