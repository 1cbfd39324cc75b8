/*
 * Prepares a player for stress testing and runs load actions, selected by "type" with parameters
 * under "data". "init" runs once per player behind a profile flag and builds up the account
 * through role_oper and unit_oper helpers, then unlocks systems and fills the Guard and Attack
 * teams. "rank" sets the maximum power. "battle" sets up a battle, runs it automatically and
 * removes it again. Unknown types return an error naming the type.
 */
using System;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 压力测试工具
    /// </summary>
    public class stress_oper : IGMCommand
    {
	    public override int Level => 4;

		public override async ETTask<DData> Handle(Player player, DData args)
        {
            string type = args.QueryString("type");
            DData data = args.QueryData("data");
            switch (type)
            {
                case "init":
                {
                    // The "stress" profile flag makes init run only once: a second call returns
                    // success without touching the account.
                    if (player.Profile.GetBoolean("stress", false))
                    {
                        return await ResponseUtil.SuccessTask();
                    }

                    player.Profile.SetBoolean("stress", true);
                    player.Charge.TotalCharged = 30;
                    player.GiveBonus(1001, 9999999, "GM");
                    player.GiveBonus(1002, 9999999, "GM");
                    player.GiveBonus(1201, 999999, "GM");
                    player.GiveBonus(1217, 999999, "GM");

                    string name = data.QueryString("name");
                    // The name is applied to the figure only when the name component accepts it. A
                    // rejected name keeps the old one and init continues.
                    if (await SingleComponent<NameComponent>.Instance.TrySetName(player.Guid, name, false))
                    {
                        player.Figure.Name = name;
                    }

                    role_oper.SetTutorial(player, "all");

                    // Slots 302 and 304, unlocked here, are the same ids that TeamUp fills with a
                    // turret and armor.
                    player.Role.SetSlotUnlock(UnitSlotConfigCategory.Instance.Get(201), true);
                    player.Role.SetSlotUnlock(UnitSlotConfigCategory.Instance.Get(302), true);
                    player.Role.SetSlotUnlock(UnitSlotConfigCategory.Instance.Get(304), true);

                    role_oper.UnlockShape(player);

                    // The steps depend on their order: units are gained before the quality and
                    // level loops, and all of that runs before TeamUp, which draws from the unit
                    // container.
                    unit_oper.SetCastleLevel(player, 68, false);
                    unit_oper.GainAllUnit(player);
                    foreach (UnitEns unit in player.Role.UnitContainer.Values)
                    {
                        unit_oper.SetUnityQuality(player, unit, 0);
                    }

                    foreach (UnitEns unit in player.Role.UnitContainer.Values)
                    {
                        unit_oper.SetUnitLevel(player, unit, 145);
                    }

                    await role_oper.JumpMapLevel(player, 165, false);
                    await role_oper.JumpTower(player, 165, false);

                    await UnlockAll(player);

                    TeamUp(player, TeamType.Guard);
                    TeamUp(player, TeamType.Attack);
                    break;
                }

                case "rank":
                {
                    player.Role.SetMaxPower(data.QueryLong("value", 0));
                    break;
                }
                    
                case "battle":
                {
                    TeamType teamType10 = data.QueryEnum<TeamType>("team");
                    BattleType battleType10 = data.QueryEnum<BattleType>("type");
                    BattleCheckKind kind10 = data.QueryEnum<BattleCheckKind>("kind");

                    bool pvp10 = data.QueryBoolean("pvp");

                    if (!pvp10)
                    {
                        player.AddBattle(battleType10, IdGenerater.GenerateId(), teamType10, true);
                    }
                    else
                    {
                        // For PvP the opponent is the "enemy" data if it is given, otherwise the
                        // player's own Guard team. The player's team is added separately.
                        DData enemy = data.QueryData("enemy") ?? player.GetTeamDb(TeamType.Guard);
                        player.AddBattle(battleType10, IdGenerater.GenerateId(), enemy);
                        player.AddBattleTeam(battleType10, teamType10, true);
                    }

                    DData response = await BattleHelper.QueryBattleAuto(battleType10, player, data.QueryData("data"), kind10);
                    // The battle is removed right after the query and before the result is
                    // checked, so it is detached whether the run succeeds or fails.
                    player.RemoveBattle(battleType10);
                    // A null response counts as success; only a non-null error response becomes an
                    // error.
                    if (response != null && !ErrType.IsSuccess(response))
                    {
                        return ResponseUtil.CommonError(ErrType.GetErrorDesc(response));
                    }

                    break;
                }

                default:
                    return ResponseUtil.CommonError("未支持的指令类型" + type);
            }

            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 解锁所有
        /// </summary>
        static async ETTask UnlockAll(Player player)
        {
            // Tries ids 0 through 162 one at a time, awaiting each unlock for ids that have a
            // config and are not yet unlocked.
            for (int i = 0; i < 163; i++)
            {
                var config = SingleComponent<UnlockHelper>.Instance.GetConfig(i);
                if (config != null && !player.IsUnlock(i))
                {
                    await player.UnlockSystem(i, true);
                }
            }
        }
        
        /// <summary>
        /// 一键凑队
        /// </summary>
        public static void TeamUp(Player player, TeamType teamType)
        {
          // A missing team ends the call with no changes.
          var team = player.GetTeam(teamType);
          if (team == null)
          {
            return;
          }

          team.SetShape(RandomX.I.SelectItem(ShapesConfigCategory.Instance.GetKeys()));

          // 头像双盾
          var slots = new DData();
          // Only Guard units of Red quality or higher are candidates. After shuffling, the first
          // six fill slots 101 to 106, so index 0 goes to slot 101 and index 5 to slot 106; the
          // list needs at least six entries.
          var unitIds = player.UnitContainer.GetUnitsByUnitType(UnitType.Guard, _unit => _unit.Quality.IsQualityGreaterOrEqual(Quality.Red));
          RandomX.I.Disorder(unitIds);

          for (int i = 101; i <= 106; i++)
          {
              slots.Set(UnitSlotConfig.KEY(i), unitIds[i - 101]);
          }

          // 头像双骑
          unitIds = player.UnitContainer.GetUnitsByUnitType(UnitType.Charger, _unit => _unit.Quality.IsQualityGreaterOrEqual(Quality.Red));
          // The first two shuffled Red-or-higher chargers fill slots 201 and 202 the same way.
          RandomX.I.Disorder(unitIds);
          for (int i = 201; i <= 202; i++)
          {
              slots.Set(UnitSlotConfig.KEY(i), unitIds[i - 201]);
          }

          // 城堡
          unitIds = player.UnitContainer.GetUnitsByUnitType(UnitType.Castle);
          RandomX.I.Disorder(unitIds);
          // Castle, army, turret and armor each put their first shuffled unit into one slot
          // (10000, 301, 302, 304), with no quality filter.
          slots.Set(UnitSlotConfig.KEY(10000), unitIds[0]);

          // 陷阱
          unitIds = player.UnitContainer.GetUnitsByUnitType(UnitType.Army);
          RandomX.I.Disorder(unitIds);
          slots.Set(UnitSlotConfig.KEY(301), unitIds[0]);

          // 炮台
          unitIds = player.UnitContainer.GetUnitsByUnitType(UnitType.Turret);
          RandomX.I.Disorder(unitIds);
          slots.Set(UnitSlotConfig.KEY(302), unitIds[0]);

          // 神装
          unitIds = player.UnitContainer.GetUnitsByUnitType(UnitType.Armor);
          RandomX.I.Disorder(unitIds);
          slots.Set(UnitSlotConfig.KEY(304), unitIds[0]);

          // The new slot data replaces the team's slots entirely before RefreshSlots and the
          // role's team refresh run.
          team.Slots = slots;
          team.RefreshSlots(false, false);
          player.Role.Team.Refresh(team);
      }
    }
}
