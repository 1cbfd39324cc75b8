/*
 * Holds compile-time int constants, each copied from an AttributeType member, so code keyed by
 * either name uses the same number.
 */
namespace ETHotfix
{
	/// <summary>
	/// Attribute group keys of the cultivate data; each is the AttributeType source it refreshes.
	/// </summary>
	public static class AttrTypeDefine
	{
		public const int Collage = AttributeType.Collection;
		public const int CollectionStele = AttributeType.CollectionStele;
		public const int OriginAltar = AttributeType.OriginAltar;
		/// <summary>
		/// The (int) cast is used where the AttributeType member is not already an int constant,
		/// since a const int cannot take such a value without an explicit conversion.
		/// </summary>
		public const int VipAttr = (int)AttributeType.VipLevel;
		public const int Bless = AttributeType.BlessLevel;
		public const int Shape = AttributeType.Shape;
		public const int ShapeFetter = (int)AttributeType.ShapeFetter;
		public const int Zodiac = AttributeType.Zodiac;
		public const int ThroneFetterAttr = (int)AttributeType.ThroneFetter;
		public const int EngineTalentAttr = (int)AttributeType.EngineTalent;
		public const int Fishing = (int)AttributeType.Fishing;
		public const int FishRod = (int)AttributeType.FishRod;
		public const int Fish = (int)AttributeType.Fishs;
		public const int ExcatTitle = AttributeType.TitleLevel;
		public const int Drone = (int)AttributeType.Drone;
		public const int HeroSpirit = AttributeType.HeroSpirit;
	}
}
