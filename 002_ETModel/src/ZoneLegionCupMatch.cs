/*
 * One voting match entity: two contestants' guids, teams and lineup orders, their vote counts, a
 * random seed, the result and a state version, each under a short key. Unset numbers read as 0 and
 * unset guids as null. Version therefore starts at 0, which matches none of its listed states, and
 * Winner starts at 0, which means no result.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// 16强赛对战的八个玩家的名单
	/// </summary>
	public class ZoneLegionCupMatch : AGameplayEntity
	{
		// 版本号，-1：错误，1：投票中，2：批准可战斗，3：战斗中，4：已战斗
		public int Version
		{
			get => GetInt("ver", 0);
			set => SetInt("ver", value);
		}


		// 参赛者1
		public string Guid1
		{
			get => GetString("p1", null);
			set => SetString("p1", value);
		}

		// 参赛者1的上阵英雄
		public DData Team1
		{
			get => GetData("p2");
			set => SetData("p2", value);
		}

		// 参赛者2
		public string Guid2
		{
			get => GetString("p3", null);
			set => SetString("p3", value);
		}

		// 参赛者2的上阵英雄
		public DData Team2
		{
			get => GetData("p4");
			set => SetData("p4", value);
		}

		// 随机数种子
		public long Seed
		{
			get => GetLong("p5", 0);
			set => SetLong("p5", value);
		}

		// 赢家，-1：输，0：没分胜负，1：胜
		public int Winner
		{
			get => GetInt("p6", 0);
			set => SetInt("p6", value);
		}

		// 参赛者1收到的票数
		public int Vote1
		{
			get => GetInt("p7", 0);
			set => SetInt("p7", value);
		}

		// 参赛者2收到的票数
		public int Vote2
		{
			get => GetInt("p8", 0);
			set => SetInt("p8", value);
		}

		// 参赛者1的阵容排序
		public List<string> TeamList1
		{
			get => GetStringList("p9");
			set => Set("p9", value);
		}

		// 参赛者2的阵容排序
		public List<string> TeamList2
		{
			get => GetStringList("p10");
			set => Set("p10", value);
		}


		public ZoneLegionCupMatch(DContainer container, string index, DData db, bool isDirty) 
			: base(container, index, db, isDirty)
		{
		}
	}
}
