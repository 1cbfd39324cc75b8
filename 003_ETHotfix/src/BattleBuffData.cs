/*
 * Holds the buffs of one battle side, grouped into pooled dictionaries keyed by buff id: a general
 * group, groups for the enemy hero, castle and monsters, and two-level maps keyed first by job or
 * by unit type. Each Refresh method returns the buff already stored under an id, or builds one
 * from its UnitBuffConfigCategory entry and stores it, so repeated calls with one id yield the
 * same instance. A newly built buff flagged as temporary is also recorded in TempBuff. GetBuffs
 * and CopyBuffs read one group chosen by AttrBuffType. Create fills every group from Pools, and
 * Dispose hands them back and nulls them.
 */
using System;
using System.Collections.Generic;
using NPBehave;
using ETModel;
using static ETModel.Buff;
using System.Linq;

namespace ETHotfix
{
    /// <summary>
    /// Instances come from Create, which calls Pool&lt;BattleBuffData&gt;.Take; the lazy null
    /// checks in the Refresh methods only matter after Dispose has nulled the groups or for an
    /// instance not built through Create.
    /// </summary>
    public class BattleBuffData : Pool<BattleBuffData>
    {
        /// <summary>
        /// 所有对象拥有的buff
        /// </summary>
        public Dictionary<int, BuffData> AllBuff;
        /// <summary>
        /// 对手英雄buff
        /// </summary>
        public Dictionary<int, BuffData> EnemyHeroBuff;
        /// <summary>
        /// 职业buff
        /// </summary>
        public Dictionary<int,Dictionary<int,BuffData>> JobBuff;
        /// <summary>
        /// 种族buff
        /// </summary>
        public Dictionary<int, Dictionary<int, BuffData>> TypeBuff;
        /// <summary>
        /// 对手城堡buff
        /// </summary>
        public Dictionary<int, BuffData> EnemyCastleBuff;
        /// <summary>
        /// 对手怪物buff
        /// </summary>
        public Dictionary<int, BuffData> EnemyMonsterBuff;
        /// <summary>
        /// 临时buff
        /// </summary>
        public Dictionary<BuffData, bool> TempBuff;

        /// <summary>
        /// TempBuff is used as a set: the stored bool is always true and only key presence matters,
        /// so recording an already recorded buff changes nothing; the set is taken from Pools on
        /// first use.
        /// </summary>
        public void RefreshTempBuff(BuffData buffData)
        {
            if (TempBuff == null)
                TempBuff = Pools.GetDict<BuffData, bool>();
            if (!TempBuff.ContainsKey(buffData))
                TempBuff[buffData] = true;
        }

