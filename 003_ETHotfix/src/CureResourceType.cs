namespace ETHotfix
{
	/// <summary>
	/// Sources of a cure, as UnitLifeComponent.DoCure takes them (a string, "None" by default).
	/// </summary>
	public static class CureResourceType
	{
		public const string None = "None";
	}
}
