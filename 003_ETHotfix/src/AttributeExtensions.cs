/*
 * Turns a named attribute value into modifiers on attribute groups, using the main attribute table
 * and the extended one. A key is looked up in the main table first, then in the extended table,
 * whose row points to a base attribute through KeyStr. The AttrGroups methods turn a value into an
 * AttribCfg, scale it, resolve extended keys to their base key, and pass it through Refresh to
 * AttrGroup.AddAttr. SetGroupValue skips that path and overwrites a group's value directly.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public static class AttrGroupExtensions
    {
        /// <summary>
        /// 设置属性值
        /// </summary>
        public static void SetAttr(this AttrGroup self, string attr, Fix64 value)
        {
            // The main table wins. The extended table is only consulted when the key has no main
            // row.
            var cfg = AttrConfigCategory.Instance.GetConfig(attr);
            if (cfg != null)
            {
                self.SetAttrModifier(attr, value, cfg.Debuff, cfg.IsPlus ? Fix64.one : Fix64.zero);
                return;
            }
            var extCfg = ExtAttrConfigCategory.Instance.GetConfig(attr);
            if (extCfg != null)
            {
                // For an extended key, Debuff comes from the extended row, but the plus flag (one
                // or zero) comes from the base attribute named by extCfg.KeyStr.
                cfg = AttrConfigCategory.Instance.Get(extCfg.KeyStr);
                if (cfg != null)
                {
                    self.SetAttrModifier(attr, value, extCfg.Debuff, cfg.IsPlus ? Fix64.one : Fix64.zero);
                    return;
                }
                // If the base row is missing, the modifier is still applied, with the plus flag
                // forced to zero.
                self.SetAttrModifier(attr, value, extCfg.Debuff, Fix64.zero);
                return;
            }
            // A key found in neither table throws, unlike RefreshGroup, which silently does
            // nothing for unknown keys.
            throw new Exception("不存在属性：" + attr);
        }

        /// <summary>
        /// Same lookup order and flag rules as SetAttr, but it accumulates through AddAttrModifier
        /// instead of setting.
        /// </summary>
        public static void AddAttr(this AttrGroup self, string attr, Fix64 value)
        {
            var cfg = AttrConfigCategory.Instance.GetConfig(attr);
            if (cfg != null)
            {
                self.AddAttrModifier(attr, value, cfg.Debuff, cfg.IsPlus ? Fix64.one : Fix64.zero);
                return;
            }
            var extCfg = ExtAttrConfigCategory.Instance.GetConfig(attr);
            if (extCfg != null)
            {
                cfg = AttrConfigCategory.Instance.Get(extCfg.KeyStr);
                if (cfg != null)
                {
                    self.AddAttrModifier(attr, value, extCfg.Debuff, cfg.IsPlus ? Fix64.one : Fix64.zero);
                    return;
                }
                self.AddAttrModifier(attr, value, extCfg.Debuff, Fix64.zero);
                return;
            }
            throw new Exception("不存在属性：" + attr);
        }
    }

    public static class AttrGroupsExtensions
    {
        /// <summary>
        /// 刷新物品属性
        /// </summary>
        /// <param name="key">属性名</param>
        /// <param name="value">值</param>
        /// <param name="attribType">属性类型，默认是神器属性组</param>
        public static void RefreshGroup(this AttrGroups self, string key, Fix64 value, long attribType = 0)
        {
            var cfg = AttribCfg.Create();
            // A non-positive attribType, including the default 0, becomes group type 29.
            cfg.AttribType = attribType <= 0 ? 29 : attribType;
            cfg.IsEvent = true;
            cfg.KeyStr = key;
            cfg.Value = value;
            self.RefreshGroup(key, cfg);
            // The temporary cfg is disposed once the refresh returns, so the overload below must
            // not keep a reference to it.
            cfg.Dispose();
        }

        /// <summary>
        /// 刷新角色属性
        /// </summary>
        /// <param name="key">属性名称</param>
        public static void RefreshGroup(this AttrGroups self, string key, AttribCfg cfg)
        {
            var attrCfg = AttrConfigCategory.Instance.GetConfig(key);
            if (attrCfg != null) //存在属性
            {
                int type = AttrType.GetType(key);
                // Non-value attributes are stored as percentages, so an input of 50 becomes 0.5.
                // This rewrites cfg.Value in place.
                if (!attrCfg.IsValue)
                {
                    cfg.Value = cfg.Value / 100.0f;
                }

                // Types from 15001 up are refreshed under cfg.KeyStr; lower types use the key
                // passed in.
                if(type >= 15001)
                {
                    // Any positive SubKey aborts the refresh with an error log, and no value is
                    // applied.
                    if (cfg.SubKey > 0)
                    {
                        Log.Error("subkey不需要存在，需要修改");
                        return;
                    }
                    self.Refresh(cfg.AttribType, cfg.KeyStr, cfg.Value);
                }
                else
                {
                    if (cfg.SubKey > 0)
                    {
                        Log.Error("subkey不需要存在，需要修改");
                        return;
                    }
                    self.Refresh(cfg.AttribType, key, cfg.Value);
                }
                return;
            }
            else //不存在属性
            {
                var extCfg = ExtAttrConfigCategory.Instance.GetConfig(key);
                if (extCfg != null)
                {
                    // An extended key recurses with its base attribute's key, so the value is
                    // scaled and refreshed as the base attribute. It is dropped if the base row is
                    // missing.
                    var baseAttr = AttrConfigCategory.Instance.Get(extCfg.KeyStr);
                    if (baseAttr == null)
                    {
                        return;
                    }
                    self.RefreshGroup(baseAttr.Key, cfg);
                    return;
                }
            }
        }

        /// <summary>
        /// 刷新角色属性
        /// </summary>
        public static void Refresh(this AttrGroups self, long type, string attr, Fix64 value)
        {
            // The group is made when absent (a unit's first equip, a battle's first buff); AddAttr
            // then accumulates the value instead of overwriting it.
            var group = self.GetGroup(type, true);
            group.AddAttr(attr, value);
        }

        /// <summary>
        /// Overwrites rather than accumulates. With addIfNoExist false and no existing group, it
        /// does nothing.
        /// </summary>
        public static void SetGroupValue(this AttrGroups self, long type, string attr, Fix64 value,bool addIfNoExist = true)
        {
            var group = self.GetGroup(type, addIfNoExist);
            if (group == null)
            {
                return;
            }
            group.SetAttr(attr, value);
        }
    }
}
