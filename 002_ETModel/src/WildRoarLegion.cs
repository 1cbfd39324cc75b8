/*
 * Holds one team's state for a race toward a target planet, keeping every value in the entity's
 * stored data under short keys through the base class getters and setters. A run begins with
 * InitLegionData, which sets the speed from the participant count and resets the distance and the
 * end time. Position is then computed on demand from the stored distance, start time and speed
 * rather than being advanced step by step. The buff and slow-down records are scanned for their
 * earliest timestamps and for per-item limits, and GetData packs a client-facing snapshot.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 星球大冲刺战队信息
    /// </summary>
    public class WildRoarLegion : AGameplayEntity
    {
        /// <summary>
        /// 战队ID
        /// </summary>
        public string Guid => m_Index;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get => GetString("name", null);
            set => Set("name", value);
        }

        /// <summary>
        /// 图标
        /// </summary>
        public int Icon
        {
            get => GetInt("icon", 0);
            set => SetInt("icon", value);
        }

        /// <summary>
        /// 目标行星
        /// </summary>
        public int Dist
        {
            get => GetInt("dist", 0);
            set => SetInt("dist", value);
        }

        /// <summary>
        /// 战队成员
        /// </summary>
        public List<string> Members
        {
            // Null when the list was never stored; CheckJoin and GetData guard this.
            get => GetStringList("p1");
            set => Set("p1", value);
        }

        /// <summary>
        /// 重算速度
        /// </summary>
        public Fix64 NewSpeed
        {
            get => GetFix64("p4", 100);
            set => SetFix64("p4", value, 100);
        }

        /// <summary>
        /// 重算时间
        /// </summary>
        public long StartTime
        {
            get => GetLong("p5", 0L);
            set => SetLong("p5", value);
        }

        /// <summary>
        /// 结算时间
        /// </summary>
        public long EndTime
        {
            get => GetLong("p6", 0L);
            set => SetLong("p6", value);
        }

        /// <summary>
        /// 当前距离
        /// </summary>
        public Fix64 Distance
        {
            get => GetFix64("p7", 100);
            set => SetFix64("p7", value, 100);
        }

        /// <summary>
        /// 战队道具增益
        /// </summary>
        public DData Buffs
        {
            get => GetData("p8");
            set => SetData("p8", value);
        }

        /// <summary>
        /// 减速员
        /// </summary>
        public DData DownPlayer
        {
            get => GetData("p9");
            set => SetData("p9", value);
        }

        /// <summary>
        /// 参与人数
        /// </summary>
        public int JoinPlayer
        {
            get => GetInt("p11", 0);
            set => SetInt("p11", value);
        }

        public WildRoarLegion(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }

        /// <summary>
        /// Builds a new DData for sending, using keys separate from the storage keys, and sends the
        /// member count rather than the member list. A never-stored list counts as 0.
        /// </summary>
        public DData GetData()
        {
            var data = new DData();
            data.Set("guid", Guid);
            data.Set("name", Name);
            data.Set("icon", Icon);
            data.Set("dist", Dist);
            data.Set("p", Members?.Count ?? 0);
            data.Set("jp", JoinPlayer);
            data.Set("s", NewSpeed);
            data.Set("d", Distance);
            data.Set("t", StartTime);
            data.Set("bf", Buffs);
            data.Set("dp", DownPlayer);
            return data;
        }

        /// <summary>
        /// The speed grows with the number of participants, rounded to one decimal place. For
        /// example, 3 participants give 10 + 1.5 = 11.5.
        /// </summary>
        public Fix64 GetBaseSpeed()
        {
            return (Fix64)MathF.Round(10f + JoinPlayer * 0.5f, 1);
        }

        /// <summary>
        /// Sums the "a" value of every buff entry, so each entry's value must be a DData. The
        /// result is 0 when there are no buffs.
        /// </summary>
        public Fix64 GetBuffAdd()
        {
            if (Buffs == null || Buffs.Count <= 0) return 0;
            Fix64 value = 0;
            foreach (var kv in Buffs)
            {
                var data    = kv.Value as DData;
                var addSpec = data.QueryFix64("a");
                value       += addSpec;
            }

            return value;
        }

        /// <summary>
        /// Resets the race from startTime. The stored speed becomes the same base value that
        /// GetBaseSpeed computes, and the distance restarts at 0.
        /// </summary>
        public void InitLegionData(long startTime)
        {
            var speed = 10f + JoinPlayer * 0.5f;
            NewSpeed  = (Fix64)MathF.Round(speed, 1);
            StartTime = startTime;
            EndTime   = 0;
            Distance  = 0;
        }

        public bool CheckJoin(string guid)
        {
            if (Members == null || Members.Count == 0) return false;
            return Members.Contains(guid);
        }

        /// <summary>
        /// Extrapolates linearly from the last recalculation. For example, with Distance 0,
        /// StartTime 1000, NewSpeed 11.5 and a time of 1010, the result is 10 × 11.5 = 115.
        /// </summary>
        public Fix64 GetDistance(long time)
        {
            return Distance + ((float)(time - StartTime) * NewSpeed);
        }

        /// <summary>
        /// Returns the smallest stored value, with 0 treated as "nothing found yet". For example,
        /// entries 50 and 30 give 30, and an empty or missing record gives 0.
        /// </summary>
        public long GetDownRecently()
        {
            var downPlayer = DownPlayer;
            if (downPlayer == null || downPlayer.Count == 0) return 0;
            long value = 0;
            foreach (var kv in downPlayer)
            {
                var v = (long)kv.Value;
                if (value == 0)
                    value = v;
                else if (value > v)
                    value = v;
            }

            return value;
        }

        /// <summary>
        /// Takes the first element of each buff's "sq" list and returns the smallest one. If any
        /// buff lacks that list, the whole result is 0.
        /// </summary>
        public long GetBuffRecently()
        {
            var buffs = Buffs;
            if (buffs == null || buffs.Count == 0) return 0;
            long value = 0;
            foreach (var kv in buffs)
            {
                var data     = kv.Value as DData;
                var buffSqId = data.QueryLongList("sq", false);
                if (buffSqId == null) return 0;
                var time = buffSqId[0];
                if (value == 0)
                    value = time;
                else if (value > time)
                    value = time;
            }

            return value;
        }

        /// <summary>
        /// Picks the earlier of the two timestamps, ignoring whichever one is 0. For example, 0 and
        /// 40 give 40, while 25 and 40 give 25.
        /// </summary>
        public long GetRecently()
        {
            var v1 = GetDownRecently();
            var v2 = GetBuffRecently();
            if (v1 == 0) return v2;
            if (v2 == 0) return v1;
            if (v1 > v2)
                return v2;

            return v1;
        }

        /// <summary>
        /// Buff keys are item ids stored as strings. Returns the matching buff's "num", or 0 when
        /// no buffs exist or none match.
        /// </summary>
        public int GetItemUseUpperLimit(int id)
        {
            if (Buffs == null) return 0;
            foreach (var item in Buffs)
            {
                if (item.Key != id.ToString()) continue;
                return (item.Value as DData).QueryInt("num");
            }

            return 0;
        }
    }
}
