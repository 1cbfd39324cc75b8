/*
 * Trial tower helpers. Progress for the single and all modes is packed into one int each, as
 * storey times 100 plus wave, and the getters, SetLevel, the reward check and the pass check all
 * read through that packing. The team helpers enforce the single-mode layout of team 39 (wave
 * units in slots 101 to 103, armor in 304, castle in 10000). They also rebuild a saved team so
 * that only one wave's unit is fielded at a time. ReSet calls Reset on the wave flag and wave
 * server fields.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ETModel;

namespace ETHotfix
{
	//镇妖塔拓展方法

	public static class  TrialTowerExtension
	{
		//读单属性
		public static int GetStorey(this TrialTowerInfo self, bool isSingle)
		{
			// Example: level 1203 is storey 12, wave 3.
			if (isSingle)
				return self.SingleLevel / 100;
			else
				return self.AllLevel / 100;
		}

		public static int GetWave(this TrialTowerInfo self, bool isSingle)
		{
			if (isSingle)
				return self.SingleLevel % 100;
			else
				return self.AllLevel % 100;
		}

		/// <summary>
		/// Wave has to stay below 100, or it spills into the storey when read back.
		/// </summary>
		public static void SetLevel(this TrialTowerInfo self, bool isSingle, int storey, int wave)
		{
			if (isSingle)
				self.SingleLevel = storey * 100 + wave;
			else
				self.AllLevel = storey * 100 + wave;
		}

		//每日清理
		public static void ResetDailyData(this TrialTowerInfo self, bool isSingle)
		{
			if( isSingle )
				self.DailySingleFags = 0;
			else
				self.DailyAllFags = 0;
		}

		//能否领取奖赏
		public static bool CanClaimReward(this TrialTowerInfo self, bool isSingle, int storey, int index)
		{
			//奖赏是否已领取
			if( self.CheckWaveBit(isSingle, storey, index) )
				return false;

			//是否达成领取条件
			int curStorey = self.GetStorey(isSingle);
			// A higher storey unlocks all rewards of a lower one. On the same storey, the current
			// wave must reach the threshold for this reward index.
			if (curStorey > storey)
				return true;
			if (curStorey == storey && self.GetWave(isSingle) >= CommonConfig.TrialTowerStageRewardIndex[index])
				return true;

			//默认返回
			return false;
		}
		//获得开放类型
		public static int GetTodayType()
		{
			// Returns 0 on days listed as single-mode open days and 1 on all other days.
			int today = DateMgr.Game.GetDayOfWeek();
			foreach(var item in CommonConfig.TrialTowerOpenTimeSingle)
			{
				if (today == item)
					return 0;
			}
			return 1;
		}
			
		//检查层级
		public static bool CheckPassStorey(this TrialTowerInfo self, bool isSingle, int checkStorey)
		{
			//查询层级是否通关
			return self.GetStorey(isSingle) > checkStorey;
		}
		//手动更新
		public static void UpdateDaily(this TrialTowerInfo self)
		{
			self.OnDaily();
		}

		public static string CheckTeamRule(this int teamNo, int slot, UnitEns ens, TeamEns teamEns)
		{
			// Only team 39 has rules here. Null means the move is allowed; any string returned is
			// the error key.
			if (teamNo != 39)
				return null;

			int curSlot = teamEns.GetSlot(ens.IID);
			//唯一上阵英雄不可更换
			if (curSlot == 101 && teamEns.GetGuardCount() == 1)
				return "TrialTower_OneHeroNoChange";

			//检查是否替换上阵英雄
			if (teamEns.GetUnit(slot) == null && curSlot != 0)
				return "TrialTower_NoChange";

			// Armor units skip the slot check. Every other unit has to target one of the
			// single-mode slots other than 304, which is kept for armor.
			if (ens.Config().UnitType == UnitType.Armor)
				return null;

			foreach (var val in GlobalConstant.TrialTowerSingleSlot)
				if (slot == val && slot != 304)
					return null;
			return "Unit_Up_Full";
		}

		public static int GetFreeSlotId(this TrialTowerInfo self, UnitType type)
		{
			// Returns 0 when there is no team or no fitting free slot.
			var team = self.Domain.GetTeam(TeamType.TrialTower);
			if (team == null)
				return 0;

			if (type == UnitType.Armor)
			{
				if (team.GetUnit(304) == null)
					return 304;
			}
			else
			{
				foreach (var val in GlobalConstant.TrialTowerSingleSlot)
				{
					if (team.GetUnit(val) == null && val != 304)
						return val;
				}
			}
			return 0;
		}
		//通过teamData计算当前站位个数
		public static int GetTrialTowerSinglePlayerWave(DData teamData)
		{
			var teamD = teamData.QueryData("team");
			int count = 0;
			var slotInfos = teamD.QueryDataList("SlotInfos",false);//拿到已有信息
			for (int i = 0; i < slotInfos.Count; i++)
			{
				int slot = slotInfos[i].QueryInt("Slot", 0);
				if (slot == 101 || slot == 102  || slot == 103)
				count++;
			}
			return count;
		}
		//修改镇妖塔teamd
		public static DData GetTrialTowerSingleTeamDb(DData teamData,int wave,int shape)
		{
			var teamD = teamData.QueryData("team");
			var castleSupport = teamD.QueryData("CastleSupport"); 
			var armorSupport = teamD.QueryData("ArmorSupport");
			var saveSupport = teamD.QueryDataList("SaveSupport",false);
			List<DData> teamSingleList = new List<DData>();
			// On first use the wave units are split out of SlotInfos into SaveSupport, with the
			// castle (10000) and armor (304) entries kept aside. Later calls reuse the stored
			// lists.
			if(saveSupport == null)
			{
				saveSupport = new List<DData>();
				var slotInfos = teamD.QueryDataList("SlotInfos", false);
				for (int i = 0; i < slotInfos.Count; i++)
				{
					var slotInfo = slotInfos[i];
					int slot = slotInfo.QueryInt("Slot", 0);
					if (slot == 10000)
					{
						castleSupport = slotInfo;
						continue;
					}
					if (slot == 304)
					{
						armorSupport = slotInfo;
						continue;
					}
					if (slot == 101 || slot ==102 || slot == 103)
					{
						saveSupport.Add(slotInfo);
						continue;
					}
				}
			}
			// The chosen wave's unit is moved into slot 101, so wave indexes SaveSupport from 0,
			// in SlotInfos order.
			var mainSupport = saveSupport[wave];
			mainSupport.Set("Slot", 101);
			teamSingleList.Add(mainSupport);//武器
			teamSingleList.Add(castleSupport);//主堡
			if(armorSupport != null)
			teamSingleList.Add(armorSupport);	
			// The fielded team becomes that one unit plus the castle and, if present, the armor.
			// SaveSupport and both support entries are written back for the next wave.
			teamD.Set("SlotInfos",teamSingleList);
			teamD.Set("SaveSupport",saveSupport);
			teamD.Set("Shape",shape);
			teamD.Set("CastleSupport",castleSupport);
			teamD.Set("ArmorSupport",armorSupport);
			teamData.Set("team",teamD);
			return teamData;
		}

		/// <summary>
		/// Because of Conditional("DEBUG"), calls to this method are removed from builds without
		/// DEBUG defined.
		/// </summary>
		[Conditional("DEBUG")]
		public static void ReSet(this TrialTowerInfo self)
		{
			TrialTowerInfo.SingleWaveFlags.Reset(self, 605);
			TrialTowerInfo.AllWaveFlags.Reset(self, 605);
			TrialTowerInfo.SingleWaveServer.Reset(self, 200);
			TrialTowerInfo.AllWaveServer.Reset(self, 200);
		}
	}
}
