namespace ETHotfix
{
	/// <summary>
	/// Attribute group key of the whole-battle damage bonus: the battle-only source.
	/// </summary>
	public enum BffAttrType
	{
		GlobalDamagePlus = (int)AttributeType.Battle,
	}
}
