/*
 * Rebuilds the HeroPoetry team from the team returned by player.GetTeam(). It copies that team's
 * shape and its energy and drone core units, then places the first HeroPoetry special unit into
 * the Mech slot or a guard slot. The hero takes an empty unlocked guard slot or replaces the
 * weakest guard, but it stays out of the guard slots if a stronger copy of the same hero already
 * sits in one. Other guards are put back in their slots.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 关卡结算
	/// <summary>
	public class CMD_HEROPOETRY_UP_HERO: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 9005;
		}
		
		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var oriTeam = player.GetTeam(TeamType.HeroPoetry); 
			if (oriTeam == null)
				oriTeam = player.Role.Teams.Create(41);
			
			var chapterId = args.QueryInt("id");
			
			var config = HeroPoetryChapterConfigCategory.Instance.Get(chapterId);
			if (config == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			if (!HeroPoetryLevelConfigCategory.Instance.CheckHeroUnlock(player,chapterId))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			
			// If the chapter's unit config or the HeroPoetry unit list is missing, the team is
			// left unchanged and Success is still returned.
			var unitConfig = UnitConfigCategory.Instance.Get(config.UnitId);
			if (unitConfig !=null)
			{
				var heroUnits = player.Role.SpecialUnit.GetUnitEnsList(UnitEnsType.HeroPoetry);

				if (heroUnits is {Count: > 0})
				{
					var unit = heroUnits[0];
					var unitPower = player.Role.GetUnitPower(unit);
					var team = player.GetTeam();
					
					oriTeam.SetShape(team.Shape);
					
					var specialUnit = team.GetUnit(TeamSlot.EnergyCore);
					if (specialUnit != null)
						oriTeam.UnitUp(TeamSlot.EnergyCore, specialUnit);
					
					specialUnit = team.GetUnit(TeamSlot.EnergyCore2);
					if (specialUnit != null)
						oriTeam.UnitUp(TeamSlot.EnergyCore2, specialUnit);
					
					specialUnit = team.GetUnit(TeamSlot.DroneCore);
					if (specialUnit != null)
						oriTeam.UnitUp(TeamSlot.DroneCore, specialUnit);
					
					
					// A true value means the hero still needs a guard slot. It is cleared when the
					// hero is a Charger handled by the Mech slot, or when a stronger copy already
					// guards.
					var flag = true;
					var isUnlockMech = player.IsSlotUnlock(TeamSlot.Mech);
					// The Mech slot is always emptied first, so it stays empty when no branch
					// below fills it.
					oriTeam.UnitDown(TeamSlot.Mech);
					if (unitConfig.UnitType == UnitType.Charger)
					{
						flag = false;
						var lastUnit = team.GetUnit(TeamSlot.Mech);
						if (lastUnit != null && lastUnit.UnitId == unit.UnitId)
						{
							// When the same hero already holds Mech, the higher-power one is kept,
							// and a tie goes to the new unit.
							oriTeam.UnitUp(TeamSlot.Mech, lastUnit.Power > unitPower ? lastUnit : unit);
						}else if (isUnlockMech)
						{
							oriTeam.UnitUp(TeamSlot.Mech, unit);
						}
					}
					else if (isUnlockMech)
					{
						var lastUnit = team.GetUnit(TeamSlot.Mech);
						if (lastUnit != null)
						{
							oriTeam.UnitUp(TeamSlot.Mech, lastUnit);
						}
					}

					UnitEns minUnit = null;
					var furSlot = 0;
					var freeSlot = 0;
					var cacheUnits = new Dictionary<int, UnitEns>();
					// This is true only when the source team has no unit with this hero's UnitId.
					// Only then may the hero claim an empty slot or the weakest guard.
					var unlockRobitIsNotThisHero = team.GetUnitByUnitId(unit.UnitId) == null;
					// Only unlocked guard slots are cleared and reconsidered, and locked slots
					// keep what oriTeam already had.
					foreach (var slot in GlobalConstant.AllGuardRoboteSlot)
					{
						if(player.IsSlotUnlock(slot))
						{
							// 卸掉
							oriTeam.UnitDown(slot);
							var guardUnit = team.GetUnit(slot);
							if (guardUnit != null)
							{
								// 同一个
								if (guardUnit.UnitId == unit.UnitId)
								{
									if (guardUnit.Power > unitPower)
									{
										cacheUnits.Add(slot, guardUnit);
										flag = false;
									}
									else
									{
										furSlot = slot;
									}
								}
								else
								{
									cacheUnits.Add(slot, guardUnit);
								}

								if (flag && unlockRobitIsNotThisHero)
								{
									// The weakest guard is tracked only until an empty slot is
									// seen. For example, guards of power 500 and 300 with no empty
									// slot leave furSlot on the 300 slot.
									if ((minUnit == null || guardUnit.Power < minUnit.Power) && freeSlot == 0)
									{
										minUnit = guardUnit;
										furSlot = slot;
									}
								}
							}
							else
							{
								if (freeSlot == 0 && unlockRobitIsNotThisHero)
								{
									freeSlot = slot;
								}
							}
						}
					}

					if (flag)
					{
						if (freeSlot > 0)
						{
							oriTeam.UnitUp(freeSlot, unit);
							furSlot = freeSlot;
						}else if (furSlot > 0)
						{
							oriTeam.UnitUp(furSlot, unit);
						}
					}
					else
					{
						// The reset ensures no cached guard is skipped when the hero takes no
						// slot.
						furSlot = 0;
					}

					if (cacheUnits.Count > 0)
					{
						foreach (var keyValuePair in cacheUnits)
						{
							// The slot the hero took is skipped so its displaced guard does not
							// overwrite it.
							if(furSlot != keyValuePair.Key)
								oriTeam.UnitUp(keyValuePair.Key, keyValuePair.Value);
						}
					}
					
				}
			}
			
			return ResponseUtil.Success;
		}
	}
}
