namespace ETHotfix
{
	/// <summary>
	/// Sub keys of the attributes GlobalAttrHelper.Invoke applies. Not fixed by any file: Race is 0,
	/// the one sub key with which GlobalAttrHelper applies a plain attribute instead of dropping it.
	/// </summary>
	public static class ArtifactAttrPart
	{
		public const int Race = 0;
	}
}
