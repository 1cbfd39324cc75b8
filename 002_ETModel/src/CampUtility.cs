namespace ETModel
{
	/// <summary>
	/// Camps of the area training ground. Players' camps are numbered from 1; the robot camp's
	/// value is not fixed by any file and takes 0, which no player camp uses.
	/// </summary>
	public static class CampUtility
	{
		public const int Robot = 0;
	}
}
