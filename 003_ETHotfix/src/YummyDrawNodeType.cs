namespace ETHotfix
{
	/// <summary>
	/// Six node kinds numbered 0 to 5; the default is TypeNormal.
	/// </summary>
	public enum YummyDrawNodeType
	{
		TypeNormal = 0,
		TypeResource = 1,
		TypeFood = 2,
		TypeUpgrade = 3,
		TypeCastle = 4,
		TypeBegin = 5,
	}
}
