namespace ETModel
{
	/// <summary>
	/// App ids that some commands are tied to (compared with App.AppId). No file fixes the
	/// values; NormeTo takes the first one, 0, which no configured server (ids from 1) has, so
	/// the commands tied to it run nowhere.
	/// </summary>
	public enum Relevance
	{
		NormeTo,
	}
}
