/*
 * Writes GodRegion battles directly into BattleLog under BattleLog_GodRegion and keeps none of the
 * base class's capped lists. With both keys nulled, the base Restore, Save, Remove and LoadRecords
 * skip their work, and Clear only triggers ClearByTime to wipe the stored logs. Insert returns the
 * id BattleLog.Save yields.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class BattleGodRegionRecordHandler: ABattleRecordHandler
    {
        protected override BattleType BattleType
        {
            get
            {
                return BattleType.GodRegion;
            }
        }

        /// <summary>
        /// Nulling the keys from the base constructor turns off Redis persistence and client lists
        /// for this type.
        /// </summary>
        public BattleGodRegionRecordHandler()
        {
            this.KeyForTime = null;
            this.KeyForPower = null;
        }

        public override String Insert(String guid, Int32 group, DData data, Int64 power)
        {
            // When group is 0, as from the guid-only Record helpers, guid.UID() is used as the
            // group instead.
            return this.InsertByTime(group == 0? guid.UID(): group, this.Filter(data).ToBytes(), power);
        }


        protected override DData Filter(DData data)
        {
            return new DData("r", data, "v", 16L);
        }

        protected override void ClearByPower()
        {
        }

        protected override void ClearByTime()
        {
            ETModel.BattleLog.Clear<BattleLog_GodRegion>();
        }

        protected override string InsertByPower(Int64 group, byte[] bytes, Int64 power)
        {
            throw new NotSupportedException();
        }

        protected override string InsertByTime(Int64 group, byte[] bytes, Int64 time)
        {
            return ETModel.BattleLog.Save<BattleLog_GodRegion>(group, bytes, time);
        }

        /// <summary>
        /// Returns null instead of a task; no power-ranked store exists for this type.
        /// </summary>
        protected override ETTask<byte[]> QueryByPower(Int64 group, string id)
        {
            return null;
        }

        protected override ETTask<byte[]> QueryByTime(Int64 group, string id)
        {
            return ETModel.BattleLog.QueryAsBinAsync<BattleLog_GodRegion>(group, id);
        }

        protected override void RemoveByPower(Int64 group, string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The base Remove skips both loops while the keys are null, so it never reaches this.
        /// </summary>
        protected override void RemoveByTime(Int64 group, string id)
        {
            throw new NotSupportedException();
        }
    }
}
