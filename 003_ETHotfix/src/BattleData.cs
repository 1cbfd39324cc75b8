/*
 * Holds one battle unit's pooled combat state: counters, conditional damage bonuses, virtual-hp
 * shields, skill counters, special attributes and a loose key-value store. Collections are created
 * lazily on the first write, so every reader handles a null collection and returns zero, false or
 * null. Instances come from the static Create methods, which take an object from the pool and
 * attach a fresh buff container. They go back through Dispose, which returns pooled collections
 * and resets the fields. Battle logs and the virtual-hp refresh event are only produced when an
 * owning UnitData was bound through Create(unitData, isPool).
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Pooled per-unit battle data; obtain it through Create rather than a constructor so Buffs is
    /// attached, and release it with Dispose so its pooled collections are handed back.
    /// </summary>
    public class BattleData : Pool<BattleData>
    {
        /// <summary>
        /// 怒气
        /// </summary>
        public int Anger;
        /// <summary>
        /// 仇恨
        /// </summary>
        public int Hatred;
        /// <summary>
        /// 藐视
        /// </summary>
        public bool Defy;
        /// <summary>
        /// 攻击回合数
        /// </summary>
        public int AtkNums;
        /// <summary>
        /// 攻击目标数
        /// </summary>
        public int AtkCount;
        /// <summary>
        /// 是否是攻击单位
        /// </summary>
        public bool IsAtkUnit;
        /// <summary>
        /// 配置攻击速度
        /// </summary>
        public Fix64 CfgAtkSpeed;
        /// <summary>
        /// 特殊属性
        /// </summary>
        public Dictionary<string, Fix64> SpecialAttrs;

        /// <summary>
        /// 总虚拟血
        /// </summary>
        public int TotalVirtualHp;
        /// <summary>
        /// 第一次锁敌
        /// </summary>
        public int FirstLockTarget;
        /// <summary>
        /// 要塞技能使用次数
        /// </summary>
        public int CastleSkillCount;
        /// <summary>
        /// 教学禁技能
        /// </summary>
        public int TutorialBanSkill;
        /// <summary>
        /// 单次护盾增加比例
        /// </summary>
        public Fix64 OnceShieldAdd;
        /// <summary>
        /// 要塞技能
        /// </summary>
        public Fix64 OnceCastleSkill;
        /// <summary>
        /// 要塞技能伤害提高
        /// </summary>
        public Fix64 OnceCastleSkillDamage;
        /// <summary>
        /// 不能CD回复
        /// </summary>
        public int CantCooldown;
        /// <summary>
        /// 不能释放技能
        /// </summary>
        public int CantRelease;
        /// <summary>
        /// 召唤物数量
        /// </summary>
        public int SummonNum;
        /// <summary>
        /// 幻影数量
        /// </summary>
        public int SoliderNum;
        /// <summary>
        /// 死亡枷锁等级
        /// </summary>
        public int FetterLevel;
        /// <summary>
        /// 虚拟血量<buffid, value>
        /// </summary>
        public Dictionary<long, int> VirtualHps;
        /// <summary>
        /// 虚拟血量buffid列表
        /// </summary>
        public LongArray VirtualHpIds;
        /// <summary>
        /// 对生命值低于%伤害加成
        /// </summary>
        public Dictionary<int, Fix64> LowHpDamages;
        /// <summary>
        /// 对生命值高于%伤害加成
        /// </summary>
        public Dictionary<int, Fix64> HighHpDamages;
        /// <summary>
        /// 自身生命值低于%时造成的伤害
        /// </summary>
        public Dictionary<int, Fix64> LowHpSelfDamages;
        /// <summary>
        /// 自身生命值高于%时造成的伤害
        /// </summary>
        public Dictionary<int, Fix64> HighHpSelfDamages;
        /// <summary>
        /// 距离<码伤害加成
        /// </summary>
        public Dictionary<Fix64, Fix64> LowDistDamages;
        /// <summary>
        /// 距离>码伤害加成
        /// </summary>
        public Dictionary<Fix64, Fix64> HighDistDamages;
        /// <summary>
        /// 组合属性
        /// </summary>
        public List<ComposeBattleAttr> ComposeBattleAttrs;
        /// <summary>
        /// 技能
        /// </summary>
        public Dictionary<int, int> Skills;
        /// <summary>
        /// 技能效果次数 [max*1000+times]
        /// </summary>
        public Dictionary<int, int> SkillEffectTimes;
        /// <summary>
        /// 行为表现
        /// </summary>
        public List<string> Behaves;
        /// <summary>
        /// 角色数量 可计算类似白羽数光的技能
        /// </summary>
        public Dictionary<int, int> UnitNum;
        /// <summary>
        /// buff
        /// </summary>
        public BattleBuffData Buffs;

        /// <summary>
        /// Each special attribute reads SpecialAttrs through GetSpecialAttr, so a key that was
        /// never set yields zero; the int variants convert through int_value.
        /// </summary>
        public Fix64 SpecialAtkSpeed => GetSpecialAttr("AtkSpeed");
        public int SpecialHp => GetSpecialAttr("Hp").int_value;
        public int SpecialAtn => GetSpecialAttr("Atn").int_value;
        public int SpecialInt => GetSpecialAttr("Int").int_value;
        public int SpecialDef => GetSpecialAttr("Def").int_value;
        public int SpecialRes => GetSpecialAttr("Res").int_value;
        public Fix64 SpecialCrit => GetSpecialAttr("Crit");
        public Fix64 SpecialCritDamage => GetSpecialAttr("CritDamage");
        public Fix64 SpecialHitValue => GetSpecialAttr("HitValue");
        public Fix64 SpecialDodgeValue => GetSpecialAttr("DodgeValue");
        public Fix64 SpecialDamage => GetSpecialAttr("Damage");
        public AttrGroups Groups { get; set; }

        /// <summary>
        /// Only stores the reference; SetSpecialAttr writes through the owning unit's Groups, not
        /// this property.
        /// </summary>
        public void BindAttribGroup(AttrGroups group)
        {
            Groups = group;
        }

        /// <summary>
        /// Adds value (negative to consume) to one buff's shield, creating the per-buff entry and
        /// recording its id in VirtualHpIds on first use, so the id list holds each buff once in
        /// first-seen order.
        /// </summary>
        public void UpdateVirtualHp(long buffId, int value)
        {
            if (VirtualHps == null)
            {
                VirtualHps = Pools.GetDict<long, int>();
            }
            if (VirtualHpIds == null)
            {
                VirtualHpIds = LongArray.Create();
            }
            if (!VirtualHps.ContainsKey(buffId))
            {
                VirtualHps[buffId] = 0;
                VirtualHpIds.Add(buffId);
            }
            int oldVirtualHp = VirtualHps[buffId];
            VirtualHps[buffId] += value;
            // The per-buff shield is floored at zero, and the total below takes only the change
            // actually applied, so it stays equal to the sum of the per-buff values.
            if (VirtualHps[buffId] < 0)
            {
                VirtualHps[buffId] = 0;
            }
            // Example: a buff holding 50 receives -80, its entry becomes 0 and TotalVirtualHp
            // drops by 50, not 80.
            TotalVirtualHp += VirtualHps[buffId] - oldVirtualHp;
            // Listeners are told which unit changed; with no owning unit the totals still update
            // but no event is published.
            if (m_UnitData != null)
            {
                m_UnitData.BattleField.MsgManager.Publish("RefreshVirtualHp", m_UnitData.Id);
            }
        }

        /// <summary>
        /// Returns the remaining shield of the single given buff, or 0 when that buff never added
        /// any.
        /// </summary>
        public int GetTotalVirtualHp(long buffId)
        {
            if (VirtualHps != null && VirtualHps.ContainsKey(buffId))
            {
                return VirtualHps[buffId];
            }
            return 0;
        }

        /// <summary>
        /// Null or empty keys are ignored; repeated keys are appended again, so the list can hold
        /// duplicates.
        /// </summary>
        public void UpdateBehave(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            if (Behaves == null)
            {
                Behaves = Pools.GetList<string>();
            }
            Behaves.Add(key);
        }

        /// <summary>
        /// Key 0 is ignored. Without isReset the value accumulates, e.g. two default calls give 2;
        /// with isReset it replaces the count, e.g. UpdateSkills(5, 0, true) sets skill 5 to 0.
        /// </summary>
        public void UpdateSkills(int key, int value = 1, bool isReset = false)
        {
            if (key == 0)
            {
                return;
            }
            if (Skills == null)
            {
                Skills = Pools.GetDict<int, int>();
            }
            if (!Skills.ContainsKey(key))
            {
                Skills[key] = 0;
            }
            if (isReset)
            {
                Skills[key] = value;
            }
            else
            {
                Skills[key] += value;
            }
        }

        /// <summary>
        /// Returns true once the accumulated count reaches maxTimes. The stored maxTimes is
        /// overwritten by each call, and isReset discards the previous count before adding
        /// effectTimes.
        /// </summary>
        public bool UpdateSkillEffectTimes(int key, int maxTimes, int effectTimes = 1, bool isReset = false)
        {
            if (key == 0)
            {
                return false;
            }
            if (SkillEffectTimes == null)
            {
                SkillEffectTimes = Pools.GetDict<int, int>();
            }
            if (SkillEffectTimes.ContainsKey(key) && !isReset)
            {
                // The previous count is the low three digits of the packed value, so counts must
                // stay below 1000 to decode.
                effectTimes += SkillEffectTimes[key] % 1000;
            }
            // Example: stored 3002 (max 3, count 2) plus one effect gives effectTimes 3, stores
            // 3003 and returns true.
            SkillEffectTimes[key] = GetSkillEffectTimesValue(effectTimes, maxTimes);
            return effectTimes >= maxTimes;
        }

        /// <summary>
        /// Packs the maximum into the thousands and the count into the low three digits.
        /// </summary>
        private int GetSkillEffectTimesValue(int effectTimes, int maxTimes)
        {
            return maxTimes * 1000 + effectTimes;
        }

        /// <summary>
        /// Unpacks the stored value into (count, max); a missing key gives (0, 0).
        /// </summary>
        public (int, int) GetSkillEffectTimes(int key)
        {
            if (SkillEffectTimes != null && SkillEffectTimes.TryGetValue(key, out int value))
            {
                var maxTimes = value / 1000;
                return (value % 1000, maxTimes);//第一个参数次数 第二个是最大次数
            }
            return (0, 0);
        }

        /// <summary>
        /// True once the effect has been counted at least once.
        /// </summary>
        public bool IsSkillEffect(int key)
        {
            var (times, maxTimes) = GetSkillEffectTimes(key);
            return times > 0;
        }

        /// <summary>
        /// A maximum of 0 means no limit, so this is false for unknown keys and for entries stored
        /// with maxTimes 0.
        /// </summary>
        public bool IsSkillMaxLimit(int key)
        {
            var (times, maxTimes) = GetSkillEffectTimes(key);
            return maxTimes > 0 && times >= maxTimes;
        }

        /// <summary>
        /// Empties the counters but keeps the pooled dictionary for reuse; Dispose is what returns
        /// it.
        /// </summary>
        public void ClearSkills()
        {
            Skills?.Clear();
        }

        public int GetSkillValue(int key)
        {
            if (Skills != null && Skills.ContainsKey(key))
            {
                return Skills[key];
            }
            return 0;
        }

        /// <summary>
        /// A recorded skill is available only with a positive count. An unrecorded one counts as
        /// available unless isExist demands that it be recorded, so UpdateSkills(key, 0, true) is
        /// how a skill gets blocked.
        /// </summary>
        public bool IsSkillAvailable(int key, bool isExist = false)
        {
            if (Skills != null && Skills.ContainsKey(key))
            {
                return Skills[key] > 0;
            }
            return !isExist;
        }

        /// <summary>
        /// Positive values create the threshold entry if needed and log; zero or negative values
        /// only reduce an existing entry and are dropped for an unknown threshold. Entries that
        /// fall to zero stay in the dictionary.
        /// </summary>
        public void UpdateLowHpDamage(int pc, Fix64 value)
        {
            if (value <= Fix64.zero)
            {
                if (LowHpDamages != null && LowHpDamages.ContainsKey(pc))
                {
                    LowHpDamages[pc] += value;
                }
            }
            else
            {
                if (LowHpDamages == null)
                {
                    LowHpDamages = Pools.GetDict<int, Fix64>();
                }
                if (!LowHpDamages.ContainsKey(pc))
                {
                    LowHpDamages.Add(pc, Fix64.zero);
                }
                LowHpDamages[pc] += value;
                if (GlobalConstant.PrintBattleLog && m_UnitData != null)
                {
                    m_UnitData.BattleField.BattleInfo.AddLog($"[{GetUnit()}] 对血量低于{pc}的目标 伤害加成{value.Format(4)} [总：{LowHpDamages[pc].Format(4)}]", m_UnitData.IsEnemy);
                }
            }
        }

        /// <summary>
        /// Same rules as UpdateLowHpDamage, applied to the above-threshold bonuses.
        /// </summary>
        public void UpdateHighHpDamage(int pc, Fix64 value)
        {
            if (value <= Fix64.zero)
            {
                if (HighHpDamages != null && HighHpDamages.ContainsKey(pc))
                {
                    HighHpDamages[pc] += value;
                }
            }
            else
            {
                if (HighHpDamages == null)
                {
                    HighHpDamages = Pools.GetDict<int, Fix64>();
                }
                if (!HighHpDamages.ContainsKey(pc))
                {
                    HighHpDamages.Add(pc, Fix64.zero);
                }
                HighHpDamages[pc] += value;
                if (GlobalConstant.PrintBattleLog && m_UnitData != null)
                {
                    m_UnitData.BattleField.BattleInfo.AddLog($"[{GetUnit()}] 对血量高于{pc}的目标 伤害加成{value.Format(4)} [总：{HighHpDamages[pc].Format(4)}]", m_UnitData.IsEnemy);
                }
            }
        }

        /// <summary>
        /// Sums every bonus whose threshold is at or above the target's hp percent. Example:
        /// thresholds 30 and 50 with a target at 40 collect only the bonus stored under 50.
        /// </summary>
        public Fix64 GetLowHpDamage(int hpPercent)
        {
            Fix64 value = Fix64.zero;
            if (LowHpDamages == null)
            {
                return value;
            }
            LowHpDamages.Foreach(key => {
                if (key >= hpPercent)
                {
                    value += LowHpDamages[key];
                }
            });
            return value;
        }

        /// <summary>
        /// Sums every bonus whose threshold is at or below the target's hp percent. Example:
        /// thresholds 30 and 50 with a target at 40 collect only the bonus stored under 30.
        /// </summary>
        public Fix64 GetHighHpDamage(int hpPercent)
        {
            Fix64 value = Fix64.zero;
            if (HighHpDamages == null)
            {
                return value;
            }
            HighHpDamages.Foreach(key => {
                if (key <= hpPercent)
                {
                    value += HighHpDamages[key];
                }
            });
            return value;
        }

        /// <summary>
        /// Same add-only-if-positive rules as the target-hp bonuses, but keyed by the attacker's
        /// own hp threshold.
        /// </summary>
        public void UpdateLowHpSelfDamage(int pc, Fix64 value)
        {
            if (value <= Fix64.zero)
            {
                if (LowHpSelfDamages != null && LowHpSelfDamages.ContainsKey(pc))
                {
                    LowHpSelfDamages[pc] += value;
                }
            }
            else
            {
                if (LowHpSelfDamages == null)
                {
                    LowHpSelfDamages = Pools.GetDict<int, Fix64>();
                }
                if (!LowHpSelfDamages.ContainsKey(pc))
                {
                    LowHpSelfDamages.Add(pc, Fix64.zero);
                }
                LowHpSelfDamages[pc] += value;
                if (GlobalConstant.PrintBattleLog && m_UnitData != null)
                {
                    m_UnitData.BattleField.BattleInfo.AddLog($"[{GetUnit()}] 血量低于{pc}时 伤害加成{value.Format(4)} [总：{LowHpSelfDamages[pc].Format(4)}]", m_UnitData.IsEnemy);
                }
            }
        }

        /// <summary>
        /// Mirror of UpdateLowHpSelfDamage for the bonuses that apply above an own-hp threshold.
        /// </summary>
        public void UpdateHighHpSelfDamage(int pc, Fix64 value)
        {
            if (value <= Fix64.zero)
            {
                if (HighHpSelfDamages != null && HighHpSelfDamages.ContainsKey(pc))
                {
                    HighHpSelfDamages[pc] += value;
                }
            }
            else
            {
                if (HighHpSelfDamages == null)
                {
                    HighHpSelfDamages = Pools.GetDict<int, Fix64>();
                }
                if (!HighHpSelfDamages.ContainsKey(pc))
                {
                    HighHpSelfDamages.Add(pc, Fix64.zero);
                }
                HighHpSelfDamages[pc] += value;
                if (GlobalConstant.PrintBattleLog && m_UnitData != null)
                {
                    m_UnitData.BattleField.BattleInfo.AddLog($"[{GetUnit()}] 血量高于{pc}时 伤害加成{value.Format(4)} [总：{HighHpSelfDamages[pc].Format(4)}]", m_UnitData.IsEnemy);
                }
            }
        }

        /// <summary>
        /// Uses the same comparison as GetLowHpDamage: thresholds at or above the caller's own hp
        /// percent all contribute.
        /// </summary>
        public Fix64 GetLowHpSelfDamage(int hpPercent)
        {
            Fix64 value = Fix64.zero;
            if (LowHpSelfDamages == null)
            {
                return value;
            }
            LowHpSelfDamages.Foreach(key => {
                if (key >= hpPercent)
                {
                    value += LowHpSelfDamages[key];
                }
            });
            return value;
        }

        /// <summary>
        /// Thresholds at or below the caller's own hp percent all contribute.
        /// </summary>
        public Fix64 GetHighHpSelfDamage(int hpPercent)
        {
            Fix64 value = Fix64.zero;
            if (HighHpSelfDamages == null)
            {
                return value;
            }
            HighHpSelfDamages.Foreach(key => {
                if (key <= hpPercent)
                {
                    value += HighHpSelfDamages[key];
                }
            });
            return value;
        }

        /// <summary>
        /// Distance-keyed version of the threshold bonuses. Fix64 values serve as dictionary keys,
        /// so only an exactly equal distance reaches an existing entry.
        /// </summary>
        public void UpdateLowDistDamane(Fix64 dist, Fix64 value)
        {
            if (value <= Fix64.zero)
            {
                if (LowDistDamages != null && LowDistDamages.ContainsKey(dist))
                {
                    LowDistDamages[dist] += value;
                }
            }
            else
            {
                if (LowDistDamages == null)
                {
                    LowDistDamages = Pools.GetDict<Fix64, Fix64>();
                }
                if (!LowDistDamages.ContainsKey(dist))
                {
                    LowDistDamages.Add(dist, Fix64.zero);
                }
                LowDistDamages[dist] += value;
                if (GlobalConstant.PrintBattleLog && m_UnitData != null)
                {
                    m_UnitData.BattleField.BattleInfo.AddLog($"[{GetUnit()}] 距离近于{dist}码 伤害加成{value.Format(4)} [总：{LowDistDamages[dist].Format(4)}]", m_UnitData.IsEnemy);
                }
            }
        }

        /// <summary>
        /// Same rules as UpdateLowDistDamane for the beyond-distance bonuses.
        /// </summary>
        public void UpdateHighDistDamane(Fix64 dist, Fix64 value)
        {
            if (value <= Fix64.zero)
            {
                if (HighDistDamages != null && HighDistDamages.ContainsKey(dist))
                {
                    HighDistDamages[dist] += value;
                }
            }
            else
            {
                if (HighDistDamages == null)
                {
                    HighDistDamages = Pools.GetDict<Fix64, Fix64>();
                }
                if (!HighDistDamages.ContainsKey(dist))
                {
                    HighDistDamages.Add(dist, Fix64.zero);
                }
                HighDistDamages[dist] += value;
                if (GlobalConstant.PrintBattleLog && m_UnitData != null)
                {
                    m_UnitData.BattleField.BattleInfo.AddLog($"[{GetUnit()}] 距离远于{dist}码 伤害加成{value.Format(4)} [总：{HighDistDamages[dist].Format(4)}]", m_UnitData.IsEnemy);
                }
            }
        }

        /// <summary>
        /// Sums bonuses whose distance key is at or beyond the actual distance, e.g. keys 3 and 6
        /// at distance 4 take only the 6 entry.
        /// </summary>
        public Fix64 GetLowDistDamage(Fix64 dist)
        {
            Fix64 value = Fix64.zero;
            if (LowDistDamages == null)
            {
                return value;
            }
            LowDistDamages.Foreach(key => {
                if (key >= dist)
                {
                    value += LowDistDamages[key];
                }
            });
            return value;
        }

        /// <summary>
        /// Sums bonuses whose distance key is at or within the actual distance, e.g. keys 3 and 6
        /// at distance 4 take only the 3 entry.
        /// </summary>
        public Fix64 GetHighDistDamage(Fix64 dist)
        {
            Fix64 value = Fix64.zero;
            if (HighDistDamages == null)
            {
                return value;
            }
            HighDistDamages.Foreach(key => {
                if (key <= dist)
                {
                    value += HighDistDamages[key];
                }
            });
            return value;
        }

        /// <summary>
        /// Linear search by instance id; returns the first match or null.
        /// </summary>
        public ComposeBattleAttr GetComposeBattleAttr(long instId)
        {
            if (ComposeBattleAttrs != null)
            {
                for (int i = 0; i < ComposeBattleAttrs.Count; i ++)
                {
                    if (ComposeBattleAttrs[i].InstId == instId)
                    {
                        return ComposeBattleAttrs[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An existing entry keyed by instId only has its value set or increased; its type, match,
        /// condition, compose id, key, limit and upper stay as first created. A new entry is
        /// created only for a non-zero value, so a zero for an unknown id leaves the list untouched
        /// and logs nothing.
        /// </summary>
        public void UpdateComposeBattleAttr(long instId, int type, int unitMatchType, int conditionType, int composeId, string composeKey, Fix64 value, Fix64 limit, Fix64 upper, bool isReset = false)
        {
            ComposeBattleAttr composeBattleAttr = GetComposeBattleAttr(instId);
            if (composeBattleAttr != null)
            {
                if (isReset)
                {
                    composeBattleAttr.SetValue(value);
                }
                else
                {
                    composeBattleAttr.AddValue(value);
                }
            }
            else if (value != Fix64.zero)
            {
                if (ComposeBattleAttrs == null)
                {
                    ComposeBattleAttrs = new List<ComposeBattleAttr>();
                }
                composeBattleAttr = new ComposeBattleAttr().SetInstId(instId).SetType(type).SetUnitMatchType(unitMatchType).SetConditionType(conditionType).SetComposeId(composeId).SetComposeKey(composeKey).SetLimit(limit).SetUpper(upper).SetValue(value);
                ComposeBattleAttrs.Add(composeBattleAttr);
            }
            if (composeBattleAttr != null && GlobalConstant.PrintBattleLog && m_UnitData != null)
            {
                // The tip is built from the value passed in this call, not from the entry's
                // accumulated total.
                var log = composeBattleAttr.GetTip(value);
                m_UnitData.BattleField.BattleInfo.AddLog("[" + GetUnit() + "] " + log, m_UnitData.IsEnemy);
            }
        }

        /// <summary>
        /// Variant taking a long compose id and no compose key. Unlike UpdateComposeBattleAttr, it
        /// also rewrites the compose id on an existing entry before changing its value.
        /// </summary>
        public void UpdateComposeBattleAttr2(long instId, int type, int unitMatchType, int conditionType, long composeId, Fix64 value, Fix64 limit, Fix64 upper, bool isReset = false)
        {
            ComposeBattleAttr composeBattleAttr = GetComposeBattleAttr(instId);
            if (composeBattleAttr != null)
            {
                composeBattleAttr.SetLongComposeId(composeId);
                if (isReset)
                {
                    composeBattleAttr.SetValue(value);
                }
                else
                {
                    composeBattleAttr.AddValue(value);
                }
            }
            else if (value != Fix64.zero)
            {
                if (ComposeBattleAttrs == null)
                {
                    ComposeBattleAttrs = new List<ComposeBattleAttr>();
                }
                composeBattleAttr = new ComposeBattleAttr().SetInstId(instId).SetType(type).SetUnitMatchType(unitMatchType).SetConditionType(conditionType).SetLongComposeId(composeId).SetLimit(limit).SetUpper(upper).SetValue(value);
                ComposeBattleAttrs.Add(composeBattleAttr);
            }
            if (composeBattleAttr != null && GlobalConstant.PrintBattleLog && m_UnitData != null)
            {
                var log = composeBattleAttr.GetTip(value);
                m_UnitData.BattleField.BattleInfo.AddLog("[" + GetUnit() + "] " + log, m_UnitData.IsEnemy);
            }
        }

        /// <summary>
        /// Returns the recorded count for that unit id, or 0 when none was recorded.
        /// </summary>
        public int GetUnitNum(int unitId)
        {
            if (UnitNum != null && UnitNum.ContainsKey(unitId))
            {
                return UnitNum[unitId];
            }
            return 0;
        }

        /// <summary>
        /// Overwrites the count; AddUnitNum accumulates instead, starting from the given count when
        /// the id is new.
        /// </summary>
        public void SetUnitNum(int unitId, int count)
        {
            if (UnitNum == null)
            {
                UnitNum = Pools.GetDict<int, int>();
            }
            if (!UnitNum.ContainsKey(unitId))
            {
                UnitNum.Add(unitId, count);
            }
            else
            {
                UnitNum[unitId] = count;
            }
        }

        public void AddUnitNum(int unitId, int count = 1)
        {
            if (UnitNum == null)
            {
                UnitNum = Pools.GetDict<int, int>();
            }
            if (!UnitNum.ContainsKey(unitId))
            {
                UnitNum.Add(unitId, count);
            }
            else
            {
                UnitNum[unitId] += count;
            }
        }

        /// <summary>
        /// Empties the counts and keeps the dictionary for reuse.
        /// </summary>
        public void ClearUnitNum()
        {
            UnitNum?.Clear();
        }

        /// <summary>
        /// 一次性设置特殊属性转成1.1Fix64 不存在则直接返回
        /// </summary>
        public void SetSpecialAttr(string key, DData db, bool ignoreKey = false, bool isCheck = false)
        {
            // Unless ignoreKey is set, a key missing from db is skipped entirely, leaving any
            // earlier value in place.
            if (!ignoreKey && !db.ContainsKey(key))
            {
                return;
            }
            Fix64 value = db.QueryFix64(key);
            // A value equal to Fix64._one is treated as the default and never stored.
            if (value == Fix64._one)
            {
                return;
            }
            SetSpecialAttr(key, value, isCheck);
        }

        /// <summary>
        /// 一次性设置Fix64特殊属性 外层应保证值不是默认1
        /// </summary>
        /// <param name="isCheck">是否需要转换百分比</param>
        public void SetSpecialAttr(string key, Fix64 value, bool isCheck = false)
        {
            // Later calls with the same key replace the stored value; they do not add to it.
            if (SpecialAttrs == null)
            {
                SpecialAttrs = Pools.GetDict<string, Fix64>();
            }
            // With isCheck, a key whose attribute config is not a plain value is taken as a
            // percentage, e.g. 15 becomes 0.15; keys with no config pass through unchanged.
            if (isCheck)
            {
                AttrConfig attrConfig = AttrConfigCategory.Instance.GetConfig(key);
                if (attrConfig != null && !attrConfig.IsValue)
                {
                    value /= 100f;//传进来都是百分比 需要再除100
                }
            }
            SpecialAttrs[key] = value;
            // The value is also pushed into the owning unit's attribute groups; nothing is pushed
            // when no unit is bound.
            m_UnitData?.Groups.SetGroupValue(30L, key, value, true);
        }

        public Fix64 GetSpecialAttr(string key)
        {
            if (SpecialAttrs != null && SpecialAttrs.TryGetValue(key, out Fix64 value))
            {
                return value;
            }
            return Fix64.zero;
        }

        /// <summary>
        /// The loose key-value store is read without being created, so each reader below returns 0,
        /// false, an empty string, zero or null until some setter has run.
        /// </summary>
        public bool ExistKey(string key)
        {
            return m_Other?.ContainsKey(key) ?? false;
        }
        public object Query(string key)
        {
            if (m_Other == null)
            {
                return null;
            }
            return m_Other.Query(key);
        }

        public T Query<T>(string key)
        {
            if (m_Other == null)
            {
                return default(T);
            }
            return m_Other.Query<T>(key);
        }

        public int QueryInt(string key)
        {
            return m_Other?.QueryInt(key, 0) ?? 0;
        }
        public long QueryLong(string key)
        {
            return m_Other?.QueryLong(key, 0) ?? 0;
        }

        public string QueryString(string key)
        {
            return m_Other?.QueryString(key) ?? string.Empty;
        }
        public bool QueryBoolean(string key)
        {
            return m_Other?.QueryBoolean(key) ?? false;
        }
        public Fix64 QueryFix64(string key)
        {
            return m_Other?.QueryFix64(key) ?? Fix64.zero;
        }

        public Fix3 QueryFix3(string key)
        {
            return m_Other?.QueryFix3(key) ?? Fix3.zero;
        }

        public DData QueryData(string key)
        {
            return m_Other?.QueryData(key) ?? null;
        }
        public List<long> QueryLongList(string key)
        {
            return m_Other?.QueryLongList(key) ?? null;
        }

        /// <summary>
        /// Read-modify-write through SetOther; a missing key starts from zero, e.g. AddOther("k",
        /// 2) twice leaves 4.
        /// </summary>
        public void AddOther(string key, int value)
        {
            int val = m_Other?.QueryInt(key, 0) ?? 0;
            SetOther(key, val + value);
        }
        public void AddOther(string key, Fix64 value)
        {
            Fix64 val = m_Other?.QueryFix64(key) ?? Fix64.zero;
            SetOther(key, val + value);
        }
        public void AddOther(string key, long value)
        {
            long val = m_Other?.QueryLong(key, 0) ?? 0;
            SetOther(key, val + value);
        }

        /// <summary>
        /// Creates the store on first write from the DData pool, which is why only the setters and
        /// GetOther call it.
        /// </summary>
        private void CheckOther()
        {
            if (m_Other == null)
            {
                m_Other = Pool<DData>.Take(false);
            }
        }

        public void SetOther(string key, int value)
        {
            CheckOther();
            m_Other?.SetInt(key, value);
        }

        public void SetOther(string key, Fix64 value)
        {
            CheckOther();
            m_Other?.SetFix64(key, value);
        }
        public void SetOther(string key, long value)
        {
            CheckOther();
            m_Other?.SetLong(key, value);
        }
        public void SetOther(string key, object value)
        {
            CheckOther();
            m_Other?.Set(key, value);
        }
        public void SetBoolean(string key, bool value)
        {
            CheckOther();
            m_Other?.SetBoolean(key, value);
        }
        public void RemoveOther(string key)
        {
            m_Other?.Remove(key);
        }

        /// <summary>
        /// Unlike the readers, this creates the store if needed, so the caller always gets a usable
        /// object.
        /// </summary>
        public DData GetOther()
        {
            CheckOther();
            return m_Other;
        }

        /// <summary>
        /// Only drops the reference; the next write creates a new store through CheckOther.
        /// </summary>
        public void ClearTemp()
        {
            if (m_Other != null)
            {
                m_Other = null;
            }
        }

        /// <summary>
        /// 查询技能ID并验证是可用技能
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isMain">是否查询主技能 true=主技能 false=当前技能</param>
        /// <returns></returns>
        public long QuerySkillId(string key, bool isMain)
        {
            // The skill instance id is read from the loose store under key; 0 is returned without
            // a bound battlefield or when the battlefield rejects that id.
            long skl_iid = QueryLong(key);
            var field = m_UnitData?.BattleField;
            if (field == null || field.UnAvailableSkill(skl_iid))
            {
                return 0;
            }
            //不是主技能 表示查询当前技能
            if (!isMain)
            {
                return skl_iid;
            }
            // The main skill is taken from the released skill's MainIID field, defaulting to 0,
            // and then checked again so an unusable main skill also yields 0.
            long main_iid = field.SkillRelease.Get(skl_iid).QueryLong("MainIID", 0);
            if (field.UnAvailableSkill(main_iid))
            {
                return 0;
            }
            return main_iid;
        }

        #region implicit

        /// <summary>
        /// Resets scalar state, disposes the buff container and returns each pooled collection to
        /// Pools before base.Dispose, so a reused instance starts empty and owns no shared
        /// collections.
        /// </summary>
        public override void Dispose()
        {
            ClearTemp();
            Anger = 0;
            Hatred = 0;
            Defy = false;
            AtkNums = 0;
            AtkCount = 0;
            m_UnitData = null;
            TotalVirtualHp = 0;
            FirstLockTarget = 0;
            CastleSkillCount = 0;
            TutorialBanSkill = 0;
            OnceShieldAdd = Fix64.zero;
            OnceCastleSkill = Fix64.zero;
            OnceCastleSkillDamage = Fix64.zero;
            CantCooldown = 0;
            CantRelease = 0;
            SummonNum = 0;
            SoliderNum = 0;
            FetterLevel = 0;
            ClearCfgValue();
            if (Buffs != null)
            {
                Buffs.Dispose();
                Buffs = null;
            }
            if (VirtualHps != null)
            {
                Pools.Release(VirtualHps);
                VirtualHps = null;
            }
            if (VirtualHpIds != null)
            {
                VirtualHpIds.Dispose();
                VirtualHpIds = null;
            }
            if (Skills != null)
            {
                Pools.Release(Skills);
                Skills = null;
            }
            if (SkillEffectTimes != null)
            {
                Pools.Release(SkillEffectTimes);
                SkillEffectTimes = null;
            }
            if (Behaves != null)
            {
                Pools.Release(Behaves);
                Behaves = null;
            }
            if (UnitNum != null)
            {
                Pools.Release(UnitNum);
                UnitNum = null;
            }
            if (LowHpSelfDamages != null)
            {
                Pools.Release(LowHpSelfDamages);
                LowHpSelfDamages = null;
            }
            if (HighHpSelfDamages != null)
            {
                Pools.Release(HighHpSelfDamages);
                HighHpSelfDamages = null;
            }
            if (LowHpDamages != null)
            {
                Pools.Release(LowHpDamages);
                LowHpDamages = null;
            }
            if (HighHpDamages != null)
            {
                Pools.Release(HighHpDamages);
                HighHpDamages = null;
            }
            if (LowDistDamages != null)
            {
                Pools.Release(LowDistDamages);
                LowDistDamages = null;
            }
            if (HighDistDamages != null)
            {
                Pools.Release(HighDistDamages);
                HighDistDamages = null;
            }
            // The compose list was created with new rather than taken from Pools, so it is only
            // dropped here.
            ComposeBattleAttrs = null;
            if (SpecialAttrs != null)
            { 
                Pools.Release(SpecialAttrs);
                SpecialAttrs = null;
            }
            Groups = null;
            base.Dispose();
        }

        /// <summary>
        /// Clears the configured attack values together with the rest of the state during Dispose.
        /// </summary>
        private void ClearCfgValue()
        {
            IsAtkUnit = false;
            CfgAtkSpeed = Fix64.zero;
        }
        #endregion

        #region static
        /// <summary>
        /// Binds the owning unit so logging, the virtual-hp event, group updates and skill lookups
        /// have a battlefield to use.
        /// </summary>
        public static BattleData Create(UnitData unitData, bool isPool)
        {
            BattleData battleDate = Create(isPool);
            battleDate.m_UnitData = unitData;
            return battleDate;
        }

        /// <summary>
        /// Takes an instance from the pool or creates one according to isPool, and always attaches
        /// a fresh buff container from the same source.
        /// </summary>
        public static BattleData Create(bool isPool)
        {
            BattleData battleDate = Take(isPool);
            battleDate.Buffs = BattleBuffData.Create(isPool);
            return battleDate;
        }
        #endregion

        #region FIELD

        /// <summary>
        /// Loose per-unit key-value store, created on first write and dropped by ClearTemp and
        /// Dispose.
        /// </summary>
        private DData m_Other;
        /// <summary>
        /// Owning unit; left null when created through Create(isPool), which turns off logging,
        /// events and skill lookups.
        /// </summary>
        private UnitData m_UnitData;
        #endregion

        /// <summary>
        /// Name used as the prefix in battle logs; returns the literal "null" when no unit is
        /// bound.
        /// </summary>
        public string GetUnit() {
            if (m_UnitData == null)
            {
                return "null";
            }
            return SingleComponent<UnitHelper>.Instance.GetUnitTopName(m_UnitData.UnitId);
        }
    }
}
