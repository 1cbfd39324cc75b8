/*
 * Sets up a holy vault battle from difficulty, level, star and unlock-day data. It stores the
 * battle as chapter 290000 with level Difficulty * 100 + Level, and sets these both in FillData
 * and again before the base enter. On entering, it logs the inputs and then applies the star buffs
 * for both camps, plus an enemy base bonus chosen from the unlock-day table.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    [BattleField(typeof(HolyVaultBattleField), BattleType.HolyVault)]
    public class HolyVaultBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.HolyVault;
        public override TeamType TeamType => (TeamType)115;

        /// <summary>
        /// 啥都不用处理
        /// </summary>
        public override bool BeforeBattleResult => true;


        /// <summary>
        /// 难度
        /// </summary>
        public int Difficulty { get; set; }

        /// <summary>
        /// 关卡
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 解锁天数
        /// </summary>
        public int UnlockDay { get; set; }

        /// <summary>
        /// 星星情况
        /// </summary>
        public List<int> StarList { get; set; }

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            // Logged before base.OnEnterBattle, so the log already holds these values when the
            // base setup runs.
            FillLogDb.SetInt("lv", Level);
            FillLogDb.SetInt("diff", Difficulty);
            FillLogDb.Set("star", StarList);
            FillLogDb.Set("day", UnlockDay);

            // The chapter is 290000, as FillData sets; the level is encoded as
            // Difficulty * 100 + Level. Example: difficulty 3, level 7 gives 307.
            this.BattleInfo.Chapter = 290000;
            this.BattleInfo.Level = Difficulty * 100 + Level;
            base.OnEnterBattle();
            BattleTime = 3 * 60;

            // Runs after base.OnEnterBattle, so the camp attributes exist when they are refreshed.
            RefreshAttrs();
        }

        /// <summary>
        /// Base data is read first, then the holy vault keys.
        /// </summary>
        public override void FillData(DData data)
        {
            base.FillData(data);
            Level = data.QueryInt("lv");
            Difficulty = data.QueryInt("diff");
            StarList = data.QueryIntList("star");
            UnlockDay = data.QueryInt("day");

            this.BattleInfo.Chapter = 290000;
            this.BattleInfo.Level = Difficulty * 100 + Level;
        }

        /// <summary>
        /// Needs at least two entries in StarList: the first for the enemy buffs with key 1, the
        /// second for the player buffs with key 2. Every attribute is applied with 37L.
        /// </summary>
        void RefreshAttrs()
        {
            var config = HolyVaultConfigCategory.Instance.GetConfig(Difficulty, Level);
            var enBuff = config.GetStarBuff(1, StarList[0]);
            var plBuff = config.GetStarBuff(2, StarList[1]);

            //添加敌方星星buff
            foreach (var item in enBuff)
            {
                var type = item.Key;
                var value = item.Value;
                RefreshCampAttr(BattleCamp.Enemy, type, value, 37L);
            }

            //添加玩家星星buff
            foreach (var item in plBuff)
            {
                var type = item.Key;
                var value = item.Value;
                RefreshCampAttr(BattleCamp.Player, type, value, 37L);
            }

            //添加侵蚀buff
            if (UnlockDay > 0 && UnlockDay <= HolyVaultDebuffConfigCategory.Instance.MaxId)
            {
                // Looked up only for unlock days from 1 to MaxId.
                var data = HolyVaultDebuffConfigCategory.Instance.Get(UnlockDay);
                if (data != null)
                {
                    //枪神换皮字段
                    var gunGodDifficulty = config.Id;
                    //达到难度
                    if (gunGodDifficulty >= data.Check1 && gunGodDifficulty < data.Check2)
                    {
                        //敌方加属性
                        Fix64 v = Fix64.hundred + data.Value1;
                        // Example: Check1 10, Check2 20, config id 15 and Value1 5 give 100 + 5 =
                        // 105. An id below Check1 gets no bonus.
                        RefreshCampBasePlus(BattleCamp.Enemy, v, 37L);
                    }
                    else if (gunGodDifficulty >= data.Check2)
                    {
                        //敌方加属性
                        Fix64 v = Fix64.hundred + data.Value2;
                        RefreshCampBasePlus(BattleCamp.Enemy, v, 37L);
                    }
                }
                else
                {
                    // The difficulty, level and day are logged so the missing entry can be found.
                    Log.Error($"圣物宝库侵蚀配置不存在，难度：{Difficulty}，关卡：{Level}，解锁天数：{UnlockDay}");
                }

            }
        }
    }
}
