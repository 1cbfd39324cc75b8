/*
 * Audio categories in two groups, 1–10 and 101–108. No member is 0, so default(AudioType) is
 * undefined.
 */
namespace ETHotfix
{
	public enum AudioType
	{
		BackGround = 1,
		UI = 2,
		Castle = 3,
		Hero = 4,
		Part = 5,
		Shape = 6,
		Other = 7,
		HeroBattle = 8,
		Battle = 9,
		Login = 10,
		Carnival = 101,
		Rally = 102,
		Food = 103,
		Market = 104,
		IceSnow = 105,
		Spring = 106,
		Halloween = 107,
		SpringOuting = 108,
	}
}
