using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 神陨之战配置
	/// </summary>
	public class AreaGodFallConfig
	{
		/// <summary>
		/// 跨服域名
		/// </summary>
		public static readonly int[] AreaGodFallService = { 51 };

		/// <summary>
		/// 子积分排行
		/// </summary>
		public static readonly int[] AreaGodFallChildRanks = { 2031 };

		/// <summary>
		/// 服务器组积分排行
		/// </summary>
		public static readonly Dictionary<int, int> CampRanks = BindCampRank();

		/// <summary>
		/// Pairs the service and rank arrays by index, so both must have the same length or this
		/// throws while the type initializes; a duplicate service id also throws.
		/// </summary>
		static Dictionary<int, int> BindCampRank()
		{
			int length = AreaGodFallService.Length;
			var ranks = new Dictionary<int, int>(length);
			for (int i = 0; i < length; i++)
			{
				ranks.Add(AreaGodFallService[i], AreaGodFallChildRanks[i]);
			}
			return ranks;
		}

		/// <summary>
		/// 开启统一的定时器配置 - 客户端
		/// </summary>
		/// <param name="handler"></param>
		public static ChainTimer StartClient(Action<ChainTimer> handler = null)
		{
			var timer = CreateTimer();
			// The client uses an offset of 90 and debug mode, while the server starts with no
			// offset; everything else is the same.
			timer.SetHandler(handler).SetOffset(90).ConfigDebug(true).ConfigSkipLoop(true).ConfigSkipNode(true).Start();
			return timer;
		}

		/// <summary>
		/// 开启统一的定时器配置 - 服务器
		/// </summary>
		/// <param name="handler"></param>
		public static ChainTimer StartServer(Action<ChainTimer> handler)
		{
			var timer = CreateTimer();
			timer.SetHandler(handler).ConfigSkipLoop(true).ConfigSkipNode(true).Start();
			return timer;
		}

		/// <summary>
		/// 创建时间段设置，用于arg过程判断当前应该做什么操作
		/// </summary>
		/// <returns></returns>
		public static ChainTimer CreateTimer()
		{
			var timer = ChainTimer.Create("AreaGodFall");
			
			// Only the first theme is used even when several exist; an empty list throws at
			// list[0].
			var list = ThemesConfigCategory.Instance.GetThemeList(177);
			if (list.Count > 1)
			{
				Log.Error($"当前存在多个神陨主题配置，请检查ThemePoolConfig表，ThemePoolConfig.GodFall={177}");
			}
			var config = list[0];
			// Node offsets are seconds from the theme start time; each day's first round is 86400
			// after the previous one, e.g. 122400 plus 86400 gives 208800.
			timer.SetTime(config.StartTime, 0L).AddNode(0, AreaGodFallState.Begin);
			// The second round of a day starts 18000 seconds (5 hours) after the first round.
			timer.AddNode(122400, AreaGodFallState.Day1Round1).AppendNode(18000, AreaGodFallState.Day1Round2);
			timer.AddNode(208800, AreaGodFallState.Day2Round1).AppendNode(18000, AreaGodFallState.Day2Round2);
			timer.AddNode(295200, AreaGodFallState.Day3Round1).AppendNode(18000, AreaGodFallState.Day3Round2);
			timer.AddNode(381600, AreaGodFallState.Day4Round1).AppendNode(18000, AreaGodFallState.Day4Round2);
			timer.AddNode(468000, AreaGodFallState.Day5Round1).AppendNode(18000, AreaGodFallState.Day5Round2);
			// After the day 6 second round, Balance follows 21600 seconds later and Finish 10800
			// seconds after that.
			timer.AddNode(554400, AreaGodFallState.Day6Round1).AppendNode(18000, AreaGodFallState.Day6Round2).AppendNode(21600, AreaGodFallState.Balance).AppendNode(10800, AreaGodFallState.Finish);
			return timer;
		}

		public static bool IsChildRank(int type)
		{
			return ListHelper.Contains(AreaGodFallChildRanks, type);
		}

		public static bool IsTrainRank(int type)
		{
			// 2031 is also the only child rank, so both checks currently match the same value.
			return type == 2031 || ListHelper.Contains(AreaGodFallChildRanks, type);
		}
	}

	/// <summary>
	/// 神陨之战状态
	/// </summary>
	/// <remarks>修改时必须同时修改类型Tips及活动系统GodFallSeasonState、GodFallHelper</remarks>
	public class AreaGodFallState
	{
		/// <summary>
		/// 战斗状态列表
		/// </summary>
		public static readonly int[] FightStateList = { Day1Round1, Day1Round2, Day2Round1, Day2Round2, Day3Round1, Day3Round2, Day4Round1, Day4Round2, Day5Round1, Day5Round2, Day6Round1, Day6Round2 };

		/// <summary>
		/// 没有赛季
		/// </summary>
		public const int Null = 0;

		/// <summary>
		/// 赛季开始
		/// </summary>
		public const int Begin = 1;

		/// <summary>
		/// 结算期
		/// </summary>
		public const int Balance = 2;

		/// <summary>
		/// 赛季结束
		/// </summary>
		public const int Finish = 3;

		/// <summary>
		/// 第1天 第一轮倒计时
		/// </summary>
		public const int Day1Round1 = 257;

		/// <summary>
		/// 第1天 第二轮倒计时
		/// </summary>
		public const int Day1Round2 = 258;	

		/// <summary>
		/// 第2天 第一轮倒计时
		/// </summary>
		public const int Day2Round1 = 513;
	
		/// <summary>
		/// 第2天 第二轮倒计时
		/// </summary>
		public const int Day2Round2 = 514;
		
		/// <summary>
		/// 第3天 第一轮倒计时
		/// </summary>
		public const int Day3Round1 = 769;
	
		/// <summary>
		/// 第3天 第二轮倒计时
		/// </summary>
		public const int Day3Round2 = 770;
	
		/// <summary>
		/// 第4天 第一轮倒计时
		/// </summary>
		public const int Day4Round1 = 1025;
	
		/// <summary>
		/// 第4天 第二轮倒计时
		/// </summary>
		public const int Day4Round2 = 1026;

		/// <summary>
		/// 第5天 第一轮倒计时
		/// </summary>
		public const int Day5Round1 = 1281;

		/// <summary>
		/// 第5天 第二轮倒计时
		/// </summary>
		public const int Day5Round2 = 1282;

		/// <summary>
		/// 第6天 第一轮倒计时
		/// </summary>
		public const int Day6Round1 = 1537;

		/// <summary>
		/// 第6天 第二轮倒计时
		/// </summary>
		public const int Day6Round2 = 1538;
		
		/// <summary>
		/// Null and Begin count as in season; only Balance and Finish do not.
		/// </summary>
		public static bool InSeason(int state)
		{
			return state is not (Balance or Finish);
		}

		/// <summary>
		/// Fight states put the day in bits 8 to 11 and the round in bits 0 to 3, e.g. Day3Round2 =
		/// 770 = (3 &lt;&lt; 8) | 2; Begin, Balance and Finish have no day bits.
		/// </summary>
		public static bool IsFighting(int state)
		{
			return (state & 0xF00) != 0 && (state & 0x0F) != 0;
		}

		/// <summary>
		/// 赛季开始状态
		/// </summary>
		/// <param name="state"></param>
		public static bool IsBegin(int state)
		{
			return state == Begin;
		}

		/// <summary>
		/// 获取当前轮次
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		public static int GetRoundNum(int state)
		{
			return state & 0x0F;
		}

		/// <summary>
		/// 不同状态对应的可参与状态
		/// 赛季开始：第1天1轮
		/// 其他非战斗状态：返回原状态
		/// 第n天第1轮：当前状态的第n天2轮（因为决斗同一天共两场，只要两场不是在同一时间刷新，就可以在第1轮决斗的时候报名第2轮决斗）
		/// 第n天第2轮：第n+1天第1轮；若为第6天，则为结算期（因为已经没有决斗可以报名）
		/// </summary>
		public static int GetJoinState(int state)
		{
			if (state == Begin)
			{
				return Day1Round1;
			}

			if (IsFighting(state))
			{
				int day = (state & 0xF00) >> 8;
				if (GetRoundNum(state) == 1)
				{
					// Round 1 of a day moves to round 2 of that same day, e.g. 513 gives 514.
					return (day << 8) | 2;
				}
				else
				{
					if (day >= 6)
					{
						//包含赛季周期目前只有6天，后续若增加或减少，需要跟随调整
						return Balance;
					}
					else
					{
						// Round 2 moves to round 1 of the next day, e.g. 514 gives (3 << 8) | 1 =
						// 769.
						return ((day + 1) << 8) | 1;
					}
				}
			}
			return state;
		}

		/// <summary>
		/// 与参战阶段与匹配阶段对比状态，用于判断当前状态是否可以报名
		/// </summary>
		/// <param name="state"></param>
		/// <param name="joinState"></param>
		/// <returns></returns>
		public static bool CanMatch(int state, int joinState)
		{
			// Encoded fight states grow with time; the non-fighting codes 0 to 3 are all below any
			// fight state, so a Balance or Finish join state never matches during a fight.
			return joinState <= state && (InSeason(joinState) || !IsFighting(state));
		}
	}
}
