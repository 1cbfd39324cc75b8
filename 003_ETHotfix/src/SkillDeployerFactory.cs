/*
 * Creates skill triggers, selectors and impacts from config names by reflection. It builds the
 * type name as "ETHotfix." plus the name plus the suffix Trigger, Selector or Impact, and caches
 * one instance per name in a locked static dictionary. Selectors and impacts are returned as
 * shared instances, so impacts keep per-release data in the release entry rather than in their own
 * fields. A trigger is returned itself only when IsInstant; otherwise GetObj is called on the
 * cached one and its result returned.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    public static class SkillDeployerFactory
    {

        private static readonly Dictionary<string, ATrigger> s_SkillTriggerCache = new Dictionary<string, ATrigger>();
        private static readonly Dictionary<string, ASelector> s_SkillSelectCache = new Dictionary<string, ASelector>();
        private static readonly Dictionary<string, AImpactEffect> s_SkillImpactCache = new Dictionary<string, AImpactEffect>();

        #region trigger
        public static ATrigger CreateTrigger(string skillTriggerType)
        {
            switch (skillTriggerType)
            {
                // Several trigger names, and the empty string, share the Common trigger class, so
                // they map to one cache entry.
                case "ExistSummoner":
                case "LandEnemyDist":
                case "CastleHighHp":
                case "CastleLowHp":
                case "ExistLeader":
                case "IronWall":
                case "Forward":
                case "HighHp":
                case "LowHp":
                case "":
                    skillTriggerType = "Common";
                    break;
            }
            // The lock makes the check, create and add steps one unit, so concurrent callers
            // cannot add the same key twice, which Dictionary.Add would reject.
            lock (s_SkillTriggerCache)
            {
                if (!s_SkillTriggerCache.ContainsKey(skillTriggerType))
                {
                    // Type.GetType without an assembly name searches only the executing assembly
                    // and the core library, so the trigger classes must live in this assembly.
                    Type type = Type.GetType("ETHotfix." + skillTriggerType + "Trigger");
                    if (type != null)
                    {
                        ATrigger trigger = Activator.CreateInstance(type) as ATrigger;
                        s_SkillTriggerCache.Add(skillTriggerType, trigger);
                    }
                    else
                    {
                        ETModel.Log.Error($"存在错误的触发器配置: {skillTriggerType}");
                    }
                }
                ATrigger obj = s_SkillTriggerCache[skillTriggerType];
                // An instant trigger is returned as the shared cached object itself.
                return obj.IsInstant ? obj : obj.GetObj();
            }
        }

        #endregion

        #region selector

        public static ASelector CreateSelector(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                // A null or empty selector name falls back to SelectorType.Common.
                className = SelectorType.Common;
            }
            lock (s_SkillSelectCache)
            {
                if (!s_SkillSelectCache.ContainsKey(className))
                {
                    Type type = Type.GetType("ETHotfix." + className + "Selector");
                    if (type != null)
                    {
                        ASelector category = Activator.CreateInstance(type) as ASelector;
                        s_SkillSelectCache.Add(className, category);
                    }
                    else
                    {
                        ETModel.Log.Error($"存在错误的选择器配置: {className}");
                    }
                }
                return s_SkillSelectCache[className];
            }
        }

        #endregion

        #region impact

        /// <summary>
        /// Unlike the other two factories, no default name is substituted here; e.g. "Buff"
        /// resolves to ETHotfix.BuffImpact, and the same BuffImpact instance is returned to every
        /// caller.
        /// </summary>
        public static AImpactEffect CreateImpact(string className)
        {
            lock (s_SkillImpactCache)
            {
                if (!s_SkillImpactCache.ContainsKey(className))
                {
                    Type type = Type.GetType("ETHotfix." + className + "Impact");
                    if (type != null)
                    {
                        AImpactEffect impact = Activator.CreateInstance(type) as AImpactEffect;
                        s_SkillImpactCache.Add(className, impact);
                    }
                    else
                    {
                        ETModel.Log.Error($"存在错误的技能配置: {className}");
                    }
                }
                return s_SkillImpactCache[className];
            }
        }

        #endregion
    }
}
