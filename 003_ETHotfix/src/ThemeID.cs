namespace ETHotfix
{
	/// <summary>
	/// Theme ids of the themes a role opens from its own creation day. These values are not fixed by
	/// any file: they take the next numbers after ThemeType's.
	/// </summary>
	public enum ThemeID
	{
		FlushTask = 39,
		FlushTaskAccu = 40,
	}
}
