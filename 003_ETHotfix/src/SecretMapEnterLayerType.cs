namespace ETHotfix
{
	/// <summary>
	/// Sub types of the secret map's enter-layer and end-condition events. These values are not fixed
	/// by any file.
	/// </summary>
	public enum SecretMapEnterLayerType
	{
		NoCheckStart = 1,
		BattleFinish = 2,
	}
}
