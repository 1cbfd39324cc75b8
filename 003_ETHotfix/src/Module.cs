namespace ETHotfix
{
	/// <summary>
	/// Cultivate attribute groups named in an Extra.Cultivate message; each is the AttributeType
	/// its group refreshes.
	/// </summary>
	public enum Module : long
	{
		Engine = AttributeType.EngineAddtion,
		EngineTalent = AttributeType.EngineTalent,
		FishingLevel = AttributeType.Fishing,
		Fish = AttributeType.Fishs,
		FishingRodLevel = AttributeType.FishRod,
		Shape = AttributeType.Shape,
	}
}
