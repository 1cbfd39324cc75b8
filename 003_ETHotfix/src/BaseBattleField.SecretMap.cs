/*
 * Runs a secret-map battle. FillData restores the map chapter, level, trigger position, layer,
 * config and an attribute set. OnEnterBattle picks the battle chapter and level, logs those values
 * and applies the attributes to the player camp in buff group CardBuffGroup.
 */
namespace ETHotfix
{
    using System.Collections.Generic;
    using ETModel;
    using DamageDict = SerializableDictionary<int, SerializableStructure<DamageRecord>>;

    public class SecretMapBattleField : NormalBattleField
    {
        #region 属性

        /// <summary>
        /// This is the attribute group that RefreshBuffs clears and RefreshAttr fills, so the card
        /// effects are replaced as one set.
        /// </summary>
        private const long CardBuffGroup = 36;

        public override BattleType BattleType => BattleType.SecretMap;

        public override TeamType TeamType => TeamType.SecretMap;

        public int SecretMapChapter;

        public int SecretMapLevel;

        public int TriggerPos;

        /// <summary>
        /// False when BattleInfo, Player or SecretMapInfo is null.
        /// </summary>
        public override bool BeforeBattleResult => BattleInfo?.Player?.SecretMapInfo?.IsUnlockJump() ?? false;

        public SecretMapConfig Config;

        // 重载的三号技能后加的层数
        public int Layer;

        public DData Attrs;
        #endregion

        #region 生命周期

        /// <summary>
        /// 唤醒
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();
        }

        /// <summary>
        /// 进入战斗
        /// </summary>
        protected override void OnEnterBattle()
        {
            // Test battles keep their chapter and level. Otherwise, a config with LvType > 0 maps
            // Level to a chapter and level, and any other config uses chapter 55000. This runs
            // before base.OnEnterBattle, so the base call sees the chosen values.
            if (!BattleInfo.IsTestBattle)
            {
                // 关卡random影响结果 教学关走原chapter
                if (Config.LvType > 0)
                {
                    BattleInfo.Chapter = SingleComponent<LevelHelper>.Instance.GetLevelChapter(BattleInfo.Level, out var level);
                    BattleInfo.Level = level;
                }
                else
                {
                    BattleInfo.Chapter = 55000;
                }
            }

            base.OnEnterBattle();
            this.BattleTime = 180;
            FillLogDb.SetInt("scpt", SecretMapChapter);
            FillLogDb.SetInt("slv", SecretMapLevel);
            FillLogDb.SetInt("spos", TriggerPos);
            FillLogDb.SetInt("slayer", Layer);
            FillLogDb.SetInt("sid", Config.Id);
            RefreshBuffs();
        }

        #endregion

        #region 特有的一些方法

        /// <summary>
        /// 填充数据
        /// </summary>
        /// <param name="data"></param>
        public override void FillData(DData data)
        {
            base.FillData(data);
            SecretMapChapter = data.QueryInt("scpt", 0);
            SecretMapLevel = data.QueryInt("slv", 0);
            TriggerPos = data.QueryInt("spos", 0);
            Layer = data.QueryInt("slayer", 0);
            var cfgId = data.QueryInt("sid", 0);
            Config = SecretMapConfigCategory.Instance.Get(cfgId);
            Attrs = data.QueryData("attr");
        }

        private void RefreshBuffs()
        {
            // Clearing the group and the logged attr first makes each refresh replace the previous
            // set instead of adding to it.
            ClearCampAttrGroup(BattleCamp.Player, CardBuffGroup);
            FillLogDb.Remove("attr");
            if (Attrs != null)
            {
                foreach (var key in Attrs.Keys)
                    RefreshAttr(key, Attrs.QueryFix64(key));
            }
        }

        private bool RefreshAttr(string key, Fix64 value)
        {
            var attrs = FillLogDb.QueryData("attr");
            if (attrs == null)
            {
                attrs = new DData();
                FillLogDb.SetData("attr", attrs);
            }
            // The value is logged even when the key is empty, but only non-empty keys reach the
            // player camp. The method always returns false.
            attrs.SetFix64(key, value);
            if (!string.IsNullOrEmpty(key)) //就是秘宝效果
                RefreshCampAttr(BattleCamp.Player, key, value, CardBuffGroup);
            return false;
        }
        #endregion
    }
}
