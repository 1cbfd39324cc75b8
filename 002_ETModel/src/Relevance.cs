namespace ETModel
{
	/// <summary>
	/// App ids that some commands are tied to (compared with App.AppId). No file fixes the
	/// values; NormeTo takes the first one.
	/// </summary>
	public enum Relevance
	{
		NormeTo,
	}
}
