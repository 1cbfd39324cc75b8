/*
 * Gameplay domain for the legion league that loads six parts, each under one key from SaveKey.
 * Import builds three single objects and three containers from the loaded data, then rebuilds the
 * member slot array so number lookups work right after loading. IsEmpty reads Members and is valid
 * only after Import.
 */
namespace ETModel
{
	/// <summary>
	/// 主会联赛玩法数据
	/// </summary>
	public class ZoneLegionCup : ZoneGameplayDomain
	{
		public class SaveKey
		{
			public const string Profile = "p1";
			// 参赛玩家
			public const string Members = "p2";
			// 参与投票的玩家
			public const string VoteUsers = "p3";
			// 投票对战数据
			public const string VoteMatchs = "p4";
			// 前一届冠军数据
			public const string LastProfile = "p5";
			// 战报
			public const string BattleResult = "p6";

			/// <summary>
			/// Returned as DataKeys, so it lists every key the domain loads and saves.
			/// </summary>
			public static readonly string[] All = new string[] { Profile, Members, VoteUsers, VoteMatchs, LastProfile, BattleResult };
		}

		public ZoneLegionCupProfile Profile;
		// 参赛玩家
		public ZoneLegionCupMemberContainer Members;
		// 参与投票的玩家
		public ZoneLegionCupVoteUsers VoteUsers;
		// 投票对战信息
		public ZoneLegionCupMatchContainer VoteMatches;
		// 上一届冠军数据
		public ZoneLegionCupLastProfile LastProfile;

		// 联赛战报
		public ZoneLegionCupBattleResultContainer BattleResults;


		public bool IsEmpty => Members.Count == 0;


		protected override string[] DataKeys => SaveKey.All;


		public ZoneLegionCup() : base("ZoneLegionCup")
		{
		}


		protected override void Import(DData data)
		{
			Profile = AddDObject(new ZoneLegionCupProfile(this, data));
			VoteUsers = AddDObject(new ZoneLegionCupVoteUsers(this, data));
			LastProfile = AddDObject(new ZoneLegionCupLastProfile(this, data));

			Members = AddDContainer(new ZoneLegionCupMemberContainer(this, data));
			VoteMatches = AddDContainer(new ZoneLegionCupMatchContainer(this, data));
			BattleResults = AddDContainer(new ZoneLegionCupBattleResultContainer(this, data));

			// The slot array is filled only by RefreshMembers, not as entities load.
			Members.RefreshMembers();
		}
	}
}
