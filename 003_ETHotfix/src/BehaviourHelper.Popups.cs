using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// The choice lists the tree editor shows for node fields (each enum's members, labelled by
    /// their Description where they have one), and the few lookups the battle makes through
    /// them: an option's label, the unit kinds of an attribute target and a node's release
    /// condition.
    /// </summary>
    public static class BehaviourHelper
    {
        public static readonly PopupValues<int> s_UnitJobType = Popup<UnitJob>();
        public static readonly PopupValues<int> s_UnitRaceType = Popup<UnitRace>();

        public static PopupValues<int> BuffTypes => Popup<BuffType>();

        /// <summary>
        /// The buff kinds a buff entry can be set to, None left out.
        /// </summary>
        public static PopupValues<int> BuffSelectTypes
        {
            get
            {
                PopupValues<int> popup = Popup<BuffType>();
                popup.Values.RemoveAt(0);
                popup.Options.RemoveAt(0);
                return popup;
            }
        }

        public static PopupValues<int> EffectPlaces => Popup<EEffectPlace>();

        public static PopupValues<int> GetUnitAttrTypes => Popup<UnitAttribute>();

        public static PopupValues<int> SkillPosCheckType => Constants(typeof(BehaveSkillPosCheckType));

        /// <summary>
        /// The comparisons a condition node's Operator can name.
        /// </summary>
        public static PopupValues<string> ConditionOpTypes => new PopupValues<string>
        {
            Values = new List<string> { "Equal", "NoEqual", "Greater", "Smaller" },
            Options = new List<string> { "等于", "不等于", "大于", "小于" },
        };

        /// <summary>
        /// Attribute keys, labelled by the attribute's name.
        /// </summary>
        public static PopupValues<string> AttrType
        {
            get
            {
                var popup = new PopupValues<string> { Values = new List<string>(), Options = new List<string>() };
                foreach (AttrConfig config in AttrConfigCategory.Instance.Values)
                {
                    popup.Values.Add(config.Key);
                    popup.Options.Add(config.Name);
                }
                return popup;
            }
        }

        /// <summary>
        /// The battle messages a node can publish.
        /// </summary>
        public static PopupValues<string> GetMsgIds
        {
            get
            {
                var popup = new PopupValues<string> { Values = new List<string>(), Options = new List<string>() };
                foreach (FieldInfo field in typeof(BattleMsgId).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.IsLiteral && field.FieldType == typeof(string))
                    {
                        popup.Values.Add((string)field.GetRawConstantValue());
                        popup.Options.Add(field.Name);
                    }
                }
                return popup;
            }
        }

        public static PopupValues<int> GetMethodTriggerTypes() => Popup<MethodTriggerType>();
        public static PopupValues<int> GetRefTriggerType() => Popup<RefTriggerType>();
        public static PopupValues<int> GetSkillAIs() => Popup<UnitAI>();
        public static PopupValues<int> GetSkillReleasePos() => Popup<SkillReleasePos>();
        public static PopupValues<int> GetSkillRequire() => Popup<SkillRequire>();
        public static PopupValues<int> GetSkillScope() => Popup<SkillScope>();
        public static PopupValues<int> GetSkillSites() => Popup<SkillSite>();
        public static PopupValues<int> GetSkillSorts() => Popup<SkillSort>();
        public static PopupValues<int> GetSummonPos() => Popup<SummonPos>();
        public static PopupValues<int> GetUnitRaces() => Popup<UnitRace>();
        public static PopupValues<int> GetUnitTypes() => Popup<UnitType>();

        private static PopupValues<int> s_AttrTargets;
        private static int[] s_AttrTargetKinds;

        /// <summary>
        /// The unit kinds an attribute can target (ExtAttrType), chosen by position: the values
        /// are 0, 1, 2 ... and GetExtAttr gives the kind at a position. Built once; the battle
        /// process builds it when it starts.
        /// </summary>
        public static PopupValues<int> GetAttrTargets()
        {
            if (s_AttrTargets == null)
            {
                PopupValues<int> kinds = Popup<ExtAttrType>();
                s_AttrTargetKinds = kinds.Values.ToArray();
                for (int i = 0; i < kinds.Values.Count; i++)
                {
                    kinds.Values[i] = i;
                }
                s_AttrTargets = kinds;
            }
            return s_AttrTargets;
        }

        /// <summary>
        /// The unit kind (ExtAttrType) at a position of the attribute-target list; 0 (none) for a
        /// position outside it.
        /// </summary>
        public static int GetExtAttr(int selectTarget)
        {
            GetAttrTargets();
            return selectTarget >= 0 && selectTarget < s_AttrTargetKinds.Length ? s_AttrTargetKinds[selectTarget] : 0;
        }

        /// <summary>
        /// The position of a unit kind in the attribute-target list; -1 when it is not there.
        /// </summary>
        public static int GetExtAttrType(int unitMatchType)
        {
            GetAttrTargets();
            return Array.IndexOf(s_AttrTargetKinds, unitMatchType);
        }

        /// <summary>
        /// The label of value in popup; a value not listed reads as itself.
        /// </summary>
        public static string GetOption<T>(PopupValues<T> popup, T value)
        {
            int index = popup.Values.IndexOf(value);
            return index >= 0 ? popup.Options[index] : value?.ToString();
        }

        /// <summary>
        /// A recorded buff id for a tip: the id and the buff kind it names.
        /// </summary>
        public static string Id2Tip(int id)
        {
            return Enum.IsDefined(typeof(BuffType), id) ? $"{id}_{(BuffType)id}" : id.ToString();
        }

        /// <summary>
        /// A node's release condition: 0 always holds, 1 holds once the release has dealt skill
        /// damage.
        /// </summary>
        public static bool CheckNodeCond(ETRuntimeTree runtimeTree, int condition)
        {
            switch (condition)
            {
                case 0:
                    return true;
                case 1:
                    return (runtimeTree.GetReleaseData(false)?.QueryInt("CauseSkillDamage") ?? 0) > 0;
                default:
                    return false;
            }
        }

        private static PopupValues<int> Popup<T>() where T : Enum
        {
            var popup = new PopupValues<int> { Values = new List<int>(), Options = new List<string>() };
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                popup.Values.Add(Convert.ToInt32(field.GetRawConstantValue()));
                popup.Options.Add(field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? field.Name);
            }
            return popup;
        }

        private static PopupValues<int> Constants(Type type)
        {
            var popup = new PopupValues<int> { Values = new List<int>(), Options = new List<string>() };
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.IsLiteral && field.FieldType == typeof(int))
                {
                    popup.Values.Add((int)field.GetRawConstantValue());
                    popup.Options.Add(field.Name);
                }
            }
            return popup;
        }
    }
}
