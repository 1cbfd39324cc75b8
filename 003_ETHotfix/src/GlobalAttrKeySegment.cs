namespace ETHotfix
{
	/// <summary>
	/// Attribute group keys of the battle team data; each is the AttributeType source it refreshes.
	/// </summary>
	public enum GlobalAttrKeySegment
	{
		CollectionCategory = AttributeType.Collection,
		CollectionSteleCategory = AttributeType.CollectionStele,
		ShapeCategory = AttributeType.Shape,
		ShapeFetterCategory = (int)AttributeType.ShapeFetter,
		ThroneFetterCategory = (int)AttributeType.ThroneFetter,
		EngineTalentCategory = (int)AttributeType.EngineTalent,
		ZodiacCategory = AttributeType.Zodiac,
		OriginAltarCategory = AttributeType.OriginAltar,
		FishCategory = (int)AttributeType.Fishs,
		DroneCategory = (int)AttributeType.Drone,
		HeroSpiritCategory = AttributeType.HeroSpirit,
	}
}
