/*
 * League contestant entity keyed by guid, holding slot number, score, team, win counts, opponent,
 * lineup, leader and helpers under keys p1 to p10.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	public class ZoneLegionCupMember : AGameplayEntity
	{
		public string Guid => m_Index;

		// 段位 1-16
		public int No
		{
			// The container stores the member at slot No - 1 of a 16-entry array, so No must be 1
			// to 16 when RefreshMembers runs; e.g. No 1 goes to slot 0.
			get => GetInt("p1", 0);
			set => SetInt("p1", value);
		}

		// 积分
		public int Score
		{
			get => GetInt("p2", 0);
			set => SetInt("p2", value);
		}

		// 派出的英雄
		public DData Team
		{
			get => GetData("p3");
			set => SetData("p3", value);
		}

		// 胜场数
		public int WinTimes
		{
			get => GetInt("p4", 0);
			set => SetInt("p4", value);
		}

		// 对手guid
		public int Opponent
		{
			get => GetInt("p5", 0);
			set => SetInt("p5", value);
		}

		// 派出的英雄排序（排除0号位）
		public List<string> TeamList
		{
			get => GetStringList("p6");
			set => Set("p6", value);
		}

		// 每个不同的派出英雄胜场数
		public DData MemberWinTimes
		{
			get => GetData("p7");
			set => SetData("p7", value);
		}

		// 领队guid
		public string LeaderGuid
		{
			get => GetString("p8", null);
			set => SetString("p8", value);
		}

		// 协助者列表
		public List<string> ViceList
		{
			get => GetStringList("p9");
			set => Set("p9", value);
		}

		// 每个不同的派出英雄最高胜场数
		public DData MaxMemberWinTimes
		{
			get => GetData("p10");
			set => SetData("p10", value);
		}



		public ZoneLegionCupMember(DContainer container, string index, DData db, bool isDirty) 
			: base(container, index, db, isDirty)
		{
		}
	}
}
