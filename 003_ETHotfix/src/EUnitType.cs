namespace ETHotfix
{
	/// <summary>
	/// Unit-type keys used as attribute group keys. Top keys the camp-wide power suppression
	/// bonus; its value is not fixed by any file and is chosen apart from every AttributeType
	/// source below 100.
	/// </summary>
	public enum EUnitType
	{
		Top = 50,
	}
}
