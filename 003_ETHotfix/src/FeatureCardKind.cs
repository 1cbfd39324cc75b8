namespace ETHotfix
{
	/// <summary>
	/// Feature card numbers (FeatureCardConfig rows). No file fixes Artifact's number; card 3 is the wished
	/// hero chip card (PlayerExtension), so the artifact card takes the next one.
	/// </summary>
	public static class FeatureCardKind
	{
		public const int Artifact = 4;
	}
}
