/*
 * Maps attribute keys from configuration onto handler methods and applies them to a BattleData.
 * Init must run first, because it caches this class's Type. GetMethod then prefixes a key with
 * "GA_", finds a static method of that name through reflection and binds it to an ExecuteAttr
 * delegate, or returns null. Most handlers pass a fixed buff id, cfg.Value and cfg.IsTemp to a
 * GlobalAttrHelper method that picks the targets. The rest write scaled values straight into
 * BattleData, and GA_ExtAttr refreshes data.Groups from an attribute config.
 */
using Base;
using System;
using ETModel;

namespace ETHotfix
{
    public static class BattleDataSystem
    {
        /// <summary>
        /// Null until Init runs. GetMethod dereferences it without a check, so calling GetMethod
        /// before Init throws NullReferenceException.
        /// </summary>
        private static Type s_Type;

        /// <summary>
        /// Each buff handler fixes its own buff id and passes cfg.Value times 100, so a configured
        /// 5 arrives as 500. This handler and GA_LeaderRecover both use id 16 but reach different
        /// targets through AddCastleBuff and AddLeaderBuff.
        /// </summary>
        private static void GA_LadderRecover(BattleData data, AttribCfg cfg)
        {
            int buff = 16;  // 回复提升
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddCastleBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }
        private static void GA_CritHurtDeep(BattleData data, AttribCfg cfg)
        {
            int buff = 1001;    // 暴击伤害提高
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddAllBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }
        private static void GA_ArmyResistDec(BattleData data, AttribCfg cfg)
        {
            int buff = 3108;    // 坚子减抗
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddArmyMaxCountBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }
        private static void GA_ArmyKillLow(BattleData data, AttribCfg cfg)
        {
            int buff = 3110;    // 投石车击破减伤
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddArmyBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }
        private static void GA_ArmyAtkSlow(BattleData data, AttribCfg cfg)
        {
            int buff = 3111;    // 皮毯投掷器减速
            // This time-based helper gets cfg.Value unscaled, as do GA_EnemySilence and
            // GA_EnemyBlindness.
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddArmyTimeBuff(data, cfg.Value, cfg.IsTemp, buff);
        }
        private static void GA_EnemyShieldDec(BattleData data, AttribCfg cfg)
        {
            int buff = 46;  // 减少护盾
            // Shares AddEnemyCastleBuff with GA_EnemyCureDec; only the buff id differs, 46 here
            // and 48 there.
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddEnemyCastleBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }
        private static void GA_EnemyCureDec(BattleData data, AttribCfg cfg)
        {
            int buff = 48;  // 减少回复
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddEnemyCastleBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }
        private static void GA_LastPercent(BattleData data, AttribCfg cfg)
        {
            int buff = 66;  // 第 7 波之后伤害提高
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddCastleBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }
        private static void GA_LadderSec5AtkPercent(BattleData data, AttribCfg cfg)
        {
            int buff = 3104;    // 第5秒钟伤害:100
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddHeroBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }
        private static void GA_EnemySilence(BattleData data, AttribCfg cfg)
        {
            int buff = 43;  // 沉默
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddEnemyHeroTimeBuff(data, cfg.Value, cfg.IsTemp, buff);
        }
        private static void GA_EnemyBlindness(BattleData data, AttribCfg cfg)
        {
            int buff = 44;  // 致盲
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddEnemyHeroTimeBuff(data, cfg.Value, cfg.IsTemp, buff);
        }
        private static void GA_LeaderRecover(BattleData data, AttribCfg cfg)
        {
            int buff = 16;  // 回复提升
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddLeaderBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }
        private static void GA_ArmyLastDamge(BattleData data, AttribCfg cfg)
        {
            int buff = 3106;    // 决杀伤害提高
            ETModel.SingleComponent<GlobalAttrHelper>.Instance.AddArmyBuff(data, cfg.Value * 100, cfg.IsTemp, buff);
        }

        private static void GA_LowHpSelfDamage(BattleData data, AttribCfg cfg)
        {
            // The HP and distance handlers pass cfg.SubKey through and divide cfg.Value by 100 in
            // Fix64, so a configured 30 arrives as 0.3.
            data.UpdateLowHpSelfDamage(cfg.SubKey, (Fix64)cfg.Value / Fix64.hundred);
        }
        private static void GA_HighHpSelfDamage(BattleData data, AttribCfg cfg)
        {
            data.UpdateHighHpSelfDamage(cfg.SubKey, (Fix64)cfg.Value / Fix64.hundred);
        }
        private static void GA_LowHpDamage(BattleData data, AttribCfg cfg)
        {
            data.UpdateLowHpDamage(cfg.SubKey, (Fix64)cfg.Value / Fix64.hundred);
        }
        private static void GA_HighHpDamage(BattleData data, AttribCfg cfg)
        {
            data.UpdateHighHpDamage(cfg.SubKey, (Fix64)cfg.Value / Fix64.hundred);
        }
        private static void GA_LowDistDamage(BattleData data, AttribCfg cfg)
        {
            // The distance variants also convert SubKey to Fix64, while the HP variants pass it
            // unchanged.
            data.UpdateLowDistDamane((Fix64)cfg.SubKey, (Fix64)cfg.Value / Fix64.hundred);
        }
        private static void GA_HighDistDamage(BattleData data, AttribCfg cfg)
        {
            data.UpdateHighDistDamane((Fix64)cfg.SubKey, (Fix64)cfg.Value / Fix64.hundred);
        }
        private static void GA_UnitNum(BattleData data, AttribCfg cfg)
        {
            // Passes only the integer part of cfg.Value through int_value, with no percentage
            // scaling.
            data.AddUnitNum(cfg.SubKey, cfg.Value.int_value);
        }
        /// <summary>
        /// Public, and unlike the other handlers it takes an ExtAttrConfig first. It looks the
        /// attribute up by attrCfg.KeyStr and does nothing when the lookup yields null.
        /// </summary>
        public static void GA_ExtAttr(ExtAttrConfig attrCfg, BattleData data, AttribCfg cfg)
        {
            var attrConfig = AttrConfigCategory.Instance.Get(attrCfg.KeyStr);
            if (null!=attrConfig)
            {
                // Non-value attributes are divided by 100 on cfg itself before Refresh, so 15
                // becomes 0.15. Value attributes pass through unchanged.
                if(!attrConfig.IsValue)
                    cfg.Value /= Fix64.hundred;
                AttrGroupsExtensions.Refresh(data.Groups, cfg.AttribType, attrCfg.Key, cfg.Value);
            }         
        }

        public static void Init()
        {
            // Type.GetType with a name but no assembly searches the calling assembly and the core
            // library, and returns null if neither has the type.
            s_Type = Type.GetType("ETHotfix.BattleDataSystem");
        }

        public static ExecuteAttr GetMethod(string key)
        {
            // The key "EnemySilence" gives "GA_EnemySilence". The lookup is by name only. Because
            // these handlers are private, they are found only if CommonUtil.MethodStaticFlag
            // covers non-public static members.
            string m = "GA_" + key;
            var method = s_Type.GetMethod(m, CommonUtil.MethodStaticFlag);
            if (null != method)
            {
                // CreateDelegate throws ArgumentException when the method's signature does not fit
                // ExecuteAttr. An unknown key returns null instead.
                return Delegate.CreateDelegate(typeof(ExecuteAttr), method) as ExecuteAttr;
            }
            return null;
        }

    }
}
