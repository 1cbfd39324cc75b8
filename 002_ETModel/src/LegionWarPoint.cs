/*
 * Legion war point entity indexed by its guid, whose values live in the entity data under short
 * keys p1 to p6, p10 and p11, each with a default when absent.
 */
using System;

namespace ETModel
{
    public class LegionWarPoint : AGameplayEntity
    {
        public string Guid => m_Index;

        /// <summary>
        /// Plain property kept outside the entity data, so it is neither saved nor synced and
        /// starts at 0 on each new instance.
        /// </summary>
        public long InBattle { get; set; }
        
        public int PointId
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }
        
        public long Power
        {
            get => GetLong("p2", 0L);
            set => SetLong("p2", value);
        }
        
        public int Star
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }
        
        public bool IsRobot
        {
            get => GetBoolean("p4", false);
            set => SetBoolean("p4", value);
        }
        
        public int MopUpTimes
        {
            get => GetInt("p5", 0);
            set => SetInt("p5", value);
        }
        
        public int DefSuccessTimes
        {
            get => GetInt("p6", 0);
            set => SetInt("p6", value);
        }
        
        /// <summary>
        /// Null when unset; LegionWarPointContainer groups points by this value.
        /// </summary>
        public string Legion
        {
            get => GetString("p10", null);
            set => SetString("p10", value);
        }

        public long PvpPower
        {
            get => GetLong("p11", 0L);
            set => SetLong("p11", value);
        }

        public LegionWarPoint(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
            
        }
    }
}
