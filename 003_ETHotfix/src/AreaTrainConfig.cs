/*
 * Fixed settings and helpers for the AreaTrain mode. They cover a daily-repeating chain timer
 * built from StartTime with state nodes, packing a room and seat into one int, and per-minute
 * score and fruit output. They also map a level to a cross-server service and a service to its
 * rank id. CampRanks pairs AreaTrainService with AreaTrainChildRanks by index, so both arrays must
 * keep the same length and order. AreaTrainState holds the values the timer nodes carry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 区域演习（常驻活动）
	/// </summary>
	public class AreaTrainConfig
	{
		/// <summary>
		/// 虚拟开始时间
		/// </summary>
		public const string StartTime = "20250317120000";
		
		/// <summary>
		/// 每个房间最大座位数
		/// </summary>
		public const int SeatNumPerRoom = 7;

		/// <summary>
		/// 最大找回安抚时长（小时）
		/// </summary>
		public const int MaxSeekNum = 10;

		/// <summary>
		/// 免战单位-保护时长
		/// </summary>
		public const int ProtectTime = 3600;
		/// <summary>
		/// 免战单位-会员保护时长
		/// </summary>
		public const int ProtectTimeVip = 3600 * 3;
		/// <summary>
		/// 免战单位-最大安抚时长
		/// </summary>
		public const int MaxTrainTime = 3600 * 8;
		/// <summary>
		/// 免战单位-最大会员安抚时长
		/// </summary>
		public const int MaxTrainTimeVip = 3600 * 12;

		/// <summary>
		/// 演习机器人小时
		/// </summary>
		public static readonly int[] RobotTime = { 6, 14, 22 };

		/// <summary>
		/// 跨服域名
		/// </summary>
		public static readonly int[] AreaTrainService = { 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };

		/// <summary>
		/// 子积分排行
		/// </summary>
		public static readonly int[] AreaTrainChildRanks = { 2002, 2003, 2004, 2005, 
															 2006, 2007, 2008, 2009, 
															 2010, 2011, };

		/// <summary>
		/// 服务器组积分排行
		/// </summary>
		public static readonly Dictionary<int, int> CampRanks = BindCampRank();

		/// <summary>
		/// Runs during static initialization. A shorter AreaTrainChildRanks array throws
		/// IndexOutOfRangeException here, and a duplicate service id makes Add throw.
		/// </summary>
		static Dictionary<int, int> BindCampRank()
		{
			int length = AreaTrainService.Length;
			var ranks = new Dictionary<int, int>(length);
			for (int i = 0; i < length; i++)
			{
				ranks.Add(AreaTrainService[i], AreaTrainChildRanks[i]);
			}
			return ranks;
		}

		/// <summary>
		/// 开启统一的定时器配置 - 客户端
		/// </summary>
		/// <param name="handler"></param>
		public static ChainTimer StartClient(Action<ChainTimer> handler = null)
		{
			// Same node layout as the server, plus an offset of 90 and debug output.
			var timer = CreateTimer();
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
			// Starts at StartTime and repeats daily. Begin sits at 0 and Day1 at MaxTrainTimeVip,
			// followed by Day2 to Day6, Balance and Finish.
			var timer = ChainTimer.Create("AreaTrain");
			//区域演习，固定时间开启，无休无止
			timer.SetTime(StartTime, null).SetInterval(1, TimeUnitType.Day).AddNode(0, AreaTrainState.Begin);
			timer.AddNode(MaxTrainTimeVip, AreaTrainState.Day1).AppendNode(0x015180, AreaTrainState.Day2).AppendNode(0x015180, AreaTrainState.Day3)
							.AppendNode(0x015180, AreaTrainState.Day4).AppendNode(0x015180, AreaTrainState.Day5).AppendNode(0x015180, AreaTrainState.Day6)
							.AppendNode(82800, AreaTrainState.Balance).AppendNode(5, AreaTrainState.Finish);
			return timer;
		}

		/// <summary>
		/// 构建座位值
		/// </summary>
		/// <param name="room"></param>
		/// <param name="no"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int BuildSeat(int room, int no)
		{
			// The seat number occupies the low 4 bits and the room the bits above, so no must be 0
			// to 15. For example, room 3, seat 5 gives 3 << 4 | 5 = 53.
			return (room << 4) | no;
		}

		/// <summary>
		/// 解析座位值（房间编号，座位编号）
		/// </summary>
		/// <param name="seat"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static (int, int) ParseSeat(int seat)
		{
			// Inverse of BuildSeat: 53 gives (3, 5).
			return (seat >> 4, seat & 0x0F);
		}

		/// <summary>
		/// 计算获得的产出（积分与果实相同）
		/// </summary>
		/// <param name="seat"></param>
		/// <param name="minutes"></param>
		/// <param name="addition"></param>
		/// <param name="isDouble"></param>
		/// <param name="service"></param>
		/// <returns></returns>
		public static (int score, int point) CalcProduct(int seat, int minutes, Fix64 addition, bool isDouble, int service)
        {
			// Both values stay 0 for non-positive minutes, or when a seated unit has no harvest
			// config for its service and seat.
			int score = 0, point = 0;
			if (minutes > 0)
			{
				if (seat > 0)
                {
					// Only the seat number within the room selects the config; the room is not
					// used.
					int index = ParseSeat(seat).Item2;
					var config = CastleTrainCampHarvestConfigCategory.Instance.GetConfig(service, index);
                    if (config != null)
                    {
						return CalcProduct(config, minutes, addition, isDouble);
					}    			
				}
				else
				{
					// Unseated units (seat <= 0) earn a flat 15 score per minute and no point, and
					// isDouble is not applied. For example, 10 minutes with addition 0.5 gives 150
					// * 1.5 = 225.
					score = 15 * minutes;
					if (addition > 0)
					{
						score = (score * (1 + addition)).int_value;
					}
				}
			}
			return (score, point);
		}

		/// <summary>
		/// 计算获得的产出（积分与果实相同）
		/// </summary>
		/// <param name="config"></param>
		/// <param name="minutes"></param>
		/// <param name="addition"></param>
		/// <param name="isDouble"></param>
		/// <returns></returns>
		public static (int score, int point) CalcProduct(CastleTrainCampHarvestConfig config, int minutes, Fix64 addition, bool isDouble)
		{
			//派遣0，找回有
			if (minutes <= 0 || config == null)
			{
				return (0, 0);
			}
			// Rates are scaled per minute before multiplying by minutes. For example, Score 10
			// with addition 0.2 and isDouble gives 10 * 1.2 * 2 = 24, or 240 over 10 minutes.
			Fix64 perScore = config.Score, perTree = config.Fruit;
			if (addition > 0)
			{
				perScore *= 1 + addition;
				perTree *= 1 + addition;
			}
			if (isDouble)
			{
				perScore *= 2;
				perTree *= 2;
			}
			return ((perScore * minutes).int_value, (perTree * minutes).int_value);
		}

		public static bool IsChildRank(int type)
		{
			return ListHelper.Contains(AreaTrainChildRanks, type);
		}

		public static bool IsTrainRank(int type)
		{
			// Type 2001 also counts as a train rank, besides the child ranks.
			return type == 2001 || ListHelper.Contains(AreaTrainChildRanks, type);
		}

		public static int GetService(int level, World world)
        {
			int index = 0;
			// The world's own AreaTrainLevel thresholds win. CommonConfig's list is used when the
			// world, its Game or that list is null.
			var level1 = world?.Game?.AreaTrainLevel;
			level1 ??= CommonConfig.AreaTrainLevel;
			// index counts the thresholds below level. With thresholds {50, 100}, level 80 and
			// level 100 both give 1, and level 101 gives 2.
			foreach (int item in level1)
			{
				if(level <= item)
				{
					break;
				}
				index++;
			}
			// Clamped, so levels past the last threshold, or extra thresholds, map to the last
			// service.
			index = Math.Min(index, AreaTrainService.Length - 1);
			return AreaTrainService[index];
		}

		public static int GetRankIdByService(int service)
		{
			// An unknown service logs an error and falls back to the first child rank.
			if (CampRanks.TryGetValue(service, out int rankId))
            {
				return rankId;
			}
			Log.Error($"无法正确查找对应服务控制的排行榜{service}");
			return 2002;
		}
	}
	
	/// <summary>
	/// 区域演习-赛季状态
	/// </summary>
	/// <remarks>修改时必须同时修改类型Tips及活动系统AreaTrainSeasonState</remarks>
	public class AreaTrainState
	{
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

		public const int Day1 = 257;
		public const int Day2 = 258;
		public const int Day3 = 259;
		public const int Day4 = 260;
		public const int Day5 = 261;
		public const int Day6 = 262;

		
		public static bool InSeason(int state)
		{
			// Every other state, including Null, counts as in season.
			return state is not (Balance or Finish);
		}

		/// <summary>
		/// 判断某天是否双倍
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		public static bool IsDouble(int state)
		{
			// Only Day5 and Day6 are double.
			return state == Day5 || state == Day6;
		}
	}
}
