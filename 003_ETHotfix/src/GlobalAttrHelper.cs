/*
 * Applies attribute changes to battle data or to bare attribute groups by key, and answers
 * questions about attribute config. A key is resolved in this order. A plain AttrConfig entry is
 * written into the groups through Refresh, with percent values divided by 100 first. An
 * ExtAttrConfig entry is handed to BattleDataSystem.GA_ExtAttr, or for bare groups re-resolved
 * through the AttrConfig its KeyStr names. For battle data, special AttrConfig keys and keys found
 * in neither table go to a handler from BattleDataSystem.GetMethod, cached in m_MethodDict. Awake
 * must run before use, because it creates that cache and the ext-key maps, and dispose clears the
 * cache.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Singleton component. Its only state is the lookup caches below, filled in Awake and used by
    /// every Invoke, ExistKey and Get... call.
    /// </summary>
    [HideInHierarchy]
    public class GlobalAttrHelper : SingleComponent<GlobalAttrHelper>
    {
        /// <summary>
        /// Handler per key, as returned by BattleDataSystem.GetMethod. A null result is stored too,
        /// so a key without a handler is looked up only once. InvokeEx and ExistKey lock on this
        /// field, so they need InitMethod to have run.
        /// </summary>
        Dictionary<string, ExecuteAttr> m_MethodDict;
        /// <summary>
        /// Callback run at dispose and then cleared. InitMethod resets it to null.
        /// </summary>
        Action m_DiscardAction = null;
        object[] m_Args = null;
        /// <summary>
        /// Ext attribute key mapped to the Key of the AttrConfig named by its KeyStr. Filled by
        /// InitExtAttrDesc and read by GetExtKey.
        /// </summary>
        Dictionary<string, string> m_AttrKeys;
        /// <summary>
        /// Ext attribute key mapped to the name of its SubKey taken as an ExtAttrType value.
        /// </summary>
        Dictionary<string, string> m_TypeKeys;
        /// <summary>
        /// Ext attribute key mapped to the AttrConfig its KeyStr names. Read by GetExtConfig.
        /// </summary>
        Dictionary<string, AttrConfig> m_TypeConfigs;
        /// <summary>
        /// Creates an empty handler cache. Calling it again drops every cached lookup.
        /// </summary>
        public void InitMethod()
        {
            m_MethodDict = new Dictionary<string, ExecuteAttr>();
            m_Args = new object[2];
            m_DiscardAction = null;
        }

        /// <summary>
        /// Drops the cache and runs the discard callback once, then clears the callback so a second
        /// dispose does not run it again.
        /// </summary>
        public void OnDisposeMethod()
        {
            m_MethodDict = null;
            if (m_DiscardAction != null)
            {
                m_DiscardAction();
                m_DiscardAction = null;
            }
        }

        /// <summary>
        /// Applies cfg under its own KeyStr.
        /// </summary>
        public void Invoke(BattleData data, AttribCfg cfg)
        {
            InvokeEx(cfg.KeyStr, data, cfg);
        }

        /// <summary>
        /// Wraps one key and value in an AttribCfg marked as an event, applies it, then disposes
        /// it. An attribType of 0 or below falls back to 29. The cfg is disposed as soon as
        /// InvokeEx returns, so a handler must not keep a reference to it.
        /// </summary>
        public void Invoke(BattleData data, string key, Fix64 value, long attribType = 0)
        {
            AttribCfg cfg = AttribCfg.Create();
            cfg.AttribType = attribType <= 0 ? 29 : attribType;
            cfg.IsEvent = true;
            cfg.KeyStr = key;
            cfg.Value = value;
            InvokeEx(key, data, cfg);
            cfg.Dispose();
        }

        /// <summary>
        /// Like the overload above but with a SubKey. Plain non-special AttrConfig keys reject any
        /// SubKey above 0, so this form only takes effect for ext keys and handler keys.
        /// </summary>
        public void Invoke(BattleData data, string key, int subKey, Fix64 value, long attribType = 0)
        {
            AttribCfg cfg = AttribCfg.Create();
            cfg.AttribType = attribType <= 0 ? 29 : attribType;
            cfg.IsEvent = true;
            cfg.KeyStr = key;
            cfg.SubKey = subKey;
            cfg.Value = value;
            InvokeEx(key, data, cfg);
            cfg.Dispose();
        }

        public void InvokeEx(string key, BattleData data, AttribCfg cfg)
        {
            // Null data, null groups or a null cfg is logged and the call is ignored.
            if (data == null || data.Groups == null || cfg == null)
            {
                Log.Error($"GlobalAttrHelp 报空: [battledata:{data == null}]  [battledata.attr:{data?.Groups == null}] [cfg:{cfg == null}]");
                return;
            }
            AttrConfig config = AttrConfigCategory.Instance.GetConfig(key);
            int type = 0;
            if (config != null)
            {
                type = AttrType.GetType(key);
                // Percent attributes arrive as whole numbers: a Value of 15 becomes 0.15.
                // cfg.Value is changed in place, so the caller's cfg keeps the scaled value
                // afterwards.
                if (!config.IsValue)
                    cfg.Value = cfg.Value / Fix64.hundred;
                if (!config.IsSpecial)
                {
                    // Both branches refresh the same groups. The first passes cfg.KeyStr and the
                    // second passes the key argument, which differ only when InvokeEx is called
                    // with a key other than cfg.KeyStr.
                    if (type >= 15001)
                    {
                        // A SubKey is not allowed on a plain attribute. The error is logged and
                        // nothing is applied.
                        if (cfg.SubKey > 0)
                        {
                            Log.Error("subkey不需要存在，需要修改");
                            return;
                        }
                        data.Groups.Refresh(cfg.AttribType, cfg.KeyStr, cfg.Value);
                    }
                    else
                    {
                        if (cfg.SubKey > 0)
                        {
                            Log.Error("subkey不需要存在，需要修改");
                            return;
                        }
                        data.Groups.Refresh(cfg.AttribType, key, cfg.Value);
                    }
                    // Plain attributes stop here and never reach the ext or handler lookup.
                    return;
                }
            }
            // Reached by keys with no AttrConfig and by keys whose AttrConfig is special.
            ExtAttrConfig config2 = ExtAttrConfigCategory.Instance.GetConfig(key);
            if (config2 != null)
            {
                BattleDataSystem.GA_ExtAttr(config2, data, cfg);
                return;
            }
            // Lookup and call run under one lock on the cache, so handler calls for all keys run
            // one at a time.
            lock (m_MethodDict)
            {
                if (!m_MethodDict.ContainsKey(key))
                {
                    // A null result is cached as well, so a missing handler makes InvokeEx return
                    // quietly on every later call with that key.
                    var func = BattleDataSystem.GetMethod(key);
                    m_MethodDict[key] = func;
                }
                if (m_MethodDict[key] == null)
                    return;
                if (m_MethodDict[key] != null)
                    try
                    {
                        // An exception from the handler is logged with its key and swallowed, so
                        // the caller carries on.
                        m_MethodDict[key]?.Invoke(data, cfg);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("---" + key + "--" + ex.ToString());
                    }

            }
        }

        /// <summary>
        /// Returns true when the key is a known AttrType, an ext attribute, or has a handler. The
        /// handler check fills the cache the same way InvokeEx does.
        /// </summary>
        public bool ExistKey(string key)
        {
            if (AttrType.ExistType(key))
            {
                return true;
            }
            if (ExtAttrConfigCategory.Instance.HasConfig(key))
            {
                return true;
            }
            lock (m_MethodDict)
            {
                if (!m_MethodDict.ContainsKey(key))
                {
                    var func = BattleDataSystem.GetMethod(key);
                    m_MethodDict[key] = func;
                }
                var cfg = m_MethodDict[key];
                return m_MethodDict[key] != null && m_MethodDict[key] != null ? true : false;
            }
        }

        /// <summary>
        /// 增加全英雄Buff
        /// </summary>
        public void AddAllBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            // Gets the all-hero buff entry and adds to its running Value. When the total lands
            // exactly on zero, for example 0.2 plus -0.2, RefreshAllBuff is called again with
            // false.
            BuffData buff = data.Buffs.RefreshAllBuff(buffId, isTemp);
            if (buff != null)
            {
                buff.Value += value;
                if (buff.Value.flt_value == 0)
                {
                    data.Buffs.RefreshAllBuff(buffId, false);
                }
            }
        }
        /// <summary>
        /// Refreshes the buff for unit type 3. Value is reset to zero before the add, so the buff
        /// ends up holding the given value rather than a running total. A zero value leads to the
        /// second refresh with false.
        /// </summary>
        public void AddCastleBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            BuffData buff = data.Buffs.RefreshUnitTypeBuff(3, buffId, isTemp);
            buff.Value = Fix64.zero;
            if (buff != null)
            {
                buff.Value += value;
                if (buff.Value.flt_value == 0)
                {
                    data.Buffs.RefreshUnitTypeBuff(3, buffId, false);
                }
            }
        }
        /// <summary>
        /// Same pattern as the castle buff, on unit type 5.
        /// </summary>
        public void AddArmyBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            BuffData buff = data.Buffs.RefreshUnitTypeBuff(5, buffId, isTemp);
            buff.Value = Fix64.zero;
            if (buff != null)
            {
                buff.Value += value;
                if (buff.Value.flt_value == 0)
                {
                    data.Buffs.RefreshUnitTypeBuff(5, buffId, false);
                }
            }
        }
        /// <summary>
        /// Works on unit type 5 like AddArmyBuff but sets LastTime instead of Value.
        /// </summary>
        public void AddArmyTimeBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            BuffData buff = data.Buffs.RefreshUnitTypeBuff(5, buffId, isTemp);
            buff.LastTime = Fix64.zero;
            if (buff != null)
            {
                buff.LastTime += value;
                if (buff.LastTime.flt_value == 0)
                {
                    data.Buffs.RefreshUnitTypeBuff(5, buffId, false);
                }
            }
        }
        /// <summary>
        /// Sets MaxCount to the integer part of value. A value of 2.7 gives 2, and a value below 1
        /// gives 0, which triggers the second refresh.
        /// </summary>
        public void AddArmyMaxCountBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            BuffData buff = data.Buffs.RefreshUnitTypeBuff(5, buffId, isTemp);
            buff.MaxCount = 0;
            if (buff != null)
            {
                buff.MaxCount += value.int_value;
                if (buff.MaxCount == 0)
                {
                    data.Buffs.RefreshUnitTypeBuff(5, buffId, false);
                }
            }
        }
        /// <summary>
        /// Same reset-then-add pattern on unit type 2.
        /// </summary>
        public void AddGuardBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            BuffData buff = data.Buffs.RefreshUnitTypeBuff(2, buffId, isTemp);
            buff.Value = Fix64.zero;
            if (buff != null)
            {
                buff.Value += value;
                if (buff.Value.flt_value == 0)
                {
                    data.Buffs.RefreshUnitTypeBuff(2, buffId, false);
                }
            }
        }
        /// <summary>
        /// Same reset-then-add pattern on unit type 1.
        /// </summary>
        public void AddLeaderBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            BuffData buff = data.Buffs.RefreshUnitTypeBuff(1, buffId, isTemp);
            buff.Value = Fix64.zero;
            if (buff != null)
            {
                buff.Value += value;
                if (buff.Value.flt_value == 0)
                {
                    data.Buffs.RefreshUnitTypeBuff(1, buffId, false);
                }
            }
        }
        /// <summary>
        /// Applies one buff to both unit types 2 and 1.
        /// </summary>
        public void AddHeroBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            AddGuardBuff(data, value, isTemp, buffId);
            AddLeaderBuff(data, value, isTemp, buffId);
        }
        /// <summary>
        /// Accumulates like AddAllBuff, keyed by the job enum's integer value. When the total
        /// reaches zero, the same RefreshJobBuff call is made again.
        /// </summary>
        public void AddJobBuff(BattleData data, UnitJob unitJob, Fix64 value, bool ieTemp, int buffId)
        {
            int jobIndex = (int)unitJob;
            BuffData buff = data.Buffs.RefreshJobBuff(jobIndex, buffId);
            if (buff != null)
            {
                buff.Value += value;
                if (buff.Value.flt_value == 0)
                {
                    data.Buffs.RefreshJobBuff(jobIndex, buffId);
                }
            }
        }
        /// <summary>
        /// Sets LastTime on the enemy-hero buff. A zero value leads to the second refresh with
        /// false.
        /// </summary>
        public void AddEnemyHeroTimeBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            BuffData buff = data.Buffs.RefreshEnemyHeroBuff(buffId, isTemp);
            buff.LastTime = Fix64.zero;
            if (buff != null)
            {
                buff.LastTime += value;
                if (buff.LastTime.flt_value == 0)
                {
                    data.Buffs.RefreshEnemyHeroBuff(buffId, false);
                }
            }
        }
        /// <summary>
        /// Reset-then-add on the enemy castle buff's Value.
        /// </summary>
        public void AddEnemyCastleBuff(BattleData data, Fix64 value, bool isTemp, int buffId)
        {
            BuffData buff = data.Buffs.RefreshEnemyCastleBuff(buffId, isTemp);
            buff.Value = Fix64.zero;
            if (buff != null)
            {
                buff.Value += value;
                if (buff.Value.flt_value == 0)
                {
                    data.Buffs.RefreshEnemyCastleBuff(buffId, false);
                }
            }
        }

        #region 属性加成

        public void Invoke(AttrGroups groups, AttribCfg cfg)
        {
            InvokeEx(cfg.KeyStr, groups, cfg);
        }
        /// <summary>
        /// Plain attribute path as for battle data, but on bare AttrGroups and with no handler
        /// cache. An ext key is redirected to the AttrConfig its KeyStr names and resolved again.
        /// Keys found in neither table are ignored.
        /// </summary>
        public void InvokeEx(string key, AttrGroups groups, AttribCfg cfg)
        {
            if (groups?.Groups == null || cfg == null)
            {
                Log.Error($"GlobalAttrHelp 报空: [battledata.attr:{groups == null}] [cfg:{cfg == null}]");
                return;
            }
            AttrConfig config = AttrConfigCategory.Instance.GetConfig(key);
            int type = 0;
            if (config != null)
            {
                type = AttrType.GetType(key);
                // Same divide-by-100 scaling for percent attributes, applied to cfg in place.
                if (!config.IsValue)
                    cfg.Value = cfg.Value / 100f;
                if (!config.IsSpecial)
                {
                    if (type >= 15001)
                    {
                        if (cfg.SubKey > 0)
                        {
                            Log.Error("subkey不需要存在，需要修改");
                            return;
                        }
                        groups.Refresh(cfg.AttribType, cfg.KeyStr, cfg.Value);
                    }
                    else
                    {
                        if (cfg.SubKey > 0)
                        {
                            Log.Error("subkey不需要存在，需要修改");
                            return;
                        }
                        groups.Refresh(cfg.AttribType, key, cfg.Value);
                    }
                    return;
                }
            }
            ExtAttrConfig config2 = ExtAttrConfigCategory.Instance.GetConfig(key);
            if (config2 != null)
            {
                // The recursive call passes the same cfg, so the target config's IsValue and
                // IsSpecial decide the scaling and whether anything is written.
                var subConfig = AttrConfigCategory.Instance.Get(config2.KeyStr);
                if (subConfig != null)
                {
                    InvokeEx(subConfig.Key, groups, cfg);
                }
                return;
            }
        }

        #endregion

        /// <summary>
        /// Adds one percent to the HP, attack and defend percent-plus keys. Each call builds and
        /// disposes its own cfg.
        /// </summary>
        public void BasePlus(BattleData data, Fix64 percent, long attribType = 0)
        {
            Invoke(data, "HpPercentPlus", percent, attribType);
            Invoke(data, "AtkPercentPlus", percent, attribType);
            Invoke(data, "DefendPercentPlus", percent, attribType);
        }

        /// <summary>
        /// Order matters only in that both the cache and the ext maps must exist before any Invoke
        /// or Get... call.
        /// </summary>
        public void Awake()
        {
            InitMethod();
            InitExtAttrDesc();
        }
        protected override void OnDisposed()
        {
            base.OnDisposed();
            OnDisposeMethod();
        }

        /// <summary>
        /// For each ext config whose KeyStr names an existing AttrConfig, fills all three maps
        /// under the ext Key. Entries with an unknown KeyStr are logged and skipped, and a repeated
        /// Key is logged.
        /// </summary>
        public void InitExtAttrDesc()
        {
            m_AttrKeys = new Dictionary<string, string>();
            m_TypeKeys = new Dictionary<string, string>();
            m_TypeConfigs = new Dictionary<string, AttrConfig>();
            foreach (ExtAttrConfig item in ExtAttrConfigCategory.Instance.GetAll())
            {
                var sonCfg = AttrConfigCategory.Instance.Get(item.KeyStr);
                if (m_AttrKeys.ContainsKey(item.Key))
                {
                    Log.Error("存在重复的Key:" + item.Key + "--" + m_AttrKeys[item.Key]);
                }
                if (sonCfg == null)
                {
                    Log.Error($"存在错误的keyStr配置： {item.Key} {item.KeyStr}");
                    continue;
                }
                m_AttrKeys.Add(item.Key, sonCfg.Key);
                m_TypeKeys.Add(item.Key, $"{(ExtAttrType)item.SubKey}");
                m_TypeConfigs.Add(item.Key, sonCfg);
            }
        }
        /// <summary>
        /// Returns null for keys not built by InitExtAttrDesc.
        /// </summary>
        public string GetExtKey(string attr)
        {
            if (m_AttrKeys.ContainsKey(attr))
                return m_AttrKeys[attr];
            return null;
        }
        public AttrConfig GetExtConfig(string attr)
        {
            if (m_TypeConfigs.ContainsKey(attr))
                return m_TypeConfigs[attr];
            return null;
        }
        /// <summary>
        /// Returns IsValue of the AttrConfig. For an ext key it follows m_AttrKeys to the target
        /// key and recurses once, since that target always has an AttrConfig. Unknown keys log an
        /// error and give false.
        /// </summary>
        public bool GetAttrIsInt(string attr)
        {
            var cfg = AttrConfigCategory.Instance.GetConfig(attr);
            if (cfg == null)
                return GetExtAttrIsInt(attr);
            return cfg.IsValue;
        }
        public bool GetExtAttrIsInt(string attr)
        {
            var key = GetExtKey(attr);
            if (key == null)
            {
                Log.Error("不存在属性配置：" + attr);
                return false;
            }
            return GetAttrIsInt(key);
        }
        /// <summary>
        /// Same resolution as GetAttrIsInt: a direct AttrConfig flag first, then the ext mapping,
        /// then false with a logged error.
        /// </summary>
        public bool GetAttrIsValue(string attr)
        {
            var cfg = AttrConfigCategory.Instance.GetConfig(attr);
            if (cfg == null)
                return GetExtAttrIsValue(attr);
            return cfg.IsValue;
        }
        public bool GetExtAttrIsValue(string attr)
        {
            var key = GetExtKey(attr);
            if (key == null)
            {
                Log.Error("不存在属性配置：" + attr);
                return false;
            }
            return GetAttrIsValue(key);
        }

        /// <summary>
        /// Looks in PlayerAttrConfig first. When the key is missing there, it falls back to the
        /// AttrConfig ext path.
        /// </summary>
        public bool GetProfitAttrIsValue(string attr)
        {
            var cfg = PlayerAttrConfigCategory.Instance.GetConfig(attr);
            if (cfg == null)
                return GetExtAttrIsValue(attr);
            return cfg.IsValue;
        }
        public bool GetProfitAttrIsInt(string attr)
        {
            var cfg = PlayerAttrConfigCategory.Instance.GetConfig(attr);
            if (cfg == null)
                return GetExtAttrIsValue(attr);
            return cfg.IsValue;
        }
        /// <summary>
        /// Reads the recorded attribute through GetAttribValue and divides it into multiples of
        /// value.
        /// </summary>
        public int GetMultiply(Role role, GlobalAttrRequire type, int value, int limit)
        {
            var attrib = GetAttribValue(role, type);
            return GetMultiply(type, attrib, value, limit);
        }
        /// <summary>
        /// Same, but the caller supplies the attribute value through a callback.
        /// </summary>
        public int GetMultiply(GlobalAttrRequire type, int value, int limit, Func<GlobalAttrRequire, int> attrCallback)
        {
            var attrib = attrCallback(type);
            return GetMultiply(type, attrib, value, limit);
        }
        /// <summary>
        /// Whole number of times value fits into attrib, capped at limit only when limit is
        /// positive. Example: attrib 17, value 5 gives 3; with limit 2 the result is 2; with limit
        /// 0 it stays 3. A value of 0 or below returns 0 before any division.
        /// </summary>
        public int GetMultiply(GlobalAttrRequire type, long attrib, int value, int limit)
        {
            if (value <= 0)
                return 0;
            int multiply;
            // For UseSpeed, attrib is cast to int and first divided by 3600. Example: 72000 / 3600
            // = 20, and 20 / 5 = 4.
            if (type == GlobalAttrRequire.UseSpeed)
            {
                multiply = (int)attrib / 3600 / value;
            }
            else
            {
                multiply = (int)(attrib / value);
            }

            if (multiply <= limit)
                return multiply;
            if (limit <= 0)
                return multiply;
            return limit;
        }
        /// <summary>
        /// Has no attribute source, so it only logs an error and returns 0.
        /// </summary>
        public int GetMultiply(GlobalAttrRequire type, int value, int limit)
        {
            Log.Error("尝试调用错误的获取全局条件方法：GetMultiply");
            return 0;
        }
        /// <summary>
        /// Reads record 1501 at the requirement's integer value. None returns 0 without reading the
        /// role.
        /// </summary>
        public long GetAttribValue(Role role, GlobalAttrRequire type)
        {
            long add = 0;
            if (type != GlobalAttrRequire.None)
            {
                add = role.GetRecord(1501, (int)type);
            }
            return add;
        }

        /// <summary>
        /// Star count is the number of leading thresholds the value strictly exceeds. With
        /// thresholds {100, 200, 300}: 150 gives 1, 350 gives 3, and 100 gives 0. Names other than
        /// the five listed also give 0.
        /// </summary>
        public int GetAttrStar(string attr, long value)
        {
            int star = 0;
            int[] starArr = null;
            switch (attr)
            {
                case "Hp":
                    starArr = CommonConfig.HpStar;
                    break;
                case "Atn":
                    starArr = CommonConfig.AtnStar;
                    break;
                case "Int":
                    starArr = CommonConfig.IntStar;
                    break;
                case "Def":
                    starArr = CommonConfig.DefStar;
                    break;
                case "Res":
                    starArr = CommonConfig.RedStar;
                    break;
                default:
                    break;
            }
            if (starArr != null)
            {
                // Stops at the first threshold not exceeded, so later thresholds are never
                // checked.
                for (int i = 0; i < starArr.Length; i++)
                {
                    if (value > starArr[i])
                        star = i + 1;
                    else
                    {
                        star = i;
                        break;
                    }
                }
            }
            return star;
        }
    }

    [ObjectSystem]
    public class GlobalAttrHelperAwakeSystem : AwakeSystem<GlobalAttrHelper>
    {
        /// <summary>
        /// Forwards the framework's awake event to GlobalAttrHelper.Awake, which builds the caches
        /// when the component is created.
        /// </summary>
        public override void Awake(GlobalAttrHelper self)
        {
            self.Awake();
        }
    }
}