        /// <summary>
        /// 刷新或添加buff
        /// </summary>
        public BuffData OnRefreshBuff(Dictionary<int, BuffData> dict, int buffId, bool isTemp)
        {
            // dict is read at once, so callers pass a group they have already ensured exists.
            BuffData buff = null;
            if (dict.ContainsKey(buffId))
                buff = dict[buffId];
            else
            {
                buff = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId), null, true);
                dict[buffId] = buff;
                // Only a buff built by this call is registered as temporary; an existing buff
                // returned under the same id keeps its previous status even when isTemp is true.
                if (isTemp)
                    RefreshTempBuff(buff);
            }
            return buff;
        }
        /// <summary>
        /// 指定永久buff（复制一个BuffData）
        /// </summary>
        public void ForeverBuff(BuffData refBuff)
        {
            // A null reference is ignored.
            if (refBuff == null)
                return;
            // AllBuff is keyed by int, so ids at or above int.MaxValue are logged and rejected
            // before the cast below.
            if (refBuff.Id >= int.MaxValue)
            {
                Log.Error("尝试添加没有唯一ID的永久Buff: " + (refBuff.Config?.ToString() ?? refBuff.Id.ToString()));
                return;
            }
            if (AllBuff == null)
                AllBuff = Pools.GetDict<int, BuffData>();
            int buffId = (int)refBuff.Id;
            // The first buff stored under an id stays; later calls with the same id leave it
            // untouched.
            if (AllBuff.ContainsKey(buffId))
                return;
            // The stored entry is the result of CopyFull, not refBuff itself.
            var buffData = refBuff.CopyFull();
            AllBuff[buffId] = buffData;
        }
        /// <summary>
        /// 刷新通用临时buff（注意对永久buff的计时重置）
        /// </summary>
        public BuffData RefreshAllBuff(int buffId, bool isTemp = false)
        {
            if (AllBuff == null)
                AllBuff = Pools.GetDict<int, BuffData>();
            // Presence must be checked before OnRefreshBuff, since afterwards the id is always in
            // AllBuff and a new buff could no longer be told apart from an old one.
            bool isNew = !AllBuff.ContainsKey(buffId);
            var buff = OnRefreshBuff(AllBuff, buffId, isTemp);
            // Only a newly built buff starts with Value zero; an existing one keeps its current
            // Value, so a second call for an id whose buff holds 5 returns it still holding 5.
            if (isNew)
                buff.Value = global::Fix64.zero;
            return buff;
        }
        /// <summary>
        /// 删除通用buff
        /// </summary>
        public void RemoveAllBuff(int buffId)
        {
            // Removing an id that is not present leaves AllBuff unchanged.
            AllBuff.Remove(buffId);
        }
        /// <summary>
        /// 刷新对手英雄buff
        /// </summary>
        public BuffData RefreshEnemyHeroBuff(int buffId, bool isTemp = false)
        {
            if (EnemyHeroBuff == null)
                EnemyHeroBuff = Pools.GetDict<int, BuffData>();
            return OnRefreshBuff(EnemyHeroBuff, buffId, isTemp);
        }
        /// <summary>
        /// 刷新对手城堡buff
        /// </summary>
        public BuffData RefreshEnemyCastleBuff(int buffId, bool isTemp = false)
        {
            if (EnemyCastleBuff == null)
                EnemyCastleBuff = Pools.GetDict<int, BuffData>();
            return OnRefreshBuff(EnemyCastleBuff, buffId, isTemp);
        }
        /// <summary>
        /// 刷新指定类型单位的buff
        /// </summary>
        public BuffData RefreshUnitTypeBuff(int unitType, int buffId, bool isTemp = false)
        {
            // The config is looked up on every call, even when the buff already exists and the
            // config goes unused.
            var config = UnitBuffConfigCategory.Instance.Get(buffId);
            BuffData buff = null;
            if (TypeBuff == null)
                TypeBuff = new Dictionary<int, Dictionary<int, BuffData>>();
            // The inner map for a unit type is taken from Pools on first use of that type; calling
            // with unitType 3 and buffId 10, then unitType 3 and buffId 11, puts both buffs in one
            // inner map.
            if (!TypeBuff.ContainsKey(unitType))
                TypeBuff[unitType] = Pools.GetDict<int, BuffData>();
            if (TypeBuff[unitType].ContainsKey(buffId))
                buff = TypeBuff[unitType][buffId];
            else
            {
                buff = BuffData.Create(config, null, true);
                TypeBuff[unitType][buffId] = buff;
                // Same rule as OnRefreshBuff: only a newly built buff is recorded in TempBuff.
                if (isTemp)
                    RefreshTempBuff(buff);
            }
            return buff;
        }
        public void RemoveUnitTypeBuff(int unitType, int buffId)
        {
            // Delegates removal to CollectionHelper.Remove, passing the unit type as the outer key
            // and buffId as the inner key.
            CollectionHelper.Remove<int, int, BuffData>(TypeBuff, unitType, buffId);
        }
        /// <summary>
        /// 刷新指定职业单位的buff
        /// </summary>
        public BuffData RefreshJobBuff(int job, int buffId)
        {
            // Unlike the unit-type version there is no isTemp parameter, so job buffs are never
            // recorded in TempBuff.
            var config = UnitBuffConfigCategory.Instance.Get(buffId);
            BuffData buff = null;
            if (JobBuff == null)
                JobBuff = new Dictionary<int, Dictionary<int, BuffData>>();
            if (!JobBuff.ContainsKey(job))
                JobBuff[job] = Pools.GetDict<int, BuffData>();
            if (JobBuff[job].ContainsKey(buffId))
                buff = JobBuff[job][buffId];
            else
            {
                buff = BuffData.Create(config, null, true);
                JobBuff[job][buffId] = buff;
            }
            return buff;
        }
        public void RemoveJobBuff(int job, int buffId)
        {
            CollectionHelper.Remove<int, int, BuffData>(JobBuff, job, buffId);
        }

        /// <summary>
        /// 获取buff列表
        /// </summary>
        public ArrayX<BuffData> GetBuffs(AttrBuffType buffType = AttrBuffType.AllBuff, int subType = 0, ArrayX<BuffData> buffs = null)
        {
            // When the caller passes a list, matching buffs are appended to what it already holds,
            // so several groups can be gathered into one list by passing it through repeated
            // calls.
            if (buffs == null)
                buffs = ArrayX<BuffData>.Create(1, true);
            Dictionary<int, BuffData> buffDict = null;
            switch (buffType)
            {
                case AttrBuffType.AllBuff:
                    buffDict = AllBuff;
                    break;
                case AttrBuffType.JobBuff:
                    // subType is read only for JobBuff and TypeBuff; an unknown job or unit type,
                    // or an unset group, leaves buffDict null and nothing is added.
                    if (JobBuff != null && JobBuff.ContainsKey(subType))
                        buffDict = JobBuff[subType];
                    break;
                case AttrBuffType.TypeBuff:
                    if (TypeBuff != null && TypeBuff.ContainsKey(subType))
                        buffDict = TypeBuff[subType];
                    break;
                case AttrBuffType.EnemyHeroBuff:
                    buffDict = EnemyHeroBuff;
                    break;
                case AttrBuffType.EnemyCastleBuff:
                    buffDict = EnemyCastleBuff;
                    break;
                case AttrBuffType.EnemyMonsterBuff:
                    buffDict = EnemyMonsterBuff;
                    break;
                // Any other AttrBuffType adds nothing, and the list is returned as passed or as
                // newly created.
                default:
                    break;
            }
            if (buffDict != null)
                buffDict.Foreach(key =>
                {
                    // Entries holding null are skipped.
                    if (buffDict[key] != null)
                        buffs.Add(buffDict[key]);
                });
            return buffs;
        }
        /// <summary>
        /// 遍历 buffdata
        /// </summary>
        /// <param name="buffType">buff类型</param>
        /// <param name="action">key, buffData</param>
        private void CopyBuffs(AttrBuffType buffType, Action<int, BuffData> action, int subType = 0)
        {
            // Same group selection as GetBuffs, but each key and buff is handed to action instead
            // of being collected; a null action turns every entry into a no-op.
            Dictionary<int, BuffData> buffDict = null;
            switch (buffType)
            {
                case AttrBuffType.AllBuff:
                    buffDict = AllBuff;
                    break;
                case AttrBuffType.JobBuff:
                    if (JobBuff != null && JobBuff.ContainsKey(subType))
                        buffDict = JobBuff[subType];
                    break;
                case AttrBuffType.TypeBuff:
                    if (TypeBuff != null && TypeBuff.ContainsKey(subType))
                        buffDict = TypeBuff[subType];
                    break;
                case AttrBuffType.EnemyHeroBuff:
                    buffDict = EnemyHeroBuff;
                    break;
                case AttrBuffType.EnemyCastleBuff:
                    buffDict = EnemyCastleBuff;
                    break;
                case AttrBuffType.EnemyMonsterBuff:
                    buffDict = EnemyMonsterBuff;
                    break;
                default:
                    break;
            }
            if (buffDict != null)
                buffDict.Foreach((key, value) =>
                {
                    action?.Invoke(key, value);
                });
        }

        public BuffData RefreshEnemyMonsterBuff(bool isAdd, int buffId, bool isTemp = false)
        {
            // The group is created here only when isAdd is true; with isAdd false the current
            // EnemyMonsterBuff is passed on as it is.
            if (isAdd && EnemyMonsterBuff == null)
                EnemyMonsterBuff = Pools.GetDict<int, BuffData>();
            return OnRefreshBuff(EnemyMonsterBuff, buffId, isTemp);
        }

        public override void Dispose()
        {
            // Each group is released to Pools and then nulled, so this instance keeps no reference
            // to a released dictionary.
            if (AllBuff != null)
            {
                Pools.Release(AllBuff);
                AllBuff = null;
            }
            if (EnemyHeroBuff != null)
            {
                Pools.Release(EnemyHeroBuff);
                EnemyHeroBuff = null;
            }
            if (JobBuff != null)
            {
                // Inner maps of the job group are released before their outer map, since they
                // could no longer be reached once the outer map is gone; the unit-type group below
                // follows the same order.
                JobBuff.Foreach(key => Pools.Release(JobBuff[key]));
                Pools.Release(JobBuff);
                JobBuff = null;
            }
            if (TypeBuff != null)
            {
                TypeBuff.Foreach(key => Pools.Release(TypeBuff[key]));
                Pools.Release(TypeBuff);
                TypeBuff = null;
            }
            if (EnemyCastleBuff != null)
            {
                Pools.Release(EnemyCastleBuff);
                EnemyCastleBuff = null;
            }
            if (EnemyMonsterBuff != null)
            {
                Pools.Release(EnemyMonsterBuff);
                EnemyMonsterBuff = null;
            }
            if (TempBuff != null)
            {
                Pools.Release(TempBuff);
                TempBuff = null;
            }
            base.Dispose();
        }

        public static BattleBuffData Create(bool isPool)
        {
            // Every group, TempBuff included, is given its own dictionary from Pools, so the lazy
            // creation paths are not needed right after Create.
            var buffData = Pool<BattleBuffData>.Take(isPool);
            buffData.AllBuff = Pools.GetDict<int, BuffData>();
            buffData.JobBuff = Pools.GetDict<int, Dictionary<int, BuffData>>();
            buffData.TypeBuff = Pools.GetDict<int, Dictionary<int, BuffData>>();
            buffData.EnemyHeroBuff = Pools.GetDict<int, BuffData>();
            buffData.EnemyMonsterBuff = Pools.GetDict<int, BuffData>();
            buffData.EnemyCastleBuff = Pools.GetDict<int, BuffData>();
            buffData.TempBuff = Pools.GetDict<BuffData, bool>();
            return buffData;
        }
    }
}
