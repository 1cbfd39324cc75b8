namespace ETModel
{
	/// <summary>
	/// Kind of a hero trial node; 0 is not a listed kind.
	/// </summary>
	public enum TrialNodeType
	{
		Pve = 1,
		Elite = 2,
		Boss = 3,
		Shop = 4,
		Pub = 5,
		CampFire = 6,
		BossBattle = 7,
		Hero = 8,
		GetCard = 9,
	}
}
