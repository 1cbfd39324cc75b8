/*
 * Computes a unit's attributes from its UnitConfig and from attribute groups. Init rebuilds the
 * rule list from the config's race, job, monster type, attack type, unit type, melee or ranged
 * kind and hero flag, and those rules later decide whether an extended attribute applies.
 * RefreshGroup walks the groups and sends each key and value to Refresh. Refresh maps the key
 * through AttrConfig or ExtAttrConfig to one or more bound attributes. RefreshValue then chooses a
 * ratio, plus or extra update on the stored BaseAttr. A bound attribute is added to m_Attrs the
 * first time it is refreshed while still missing.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 角色属性
    /// </summary>
    public class CharacterAttr : Charater
    {
        /// <summary>
        /// 配置数据
        /// </summary>
        public UnitConfig Data;

        /// <summary>
        /// The constructor only stores the config. Rules are built by Init, which RefreshData also
        /// runs after swapping the config.
        /// </summary>
        public CharacterAttr(UnitConfig cfg)
        {
            this.Data = cfg;
        }
        public void RefreshData(UnitConfig data)
        {
            this.Data = data;
            this.Init();
        }

        /// <summary>
        ///初始化属性
        /// </summary>
        public override void Init(bool isPool = false)
        {
            // Existing rules are disposed and cleared first, so repeated Init calls do not stack
            // duplicates. A race, job or monster type of zero adds no rule.
            m_Rules.ForEach(v => v.Dispose());
            m_Rules.Clear();
            if (Data.UnitRace != 0)//种族
            {
                m_Rules.Add(AttrRule.Create(AttrType.GetEnumType(Data.UnitRace), isPool));
            }
            if (Data.UnitJob != 0) //职业
            {
                m_Rules.Add(AttrRule.Create(AttrType.GetEnumType(Data.UnitJob), isPool));
            }
            if (Data.MonsterType != 0)//怪物类型
            {
                m_Rules.Add(AttrRule.Create(AttrType.GetEnumType(Data.MonsterType), isPool));
            }
            // Attack type, unit type and melee or ranged kind are added unconditionally, so after
            // Init a unit has at least three rules.
            m_Rules.Add(AttrRule.Create(AttrType.GetEnumType(Data.AtkType), isPool)); //攻击类型
            m_Rules.Add(AttrRule.Create(AttrType.GetEnumType(Data.UnitType), isPool));//单位类型
            m_Rules.Add(AttrRule.Create(AttrType.GetEnumType(Data.IsClose ? UnitAtkKind.Close : UnitAtkKind.Remote), isPool));//远近程类型
            if (Data.IsHero)
            {
                // Heroes get an extra rule for UnitType.Hero on top of the rule for their own unit
                // type.
                m_Rules.Add(AttrRule.Create(AttrType.GetEnumType(UnitType.Hero), isPool));//是否是英雄
            }
        }

        public void AddRule(AttrRule rule)
        {
            m_Rules.Add(rule);
        }

        public void RefreshGroup(AttrGroups groups)
        {
            // A null groups object or a null group map leaves attributes unchanged.
            if (groups?.Groups == null)
            {
                return;
            }
            groups.Groups.Foreach(this.eps);
        }

        public void RefreshGroup(AttrGroups groups, Func<string, bool> except)
        {
            // A null filter falls back to the unfiltered refresh. Otherwise, keys for which except
            // returns true are skipped and all others are refreshed.
            if (except == null)
            {
                RefreshGroup(groups);
                return;
            }

            if (groups?.Groups == null)
            {
                return;
            }
            groups.Groups.Foreach((attrId, attrGroup) =>
            {
                attrGroup.Attrs.Foreach((key, value) =>
                {
                    //存在当前属性
                    if (except(key))
                    {
                        return false;
                    }
                    Refresh(key, value);
                    return false;
                });
            });
        }

        public override void Refresh(string attrName, PropertyValue attrValue)
        {
            AttrConfig cfg = AttrConfigCategory.Instance.GetConfig(attrName);
            if (cfg != null)
            {

                // If the bound attribute is already stored, the key updates it directly. The
                // switch below runs only for bindings not yet in m_Attrs.
                if (base.m_Attrs.TryGetValue(cfg.BindAttr, out BaseAttr attrNick))
                {
                    RefreshValue(attrNick, attrName, cfg.BindAttr, attrValue);
                    return;
                }

                switch (cfg.Key)
                {
                    #region 比率
                    // Global percent keys fan out to stats: G_AtkPercent updates both Atn and Int,
                    // and G_DefendPercent updates both Def and Res. Each stat is updated under its
                    // own G_ name, so RefreshValue treats the change as a ratio.
                    case "G_AtkPercent":
                    case "ExtG_AtkPercent":
                        RefreshValue(base.m_Attrs["Atn"], "G_AtnPercent", "Atn", attrValue);
                        RefreshValue(base.m_Attrs["Int"], "G_IntPercent", "Int", attrValue);
                        break;
                    case "G_AtnPercent":
                    case "ExtG_AtnPercent":
                        RefreshValue(base.m_Attrs["Atn"], "G_AtnPercent", "Atn", attrValue);
                        break;
                    case "G_IntPercent":
                    case "ExtG_IntPercent":
                        RefreshValue(base.m_Attrs["Int"], "G_IntPercent", "Int", attrValue);
                        break;
                    case "G_DefendPercent":
                    case "ExtG_DefendPercent":
                        RefreshValue(base.m_Attrs["Def"], "G_DefPercent", "Def", attrValue);
                        RefreshValue(base.m_Attrs["Res"], "G_ResPercent", "Res", attrValue);
                        break;
                    case "G_DefPercent":
                    case "ExtG_DefPercent":
                        RefreshValue(base.m_Attrs["Def"], "G_DefPercent", "Def", attrValue);
                        break;
                    case "G_ResPercent":
                    case "ExtG_ResPercent":
                        RefreshValue(base.m_Attrs["Res"], "G_ResPercent", "Res", attrValue);
                        break;
                    #endregion
                    #region 增加属性
                    // Plus keys go to a single stat under their own name, so RefreshValue reads
                    // IsPlus from that key's config.
                    case "AtnPercentPlus":
                        RefreshValue(m_Attrs["Atn"], cfg.Key, "Atn", attrValue);
                        break;
                    case "IntPercentPlus":
                        RefreshValue(m_Attrs["Int"], cfg.Key, "Int", attrValue);
                        break;
                    case "DefPercentPlus":
                        RefreshValue(m_Attrs["Def"], cfg.Key, "Def", attrValue);
                        break;
                    case "ResPercentPlus":
                        RefreshValue(m_Attrs["Res"], cfg.Key, "Res", attrValue);
                        break;
                    #endregion
                    default:
                        // Composite bindings are split into their two halves, and each half
                        // re-enters Refresh by name. For example, a key bound to Defend refreshes
                        // Def and then Res with the same value.
                        switch (cfg.BindAttr)
                        {
                            case "Atk":
                                this.Refresh("Atn", attrValue);
                                this.Refresh("Int", attrValue);
                                break;
                            case "AtkPercent":
                                this.Refresh("AtnPercent", attrValue);
                                this.Refresh("IntPercent", attrValue);
                                break;
                            case "Defend":
                                this.Refresh("Def", attrValue);
                                this.Refresh("Res", attrValue);
                                break;
                            case "DefendPercent":
                                this.Refresh("DefPercent", attrValue);
                                this.Refresh("ResPercent", attrValue);
                                break;
                            case "AtkPercentPlus":
                                this.Refresh("AtnPercentPlus", attrValue);
                                this.Refresh("IntPercentPlus", attrValue);
                                break;
                            case "DefendPercentPlus":
                                this.Refresh("DefPercentPlus", attrValue);
                                this.Refresh("ResPercentPlus", attrValue);
                                break;
                            default:
                                // Any other binding becomes a new BaseAttr seeded with this value
                                // and the key's IsValue flag. Later keys bound to it take the
                                // stored-attribute branch above.
                                var extValue = BaseAttr.Create(cfg.BindAttr, attrValue, cfg.IsValue);
                                base.m_Attrs.Add(cfg.BindAttr, extValue);
                                return;
                        }
                        break;
                }
                return;
            }
            //不存在属性配置，检查是不是extAttr属性
            ExtAttrConfig extCfg = ExtAttrConfigCategory.Instance.GetConfig(attrName);
            // An extended key applies only when its SubKey matches the unit's rules, and it is
            // then refreshed as its base attribute. A non-matching key is ignored, while a key in
            // neither table throws.
            if (extCfg != null)
            {
                //检查属性
                if (IsMatchRule(extCfg.SubKey))
                {
                    var baseCfg = AttrConfigCategory.Instance.Get(extCfg.KeyStr);
                    this.Refresh(baseCfg.Key, attrValue);
                    return;
                }
            }
            else
            {
                throw new Exception("not exsit attr : " + attrName);
            }
        }

        public override void Dispose()
        {
            this.Data = null;
            base.Dispose();
        }

        public override void PrintAttr()
        {
            foreach (var item in m_Attrs)
            {
                // Logs each stored attribute with the config id, the attribute name, its initial
                // value and its current value.
                Log.Info($"{Data.Id}:【{item.Key}:{item.Value.Initial.Value}-->{item.Value.Value}】");
            }
        }

        protected override void RefreshValue(BaseAttr attr, string attrName, string bindName, PropertyValue attrValue)
        {
            AttrConfig attrCfg = AttrConfigCategory.Instance.GetConfig(attrName);
            AttrConfig bindCfg = AttrConfigCategory.Instance.GetConfig(bindName);
            // Both the incoming key and the bound name need AttrConfig entries; otherwise the
            // attribute is left unchanged.
            if (attrCfg == null || bindCfg == null)
            {
                return;
            }
            // Names starting with G_ or ExtG_ are ratios. Other names are plus values when IsPlus
            // is set, and extra values otherwise. The flag passed to RefreshExtValue tells whether
            // the key and its binding share the same IsValue kind; a percent key bound to a flat
            // stat passes false.
            if (attrName.StartsWith("G_", StringComparison.Ordinal) || attrName.StartsWith("ExtG_", StringComparison.Ordinal))
            {
                attr.RefreshRatioValue(attrValue);
            }
            else
            {
                if (attrCfg.IsPlus)
                {
                    attr.RefreshPlusValue(attrValue);
                }
                else
                {
                    attr.RefreshExtValue(attrValue, bindCfg.IsValue == attrCfg.IsValue);
                }
            }
        }

        /// <summary>
        /// This is the per-group callback for the unfiltered refresh: every key and value in the
        /// group is sent to Refresh.
        /// </summary>
        void eps(long attrId, AttrGroup attrGroup)
        {
            attrGroup.Attrs.Foreach(this.Refresh);
        }
    }
}
