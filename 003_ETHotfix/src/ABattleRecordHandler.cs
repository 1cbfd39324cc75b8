/*
 * Keeps two capped lists of battle records per battle type, one ordered by time and one by power,
 * held in memory through BattleRecordComponent and stored in Redis under keys built from the
 * battle type. Restore, Save and Clear each queue one async task per key onto the caller's
 * MultiTask, so both keys are handled together. Inserts filter and serialize the battle data once,
 * pass the bytes to the subclass storage hooks to get an id, then record that id with its owner
 * guid in the matching in-memory list. Removing by guid walks both lists and tells the hooks which
 * stored entries to drop.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public abstract class ABattleRecordHandler : IBattleRecordHandler
    {
        protected abstract BattleType BattleType { get; }

        public override Int32 Type
        {
            get
            {
                return (Int32) this.BattleType;
            }
        }

        /// <summary>
        /// Maximum records kept per list, passed to both Restore and Insert on the record lists;
        /// subclasses may override it.
        /// </summary>
        protected virtual Int32 Capacity
        {
            get
            {
                return 5;
            }
        }

        protected String KeyForTime { get; set; }

        protected String KeyForPower { get; set; }

        /// <summary>
        /// Both keys read BattleType through the abstract property, so the subclass's override
        /// supplies the suffix during base construction.
        /// </summary>
        public ABattleRecordHandler()
        {
            this.KeyForTime = $"Bt{this.BattleType}";
            this.KeyForPower = $"Bp{this.BattleType}";
        }

        public override void Restore(MultiTask task)
        {
            task.Add(this.DoRestore(KeyForTime));
            task.Add(this.DoRestore(KeyForPower));
        }

        public override void Save(MultiTask task)
        {
            task.Add(this.DoSave(KeyForTime));
            task.Add(this.DoSave(KeyForPower));
        }

        protected async ETTask DoRestore(String key)
        {
            if (key != null)
            {
                // Unlike DoSave, which passes false and allows a null result, this call passes
                // true and uses the result without a null check.
                var records = SingleComponent<BattleRecordComponent>.Instance.GetRecords(key, true);
                var data = await Redis.COMMON.LoadDDataAsync(key);
                records.Restore(data, this.Capacity);
            }
        }

        protected async ETTask DoSave(String key)
        {
            if (key != null)
            {
                var records = SingleComponent<BattleRecordComponent>.Instance.GetRecords(key, false);
                var data = records?.GetForSave();
                // Nothing is written when the list is absent or GetForSave returns null.
                if (data != null)
                {
                    await Redis.COMMON.SafeSaveDDataAsync(key, data);
                }
            }
        }

        public override void Clear(MultiTask task)
        {
            task.Add(this.DoClear(KeyForTime));
            task.Add(this.DoClear(KeyForPower));
            // The subclass stores are cleared right away, while the in-memory lists and Redis keys
            // are cleared only when the queued tasks run.
            this.ClearByTime();
            this.ClearByPower();
        }

        protected async ETTask DoClear(String key)
        {
            if (key != null)
            {
                var records = SingleComponent<BattleRecordComponent>.Instance.GetRecords(key);
                records.Clear();
                await Redis.COMMON.SafeRemoveKeyAsync(key);
            }
        }

        public override void Remove(String guid)
        {
            if (this.KeyForTime != null)
            {
                var records = SingleComponent<BattleRecordComponent>.Instance.GetRecords(KeyForTime);
                // Remove fills this with the group and stored id of each entry it drops for this
                // guid, so the matching stored entries can be deleted next.
                var removed = new Dictionary<Int32, String>();
                records.Remove(guid, removed);
                foreach (var id in removed)
                {
                    this.RemoveByTime(id.Key, id.Value);
                }
            }

            if (this.KeyForPower != null)
            {
                var records = SingleComponent<BattleRecordComponent>.Instance.GetRecords(KeyForPower);
                var removed = new Dictionary<Int32, String>();
                records.Remove(guid, removed);
                foreach (var id in removed)
                {
                    this.RemoveByPower(id.Key, id.Value);
                }
            }
        }

        protected abstract ETTask<byte[]> QueryByTime(Int64 group, String id);

        protected abstract ETTask<byte[]> QueryByPower(Int64 group, String id);

        protected abstract String InsertByTime(Int64 group, byte[] bytes, Int64 time);

        protected abstract String InsertByPower(Int64 group, byte[] bytes, Int64 power);

        protected abstract void RemoveByTime(Int64 group, String id);

        protected abstract void RemoveByPower(Int64 group, String id);

        protected abstract void ClearByTime();

        protected abstract void ClearByPower();

        public override DData LoadRecords(Int32 group)
        {
            var data = new DData();
            if (KeyForTime != null)
            {
                var records = SingleComponent<BattleRecordComponent>.Instance.GetRecords(KeyForTime);
                // The null-conditional call keeps a missing list from throwing; the entry is then
                // set to null.
                data.Set("t", records?.ExportToClient(group));
            }
            
            if (KeyForPower != null)
            {
                var records = SingleComponent<BattleRecordComponent>.Instance.GetRecords(KeyForPower);
                data.Set("p", records?.ExportToClient(group));
            }
            return data;
        }

        public override ETTask<byte[]> QueryAsync(Int64 group, String id, Boolean byPower = false)
        {
            if (byPower)
            {
                return this.QueryByPower(group, id);
            }
            return this.QueryByTime(group, id);
        }

        protected virtual DData Filter(DData data)
        {
            // Wraps the incoming data under r together with a v field of 16, so the stored bytes
            // hold this wrapper rather than the raw data.
            return new DData("r", data, "v", 16L);
        }

        public virtual void Insert(Player player, Int32 group, DData data, Int64 power)
        {
            if (!CheckInsert(player, group))
            {
                return;
            }

            this.Insert(player.Guid, group, data, power);
        }

        public override String Insert(String guid, Int32 group, DData data, Int64 power)
        {
            data = this.Filter(data);
            // One timestamp and one serialized byte array are shared by both lists.
            var time = DateMgr.Game.Now;
            var bytes = data.ToBytes();
            if (KeyForTime != null)
            {
                // Every insert goes into the time list; the id returned by the storage hook links
                // the in-memory entry to the stored bytes.
                var id = this.InsertByTime(group, bytes, time);
                var records = SingleComponent<BattleRecordComponent>.Instance.GetRecords(KeyForTime);
                records.Insert(group, id, guid, power, time, this.Capacity, false);
            }

            if (KeyForPower != null)
            {
                var pRecords = SingleComponent<BattleRecordComponent>.Instance.GetRecords(KeyForPower);
                // Bytes go into power storage only after CheckInsert accepts this power for the
                // group at the current Capacity, so rejected entries never reach the storage hook.
                if (pRecords.CheckInsert(group, power, this.Capacity))
                {
                    var pid = this.InsertByPower(group, bytes, power);
                    pRecords.Insert(group, pid, guid, power, time, this.Capacity, true);
                }
            }
            // Always returns null; the generated ids are not handed back.
            return null;
        }

        /// <summary>
        /// Only the Player overload calls this gate; the guid overload skips it.
        /// </summary>
        protected virtual Boolean CheckInsert(Player player, Int32 group)
        {
            return true;
        }
    }
}
