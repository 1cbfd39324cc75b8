/*
 * Team bonus group keys are compile-time int constants taken from AttributeType; several share
 * their source with AttrTypeDefine, so those keys are equal across both tables.
 */
namespace ETHotfix
{
	/// <summary>
	/// Attribute group keys of the team bonuses; each is the AttributeType source it refreshes.
	/// </summary>
	public static class AttribType
	{
		public const int Vip = (int)AttributeType.VipLevel;
		/// <summary>
		/// This equals AttrTypeDefine.Bless.
		/// </summary>
		public const int Bless = AttributeType.BlessLevel;
		public const int Race = AttributeType.RaceBonus;
		public const int Part = (int)AttributeType.PartAddtion;
		public const int Engine = (int)AttributeType.EngineAddtion;
		public const int DressUp = (int)AttributeType.TeamDress;
		public const int Appellation = AttributeType.Appellation;
		public const int PlayerImageAttr = AttributeType.PlayerImage;
		public const int CastlePeakGod = (int)AttributeType.CastlePeakGod;
		/// <summary>
		/// This equals AttrTypeDefine.Fishing, and FishRod below matches AttrTypeDefine.FishRod.
		/// </summary>
		public const int FishingAttr = (int)AttributeType.Fishing;
		public const int FishRod = (int)AttributeType.FishRod;
		public const int TitleLevel = AttributeType.TitleLevel;
	}
}
