/*
 * Extension methods for a single ore-vein (lode) record, covering claim rewards, free and paid
 * claim counts, upgrade checks and hero slots. Claim limits combine config values with the
 * player's month card and paid-count rules, minus the counts already used today. The rewards for a
 * claim scale the current level's bonuses by one plus the summed addition coefficients, which come
 * from entered heroes and the quality combo of the team. Hero slots unlock by lode level through
 * per-lode tables, and an empty slot holds 0.
 */
using ETModel;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 矿脉数据(一个矿脉)扩展方法
    /// </summary>
    public static class LodeEnsExtension
    {
        ///<summary>
        /// 领取矿产
        /// <p>count：倍数(多抽倍数，1为一次，10为十倍)</p>
        /// <p>magicType：玩法类型</p>
        /// </summary>
        public static void ReceiveBonus(this LodeEns self, int count = 1, int magicType = 0)
        {
            // Bonuses come from the config for the lode's current level, so they change as the
            // lode levels up.
            var lodeCfg = self.GetLodeConfig(self.Level);
            var bonuses = lodeCfg.GetBonusInfos();

            foreach (var v in bonuses)
            {
                // The base amount is scaled by one plus the summed coefficient before conversion.
                // Example: Amount 100 with a 0.25 addition gives 125, and count then multiplies
                // the int_value.
                Fix64 amount = (Fix64)(v.Amount * (1 + self.GetAdditionAll())); //转成整型(有float转int,全部用Fix64表达计算)
                self.Domain.GiveBonus(v.Type, v.ClassId, amount.int_value * count, "矿脉领取", magicType);
                // 欢迎回来模式奖励特殊处理
                if (self.Domain.Player.IsInThemeWelcomeBack())
                {
                    // In welcome-back mode the same amount is granted a second time, tagged with
                    // the DigOre welcome-back type instead of magicType.
                    self.Domain.GiveBonus(v.Type, v.ClassId, amount.int_value * count,  "矿脉领取", (int)WelcomeBackType.DigOre);
                }
            }

        }

        /// <summary>
        /// 天恢复锁的英雄列表
        /// </summary>
        public static void OnDaily(this LodeEns self)
        {
            // Daily claim counters are zeroed and the lock list is replaced with a fresh empty
            // list. EntryHero is left as it is.
            self.FreeReceiveCount = 0;
            self.PayReceiveCount = 0; // 重置付费次数
            self.LockHeros = new List<long>();//只重置锁定英雄
        }

        /// <summary> 是否满级了 </summary>
        public static bool IsMax(this LodeEns self)
        {
            // Compared with <=, so a level above MaxLevel also counts as maxed.
            return self.GetLodesCategory().MaxLevel <= self.Level;
        }

        /// <summary>
        /// 获取付费消耗(按当前次数计算能够领取次数)
        /// </summary>
        /// <returns></returns>
        public static int GetPayCost(this LodeEns self)
        {
            // The next paid claim is priced at the index equal to the number of paid claims
            // already made today.
            return self.GetPayCost(self.PayReceiveCount);
        }

        /// <summary>
        /// 获取付费消耗(按给定的付费次数计算)
        /// </summary>
        /// <returns></returns>
        public static int GetPayCost(this LodeEns self, int payIndex)
        {
            var lodesCfg = LodesConfigCategory.Instance.Get(self.ID);
            // An index past the end reuses the last price. Example: with Diamonds [10,20,50],
            // indexes 3 and above cost 50.
            if (lodesCfg.Diamonds.Length > payIndex)
            {
                return lodesCfg.Diamonds[payIndex];
            }
            else
            {
                return lodesCfg.Diamonds[lodesCfg.Diamonds.Length - 1];
            }

        }

        /// <summary>
        /// 获取免费领取次数
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static int GetFreeCount(this LodeEns self)
        {
            var lodesCfg = LodesConfigCategory.Instance.Get(self.ID);
            // The limit is the config's Free value, plus any month-card bonus, minus the free
            // claims used today, and it never drops below 0.
            return Mathf.Max(0, self.Domain.Player.GetLodeFreeCount(lodesCfg.Free) - self.FreeReceiveCount);
        }

        /// <summary>
        /// 获取付费领取次数
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static int GetPayCount(this LodeEns self)
        {
            // The limit comes from GetMaxPayCount, which includes the player's bonuses, not the
            // raw config value.
            return Mathf.Max(0, self.GetMaxPayCount() - self.PayReceiveCount);
        }

        /// <summary>
        /// 检查是否免费次数状态，大于0表示免费次数可领取, 0则需要付费领取
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool CheckFreeAmount(this LodeEns self)
        {
            return self.GetFreeCount() > 0;
        }

        /// <summary>
        /// 状态是否正常,可领取
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool CheckAmount(this LodeEns self)
        {
            // A claim is possible if either a free or a paid claim remains.
            if (self.GetFreeCount() <= 0 && self.GetPayCount() <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// 挑战前置检查
        /// </summary>
        /// <param name="self"></param>
        /// <param name="msg">输出错误信息</param>
        /// <returns></returns>
        public static bool CheckChallenge(this LodeEns self, out string msg)
        {
            // Returns false at max level with msg left empty. Otherwise it checks the next level's
            // requirement.
            msg = string.Empty;
            var state = self.Level < self.GetLodesCategory().MaxLevel;
            if (!state)
                return state;

            var nextLode = self.GetLodeConfig(self.Level + 1);

            // Any UpgradeType other than Level or MaxPower leaves state true, so there is no
            // requirement to meet.
            switch (nextLode.UpgradeType)
            {
                case LodeCondType.Level: //等级
                    state = self.Domain.Level >= nextLode.UpgradeValue;
                    break;
                case LodeCondType.MaxPower: //战力
                    state = self.Domain.MaxPower >= nextLode.UpgradeValue;
                    break;
            }

            return state;
        }

        /// <summary>
        /// 获取该矿脉的配置
        /// </summary>
        /// <returns></returns>
        public static LodesConfig GetConfig(this LodeEns self)
        {
            return LodesConfigCategory.Instance.Get(self.ID);
        }

        /// <summary>
        /// 获取矿脉等级配置
        /// </summary>
        /// <param name="level">矿脉等级</param>
        /// <returns></returns>
        public static LodeConfig GetLodeConfig(this LodeEns self, int level)
        {
            // Per-level configs live in a category owned by this lode's LodesConfig entry.
            return self.GetLodesCategory().Get(level);
        }

        /// <summary>
        /// 获取矿脉等级配置
        /// </summary>
        /// <returns></returns>
        public static LodeConfigCategory GetLodesCategory(this LodeEns self)
        {
            var lodesCfg = LodesConfigCategory.Instance.Get(self.ID);
            return lodesCfg.GetCategory();
        }

        /// <summary>
        /// 获取付费获得次数上限
        /// </summary>
        /// <returns></returns>
        public static int GetMaxPayCount(this LodeEns self)
        {
            // The player-specific limit is worked out by the domain from this lode's config.
            return self.Domain.GetLodePayCount(self.GetConfig());
        }

        /// <summary>
        /// 获取在矿脉挂机上限（不包含特权加成）
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static int GetCfgMaxPayCount(this LodeEns self)
        {
            // The config's Pay value plus the adventure attribute for LodePayCount.
            return self.GetConfig().Pay + AdventureConfigCategory.Instance.GetFinalAttr(ProfitKey.LodePayCount.ToString());
        }

        /// <summary>
        /// 获取上场英雄
        /// </summary>
        /// <param name="self"></param>
        /// <param name="index">说明是第几个英雄(从左到右)</param>
        /// <returns></returns>
        public static long GetEntryHero(this LodeEns self, int index)
        {
            // Returns 0 for a null record, a missing array or an out-of-range index, and 0 is how
            // an empty slot is detected elsewhere.
            if (self != null && self.EntryHero != null && self.EntryHero.Length > index)
            {
                return self.EntryHero[index];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 检查给定的id是否是上场状态
        /// </summary>
        /// <param name="self"></param>
        /// <param name="iid"></param>
        /// <returns></returns>
        public static bool IsEntryHero(this LodeEns self, long iid)
        {
            // A linear scan over the entered hero ids; returns false when there are no entries.
            if (self != null && self.EntryHero != null && self.EntryHero.Length > 0)
                foreach (var vh in self.EntryHero)
                    if (vh == iid)
                        return true;
            return false;
        }

        /// <summary>
        /// 获取上场英位置是否已经解锁(具体矿脉(这样可以减少参数传递))
        /// </summary>
        /// <param name="self"></param>
        /// <param name="index">位置(从左到右,从0开始)</param>
        /// <returns></returns>
        public static bool GetEntryHeroUnlcck(this LodeEns self, int index)
        {
            // Each lode ID has its own unlock table, and slot index unlocks once Level reaches
            // table[index]. Example: table [1,5,10] at level 6 unlocks slots 0 and 1. An unknown
            // ID or an index past the table means locked.
            switch (self.ID)
            {
                case 1:  //1:金币
                    {
                        if (CommonConfig.LodesGoldUnlocks.Length > index)
                            return self.Level >= CommonConfig.LodesGoldUnlocks[index];
                        else
                            return false;
                    }
                case 2:  //2:经验丹
                    {
                        if (CommonConfig.LodesUnitExpUnlocks.Length > index)
                            return self.Level >= CommonConfig.LodesUnitExpUnlocks[index];
                        else
                            return false;

                    }
                case 5: // 5:资源点
                    {
                        if (CommonConfig.LodesSourceUnlocks.Length > index)
                            return self.Level >= CommonConfig.LodesSourceUnlocks[index];
                        else
                            return false;
                    }
                case 4: //4:英雄升星材料(石头)
                    {
                        if (CommonConfig.LodesHeroDustUnlocks.Length > index)
                            return self.Level >= CommonConfig.LodesHeroDustUnlocks[index];
                        else
                            return false;
                    }
                case 3: //3:徽章币
                    {
                        if (CommonConfig.LodesEmblemCoinUnlocks.Length > index)
                            return self.Level >= CommonConfig.LodesEmblemCoinUnlocks[index];
                        else
                            return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// 获取第一个未解锁上场英雄位置(具体矿脉(这样可以减少参数传递))
        /// </summary>
        /// <param name="self"></param>
        /// <param name="outIndex"></param>
        /// <returns></returns>
        public static bool GetEntryHeroIndex(this LodeEns self, out int outIndex)
        {
            // Only the first three slots are scanned. outIndex stays -1 when every unlocked slot
            // is already filled.
            outIndex = -1;
            for (int i = 0; i < 3; i++)
            {
                if (self.GetEntryHeroUnlcck(i) && self.GetEntryHero(i) == 0)
                {
                    outIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取附加系数和，基于矿脉上场英雄的系数(用单独类保存精度，保证英雄获取)
        /// </summary>
        public static float GetAdditionAll(this LodeEns self)
        {
            // The privilege and festival parts currently add 0, so the total equals the hero
            // addition.
            return self.GetAdditionHero() + self.GetAdditionPrivilege() + self.GetAdditionFestival();
        }
        /// <summary>
        /// 英雄附加系数加合
        /// </summary>
        /// <returns></returns>
        public static float GetAdditionHero(this LodeEns self)
        {
            // Each entered hero adds its own coefficient, and heroes whose unit is not found are
            // skipped.
            float numAll = 0;
            List<int> Qualitys = new List<int>();
            if (self.EntryHero != null && self.EntryHero.Length > 0)
            {
                foreach (var vh in self.EntryHero)
                {
                    var heroInfo = self.Domain.GetUnit(vh);
                    if (heroInfo != null)
                    {
                        Qualitys.Add(heroInfo.Quality);
                        numAll += LodeHeroAdditionConfigCategory.Instance.GetAdditionByHero(heroInfo.UnitId, (Quality)heroInfo.Quality);
                    }
                }
            }
            // The qualities of the entered heroes, taken together, can select a combo config whose
            // Addition is added on top.
            var huobanCfg = LodeAdditionConfigCategory.Instance.GetConfig(Qualitys);
            if (huobanCfg != null)
            {
                numAll += huobanCfg.Addition;
            }
            return numAll;
        }
        /// <summary>
        /// 特权卡附加系数加合
        /// </summary>
        /// <returns></returns>
        public static float GetAdditionPrivilege(this LodeEns self)
        {
            // Always 0, so no privilege-card bonus reaches GetAdditionAll.
            return 0f;
        }
        /// <summary>
        /// 节日福利附加系数加合
        /// </summary>
        /// <returns></returns>
        public static float GetAdditionFestival(this LodeEns self)
        {
            // Always 0, so no festival bonus reaches GetAdditionAll.
            return 0f;
        }
        /// <summary>
        /// 得到可以加入英雄 （有不能加入的和没有英雄加入）
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public static bool GetCanEntryHero(this LodeEns self, Player player)
        {
            // 上阵是空的 和都被加入 两种情况
            // index可以上阵的位置, -1 表示都被加入了, 0表示一个都没加入
            // 这种写法 判断的时候 需要加上 0 的情况
            int index;
            // False when no slot is both unlocked and empty.
            if (!self.GetEntryHeroIndex(out index))
                return false;
            // 剩余的英雄
            var leaveUnits = player.Lodes.GetleaveUnusedUnits(self.ID, null);
            // Candidates are heroes not busy in other lodes; heroes already in this lode are not
            // excluded here.
            if (leaveUnits != null && leaveUnits.Count > 0)
                return true;
            return false;
        }


        /// <summary>
        /// 获取出发次数(有特权与故事等..)
        /// </summary>
        /// <param name="player"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static int GetLodeFreeCount(this Player player, int num)
        {
            // An active month card adds 2 free claims to the configured count.
            if (player.IsInMonthCard(0))
            {
                num += 2;
            }

            return num;
        }
    }
}
