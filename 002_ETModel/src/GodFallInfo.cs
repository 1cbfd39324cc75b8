/*
 * Keeps one role's god fall state: server, join status and time, score, round, battle and win
 * counts, team index, a first-tip switch and two sets of claimed-reward flags. Plain properties
 * map to keys "p1" to "p14" through the base getters and setters. Daily and rank rewards go
 * through two private static BitFlagValue32 helpers, "0a" and "0b". These are shared by all
 * instances and act on whichever GodFallInfo is passed as this. Service and JoinState write
 * through CompareSetInt, not SetInt.
 */
namespace ETModel
{
    public class GodFallInfo : IRoleObject
    {
		/// <summary>
		/// 每日福利
		/// </summary>
		private static readonly BitFlagValue32 s_DailyFlags = new BitFlagValue32("0a", 1);
		
		/// <summary>
		/// 积分排名
		/// </summary>
		private static readonly BitFlagValue32 s_RankFlags = new BitFlagValue32("0b", 1);

		public override string DataKey => "godfall";

		/// <summary>
		/// 区服
		/// </summary>
		public int Service
		{
			get => GetInt("p1", 0);
			// Unlike the other setters, this one calls CompareSetInt with an extra third argument
			// of 0. JoinState below does the same.
			set => CompareSetInt("p1", value, 0);
		}
		
		/// <summary>
		/// 报名状态
		/// </summary>
		public int JoinState
		{
			get => GetInt("p2", 0);
			set => CompareSetInt("p2", value, 0);
		}

		/// <summary>
		/// 报名时间
		/// </summary>
		public int JoinTime
		{
			get => GetInt("p3", 0);
			set => SetInt("p3", value);
		}
		
		/// <summary>
		/// 假报名
		/// </summary>
		public bool FakeJoin
		{
			get => GetBoolean("p4", false);
			set => SetBoolean("p4", value);
		}

		/// <summary>
		/// 当前积分
		/// </summary>
		public int Score
		{
			get => GetInt("p5", 0);
			set => SetInt("p5", value);
		}

		/// <summary>
		/// 当前星数
		/// </summary>
		public int Time
		{
			get => GetInt("p6", 0);
			set => SetInt("p6", value);
		}

		/// <summary>
		/// 日志数
		/// </summary>
		public int LogState
		{
			get => GetInt("p7", 0);
			set => SetInt("p7", value);
		}
		
		/// <summary>
		/// 日志数据
		/// </summary>
		public DData LogData
		{
			// LogData is a nested DData under "p8", kept apart from the LogState int on "p7".
			// Nothing here keeps the two in step.
			get => GetData("p8");
			set => SetData("p8", value);
		}
		
		/// <summary>
		/// 当前轮次
		/// </summary>
		public int NowRound
		{
			get => GetInt("p9", 0);
			set => SetInt("p9", value);
		}
		
		/// <summary>
		/// 最高积分
		/// </summary>
		public int MaxScore
		{
			get => GetInt("p10", 0);
			set => SetInt("p10", value);
		}
		
		/// <summary>
		/// 挑战次数
		/// </summary>
		public int BattleCount
		{
			get => GetInt("p11", 0);
			set => SetInt("p11", value);
		}

		/// <summary>
		/// 胜利次数
		/// </summary>
		public int WinCount
		{
			get => GetInt("p12", 0);
			set => SetInt("p12", value);
		}

		/// <summary>
		/// 当前阵型索引
		/// </summary>
		public int NowTeam
		{
			get => GetInt("p13", 0);
			set => SetInt("p13", value);
		}

		/// <summary>
		/// 首次开启->第一次布阵提示
		/// </summary>
		public bool FirstShowTip
		{
			get => GetBoolean("p14", false);
			set => SetBoolean("p14", value);
		}

		/// <summary>
		/// 每日福利
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public void SetDailyReward(int index) => s_DailyFlags.Set(this, index);

		/// <summary>
		/// IsDailyReward checks index on the same s_DailyFlags helper that SetDailyReward writes,
		/// so both must use one index numbering.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public bool IsDailyReward(int index) => s_DailyFlags.Check(this, index);

		/// <summary>
		/// ClearDailyReward calls Clear with only this. ClearRankReward instead passes a maxNo.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public void ClearDailyReward() => s_DailyFlags.Clear(this);
		
		/// <summary>
		/// 积分排名
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public void SetRankReward(int index) => s_RankFlags.Set(this, index);

		/// <summary>
		/// AggressiveInlining asks the JIT to inline these one-line wrappers. It is only a hint and
		/// does not change their result.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public bool IsRankReward(int index) => s_RankFlags.Check(this, index);

		/// <summary>
		/// maxNo defaults to 30, so ClearRankReward() passes (this, 30) to Clear on the rank flags.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public void ClearRankReward(int maxNo = 30) => s_RankFlags.Clear(this, maxNo);

		/// <summary>
		/// Passes maxNo and a starting value, from, to FirstFalse on the rank flags. from defaults
		/// to 1, so FirstUnRankReward(30) passes (30, 1).
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public int FirstUnRankReward(int maxNo, int from = 1) => s_RankFlags.FirstFalse(this, maxNo, from);
		
		//------------------------------------------------------------

		public GodFallInfo(DDomain domain, DData db) : base(domain, db, true, true)
		{
		}
    }
}
