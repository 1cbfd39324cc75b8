/*
 * Stores one bless entry under a player guid, with its slot, time, addition value and a senior
 * flag. ActorId is computed once from the index in the constructor and is not saved with the other
 * fields.
 */
using System;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 天罚宠物
    /// </summary>
    public class ZoneGodBless : AGameplayEntity
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public string Guid => m_Index;

        public long ActorId { get; private set; }

        public int Slot { get => GetInt("p1", 0); set => SetInt("p1", value); }

        public long Time { get => GetLong("p2", 0L); set => SetLong("p2", value); }
        
        public Fix64 Addition { get => GetFix64("p3", 100); set => SetFix64("p3", value, 100); }

        /// <summary>
        /// 是否是推宠
        /// </summary>
        public bool IsSenior { get => GetBoolean("p4", false); set => SetBoolean("p4", value); }
        
        /// <summary>
        /// Reads the same flag as IsSenior, inverted, so every entry is exactly one of normal or
        /// senior.
        /// </summary>
        public bool IsNormal => !GetBoolean("p4", false);
        
        public ZoneGodBless(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) 
        {
            ActorId = RadixHelper.UID(index);
        }

        public static ulong GetSortScore(ZoneGodBless bless) => (ulong)bless.Time;
    }
}
