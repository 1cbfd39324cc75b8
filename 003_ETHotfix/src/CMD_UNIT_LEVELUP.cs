/*
 * Handles request 2001, which raises a unit's level by a requested amount. The request is rejected
 * for missing, undevelopable, linked or castle units. Heroes must also pass the UnitLvConfig
 * upgrade-type gate, and the amount is then capped by the max level for the unit's quality. Gold,
 * unit exp and dust costs are computed from type, current level and amount, and all are checked
 * before any is spent. The level is then applied, stats are refreshed for the unit and the unit in
 * its Linked field, and type-specific records, tasks and unlocks are updated.
 */
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    //战姬升级
    public class CMD_UNIT_LEVELUP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2001;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            DData resDb = new DData();
            //战姬索引
            var rawIid = args.QueryLong("iid");
            //升级等级
            var upgradeLv = args.QueryInt("lv");
            //一键升级
            var isQuick = args.QueryBoolean("isQuick");
            //检查战姬是否存在
            if (!role.ContainsUnit(rawIid))
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }
            //取战姬实例
            UnitEns ens = role.GetUnit(rawIid);

            // Both CanDevelop and a positive Link reject the request before any cost is computed.
            if (!ens.CanDevelop())
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (ens.Link > 0)
                return ResponseUtil.CommonError("Unit_Linked");


            UnitGrowConfig config = ens.GrowConfig();
            bool isHero = ens.IsHero();
            var upgradeType = 0;
            if (ens.Config().UnitType == UnitType.Castle)
                return ResponseUtil.CommonError("Data_Error");
            {
                if (isHero)
                {
                    var maxLv = role.ResonanceInfo.UnitLevel;
                    // The resonance unit level is passed as the cap; upgrade types 2, 3 and 4 map
                    // to the quality-up, resonate and max-level errors, and any other value
                    // continues.
                    upgradeType = UnitLvConfigCategory.Instance.GetUpgradeType(ens.UnitId, ens.Level, ens.Quality, ens.Config().UnitType, maxLv);

                    switch (upgradeType)
                    {
                        case 2:
                            return ResponseUtil.CommonError("Unit_Level_QualityUp");
                        case 3:
                            return ResponseUtil.CommonError("Unit_Need_Resonate");
                        case 4:
                            return ResponseUtil.CommonError("Unit_Max_Level");
                    }

                    if (upgradeLv <= 0)
                    {
                        return ResponseUtil.CommonError("Data_Error");
                    }
                    int heroLvMax = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(ens.UnitId, ens.Quality);
                    // The amount is cut to the remaining levels: at level 30 with a quality max of
                    // 40, a request of 15 becomes 10; at level 40 it becomes 0 and fails.
                    upgradeLv = Mathf.Min(upgradeLv, heroLvMax - ens.Level);
                    if (upgradeLv <= 0)
                    {
                        return ResponseUtil.CommonError("Unit_Max_Level");
                    }
                }
                else
                {
                    //非升阶等级限制
                    int lvMax = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(ens.UnitId, ens.Quality);
                    upgradeLv = Mathf.Min(upgradeLv, lvMax - ens.Level);
                    if (upgradeLv <= 0)
                    {
                        return ResponseUtil.CommonError("Unit_Max_Level");
                    }
                }
            }

            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            //升级能源消耗
            int cost_unitExp = SingleComponent<UnitHelper>.Instance.GetUpgradeCostExp(role.Player, (int) ens.Config().UnitType, ens.Level, upgradeLv);
            //升级金币消耗
            int cost_gold = SingleComponent<UnitHelper>.Instance.GetUpgradeCostGold(role.Player, (int) ens.Config().UnitType, ens.Level, upgradeLv);
            //升级元晶沙消耗
            int cost_dust = SingleComponent<UnitHelper>.Instance.GetUpgradeCostDust(role.Player, (int) ens.Config().UnitType, ens.Level, upgradeLv);
            //升级金币检查,不足
            if (!role.CheckGold(cost_gold))
            {
                return ResponseUtil.CommonError("NotEnough_Gold");
            }
            //升级能量检查,不足
            if (!role.CheckUnitExp(cost_unitExp))
            {
                return ResponseUtil.CommonError("NotEnough_UnitExp");
            }

            //升级元晶沙检查,不足
            if (cost_dust > 0 && role.GetItemNum(1239) < cost_dust)
            {
                return ResponseUtil.CommonError("NotEnough_HeroDust");
            }

            //消耗
            role.UseGold(cost_gold, "单位升级");
            role.UseUnitExp(cost_unitExp, "单位升级");
            role.CostItem(1239, cost_dust, "单位升级", true);
            //升级
            var preLevel = ens.Level;
            // preLevel keeps the old level for the gift-pack push below, and the log receives the
            // amount added.
            ens.Level += upgradeLv;
            //角色修正
            if (isHero && ens.Level > role.GetRecord(RecordType.Unit_HeroLv, ens.UnitId))
            {
                role.SetRecord(RecordType.Unit_HeroLv, ens.UnitId, ens.Level);
            }
            //执行附加的属性变更
            ens.RefreshGrow();
            
            role.AddExtraMessage(ExtraMessageType.OnUnitLevelUp, ens.IID);
            // The linked unit's stats are refreshed and its own level-up message is queued too.
            if (ens.Linked > 0)
            {
                UnitEns linkUnitEns = role.GetUnit(ens.Linked);
                if (linkUnitEns != null)
                {
                    linkUnitEns.RefreshGrow();
                    role.AddExtraMessage(ExtraMessageType.OnUnitLevelUp, linkUnitEns.IID);
                }
            }
            
            // Resonance level is refreshed only when the unit's quality is Orange or higher.
            if (ens.Quality.IsQualityGreaterOrEqual(Quality.Orange))
            {
                role.RefreshResonateLevel(true);    
            }
            // The last argument reports whether the upgrade type was 1.
            LogUtil.UnitLevelUp(role.Player, ens, ens.Level, upgradeLv, upgradeType == 1);

            //任务
            UnitType unitType = ens.Config().UnitType;
            if (unitType == UnitType.Castle)
            {
                role.AddRecord(RecordType.Castle_Upgrade);
                role.SetMaxRecord(RecordType.Castle_MaxLv, ens.Level);
            }
            else if (unitType == UnitType.Army)
            {
                role.AddRecord(RecordType.TroopLvUp);
                role.SetMaxRecord(RecordType.SubChampionMaxLv, ens.Level);
            }
            else if (isHero)
            {
                role.AddRecord(RecordType.HeroLvUp);

                // The gift pack push and the MaxHeroLevel unlock run only when this level sets a
                // new HeroMaxLv record; preLevel gives the level before this request.
                if (role.SetMaxRecord(RecordType.HeroMaxLv, ens.Level))
                {
                    //推送限时礼包
                    GiftPackComponentSystem.TryPushHeroLevelOnce(GiftPackComponent.Instance, role, ens, preLevel, ens.Level);
                    await SingleComponent<UnlockHelper>.Instance.DoUnlock(role.Player, (int)UnlockType.MaxHeroLevel);//解锁共鸣
                }

                switch (unitType)
                {
                    case UnitType.Charger: role.SetMaxRecord(RecordType.SwucchMaxLv, ens.Level); break;
                    case UnitType.Guard: role.SetMaxRecord(RecordType.SteveMaxLv, ens.Level); break;
                }
                //刷新每日任务进度
                role.AddDailyTaskProg(10, 1);
            }
            else if (unitType == UnitType.Amplifier)
            {
                role.AddRecord(RecordType.ReinforceLvUp);
                role.SetMaxRecord(RecordType.ReinforceMaxLv, ens.Level);
            }
            else
            {
                // Any unit type not matched above is counted as a relic.
                role.AddRecord(RecordType.RelicLvUp);
                role.SetMaxRecord(RecordType.RelicMaxLv, ens.Level);
            }

            return resDb;
        }
    }
}
