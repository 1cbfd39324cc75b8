/*
 * Single synced object under the LastProfile key that stores the previous champion's guid, rank,
 * power, win count and member data in entries p1 to p5, with defaults of null or 0.
 */
namespace ETModel
{
	/// <summary>
	/// 废弃、上一届冠军数据
	/// </summary>
	public class ZoneLegionCupLastProfile : AGameplayObject
	{
		public override string DataKey => ZoneLegionCup.SaveKey.LastProfile;

		// 冠军guid
		public string LastChampionGuid
		{
			get => GetString("p1", null);
			set => SetString("p1", value);
		}

		// 冠军，主会的排名
		public int LastChampionIndex
		{
			get => GetInt("p2", 0);
			set => SetInt("p2", value);
		}

		// 冠军，主会战力
		public ulong LastChampionPower
		{
			get => GetULong("p3", 0);
			set => SetULong("p3", value);
		}

		// 冠军，主会积分
		public int LastChampionWinTimes
		{
			get => GetInt("p4", 0);
			set => SetInt("p4", value);
		}

		// 冠军，主会成员数据
		public DData LastChampionMember
		{
			get => GetData("p5");
			set => SetData("p5", value);
		}

		
		public ZoneLegionCupLastProfile(DDomain domain, DData db = null) : base(domain, db)
		{
		}
	}
}
