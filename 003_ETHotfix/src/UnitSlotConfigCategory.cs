/*
 * Loads unit slot rows and builds three lookups over them: unlock value to slot, non-event slots
 * sorted by unlock value, and slot ids grouped by unit type. The category uses these to answer
 * which slots a castle level or player has opened, which slot opens next, and which hero or
 * reinforcement index a slot id maps to. Unlock state is read through PlayerExtension.
 * UnitSlotConfig rows read their columns lazily on first property access and register each id in
 * static slot-to-key maps used by the KEY helpers. The static Instance is set only in EndInit, so
 * members that go through Instance can be used only after that.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class UnitSlotConfigCategory: ACategory<UnitSlotConfig>
    {
        /// <summary>
        /// Holds only non-event slots, ordered in OnInitialized with SlotUnlockValue as the sort
        /// key; GetNextConfig and GetAssociation walk it in that order.
        /// </summary>
        private List<UnitSlotConfig> m_CastleConfigs;
        
        /// <summary>
        /// Maps an unlock value to a slot; when several slots share an unlock value, only the first
        /// one enumerated from dict is kept.
        /// </summary>
        private Dictionary<int, UnitSlotConfig> m_Sort2Level;

        /// <summary>
        /// Maps a unit type to the ids of every slot of that type, event-unlocked slots included.
        /// </summary>
        private Dictionary<UnitType, List<int>> m_Sort2Type;

        public static UnitSlotConfigCategory Instance;

        /// <summary>
        /// This is the unlock value of slot 103 (UnitSlotConfig.Second), copied in OnInitialized;
        /// GetCastleStep compares levels against it and against ThirdStep, which comes from slot
        /// 105.
        /// </summary>
        public int SecondStep { get; private set; }
        public int ThirdStep { get; private set; }

        /// <summary>
        /// Rebuilds all three indexes from scratch on each call, then sorts the castle list and
        /// reads the two step thresholds; Get(103) and Get(105) must resolve to rows for the step
        /// values to be set.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Sort2Type = new();
            m_CastleConfigs = new();
            m_Sort2Level = new();
            foreach (var value in dict.Values)
            {
                // The ContainsKey guard makes the first slot for each unlock value win, instead of
                // Add throwing on a duplicate key.
                if (!m_Sort2Level.ContainsKey(value.SlotUnlockValue))
                {
                    m_Sort2Level.Add(value.SlotUnlockValue, value);
                }
                // Event-unlocked slots are left out of the sorted list, so the scans in
                // GetSlotConfigs, GetNextConfig and GetAssociation never pick them up.
                if (value.SlotUnlockType != SlotUnlockType.Event)
                {
                    m_CastleConfigs.Add(value);
                }
                m_Sort2Type.Add(value.UnitType, value.Id);
            }

            // The sort key is SlotUnlockValue written into the low 20 bits of a ulong, so slots
            // are ordered by unlock value alone.
            SortHelper.SortQ(m_CastleConfigs, a =>
            {
                ulong sortValue = 0;
                SortHelper.SetSortValueBits(ref sortValue, 0, 20, a.SlotUnlockValue, false);
                return sortValue;
            }, true);

            // Slot ids 103 and 105 match the Second and Third constants on UnitSlotConfig.
            UnitSlotConfig config = Get(103);
            SecondStep = config.SlotUnlockValue;
            config = Get(105);
            ThirdStep = config.SlotUnlockValue;
        }

        /// <summary>
        /// Returns the slot stored for this exact unlock value in m_Sort2Level; it does no
        /// nearest-level search.
        /// </summary>
        public UnitSlotConfig GetLevelConfig(int level)
        {
            return m_Sort2Level.GetValue(level);
        }

        /// <summary>
        /// Returns the category's own sorted list, not a copy, so a caller that modifies it changes
        /// what every other method here sees.
        /// </summary>
        public List<UnitSlotConfig> GetSortConfigs()
        {
            return this.m_CastleConfigs;
        }

        /// <summary>
        /// Collects each non-event slot whose unlock value is at or below castleLv into a list
        /// taken from Pools. For castleLv 5, slots with values 3 and 5 are kept and one with 7 is
        /// skipped. The whole list is scanned rather than stopping at the first larger value.
        /// </summary>
        public List<UnitSlotConfig> GetSlotConfigs(int castleLv)
        {
            var list = Pools.GetList<UnitSlotConfig>();
            for (int i = 0, n = m_CastleConfigs.Count; i < n; ++i)
            {
                if (m_CastleConfigs[i].SlotUnlockValue > castleLv)
                {
                    continue;
                }

                list.Add(m_CastleConfigs[i]);
            }
            return list;
        }
        /// <summary>
        /// Walks the sorted slots and returns the first candidate. Unlock-type slots are skipped. A
        /// Front slot the player has not unlocked is returned at once, whatever its level.
        /// Otherwise the first slot whose unlock value exceeds level is returned. Returns null when
        /// none qualifies, and a locked Front slot earlier in the list wins over a later
        /// level-based slot.
        /// </summary>
        public UnitSlotConfig GetNextConfig(int level, Player player)
        {
            foreach (UnitSlotConfig value in m_CastleConfigs)
            {
                if (value.SlotUnlockType == SlotUnlockType.Unlock)
                {
                    continue;
                }

                if (value.SlotUnlockType == SlotUnlockType.Front && !value.IsUnlock(player))
                {
                    return value;
                }

                if (value.SlotUnlockValue <= level)
                {
                    continue;
                }
                return value;
            }
            return null;
        }

        /// <summary>
        /// Falls back to UnitType.Monster when the slot has no row.
        /// </summary>
        public UnitType GetSlotUnitType(int slot)
        {
            var config = Get(slot);
            if (config != null)
            {
                return config.UnitType;
            }
            return UnitType.Monster;
        }
        
        /// <summary>
        /// Returns false both for an unknown slot and for a slot of another unit type.
        /// </summary>
        public bool IsReinforcements(int slot)
        {
            var config = Get(slot);
            return config != null && config.UnitType == UnitType.Reinforcements;
        }

        /// <summary>
        /// Counts over all rows, event slots included, by asking PlayerExtension.IsSlotUnlock about
        /// each id.
        /// </summary>
        public int GetUnlockCount(int castleLevel, Player player)
        {
            int len = 0;
            foreach (UnitSlotConfig value in this.dict.Values)
            {
                if (PlayerExtension.IsSlotUnlock(player, value.Id))
                {
                    len++;
                }
            }

            return len;
        }

        /// <summary>
        /// Maps a level to stage 1, 2 or 3, checking ThirdStep before SecondStep. If SecondStep
        /// were 10 and ThirdStep 20, level 5 gives 1, level 15 gives 2 and level 25 gives 3.
        /// </summary>
        public int GetCastleStep(int level)
        {
            int step = 1;
            if (level >= ThirdStep)
            {
                step = 3;
            }
            else if (level >= SecondStep)
            {
                step = 2;
            }
            return step;
        }
        
        /// <summary>
        /// Returns the stored list itself, or null for a type with no slots, so callers must handle
        /// null.
        /// </summary>
        public List<int> GetUnitTypeSlots(UnitType unitType)
        {
            if (m_Sort2Type.ContainsKey(unitType))
            {
                return m_Sort2Type[unitType];
            }
            return null;
        }
        
        /// <summary>
        /// Returns a new list holding config, followed by any Front slot whose id is exactly
        /// config.Id + 1 and whose unlock value is within player.Level. For config 103, only slot
        /// 104 can be added, and only once the player's level reaches its unlock value.
        /// </summary>
        public List<UnitSlotConfig> GetAssociation(UnitSlotConfig config, Player player)
        {
            List<UnitSlotConfig> list = new List<UnitSlotConfig>();
            list.Add(config);
            for (int i = 0; i < m_CastleConfigs.Count; i++)
            {
                if (m_CastleConfigs[i].SlotUnlockType != SlotUnlockType.Front)
                {
                    continue;
                }

                if (m_CastleConfigs[i].Id != config.Id + 1)
                {
                    continue;
                }

                if (m_CastleConfigs[i].SlotUnlockValue > player.Level)
                {
                    continue;
                }
                list.Add(m_CastleConfigs[i]);
            }
            return list;
        }

        /// <summary>
        /// Turns guard and charger slot ids into one running hero index. Guards map by slot - 100,
        /// so 101 gives 1 and 105 gives 5. Chargers map by slot - 194, so 201 gives 7 and 202 gives
        /// 8. Unknown slots and other unit types return 0.
        /// </summary>
        public int GetHeroIndex(int slot)
        {
            UnitSlotConfig config = UnitSlotConfigCategory.Instance.Get(slot);
            if (config == null)
            {
                return 0;
            }

            int index = slot;
            if (config.UnitType == UnitType.Guard)
            {
                index = slot - 101 + 1;
            }
            else if (config.UnitType == UnitType.Charger)
            {
                index = slot - 201 + 106 - 101 + 2;
            }
            else
            {
                return 0;
            }
            return index;
        }

        /// <summary>
        /// Reinforcement slots are numbered from 1 starting at slot 501, so 501 gives 1; any other
        /// slot gives 0.
        /// </summary>
        public int GetReinforcementsIndex(int slot)
        {
            UnitSlotConfig config = UnitSlotConfigCategory.Instance.Get(slot);
            if (config == null || config.UnitType != UnitType.Reinforcements)
            {
                return 0;
            }
            return slot - 501 + 1;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(UnitSlotConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Unit/UnitSlotConfig";
            }
        }

        /// <summary>
        /// Instance is published only after base.EndInit completes, so the static helpers that go
        /// through Instance cannot be used before this runs.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public partial class UnitSlotConfig: IConfig
    {
        /// <summary>
        /// Well-known slot ids; GetHeroIndex and GetReinforcementsIndex do their arithmetic from
        /// the same base values 101, 201 and 501.
        /// </summary>
        public const int Null = 0;
        public const int Guard = 101;
        public const int Second = 103;
        public const int Third = 105;

        public const int MaxGuard = 106;

        public const int Leader = 201;
        public const int MaxLeader = 202;

        public const int Army = 301;
        public const int Turret = 302;
        public const int Armor = 304;

        public const int Reinforcements = 501;
        public const int Castle = 10000;
        protected string m_NextTip;

        protected SlotUnlockType m_SlotUnlockType;

        protected int m_SlotUnlockValue;

        protected UnitType m_UnitType;

        protected int m_Index;

        /// <summary>
        /// These maps are shared by all rows and filled as each row runs OnInitialized, so they
        /// hold only ids of rows that have gone through it.
        /// </summary>
        private static Dictionary<int, string> s_Slot2Key = new Dictionary<int, string>();

        private static Dictionary<string, int> s_Key2Slot = new Dictionary<string, int>();
        
        public bool IsHero { get; private set; }
        
        /// <summary>
        /// Calls Initialize on the category before reading the map. For an unknown slot the error
        /// is logged, and the Dictionary indexer that follows then throws KeyNotFoundException.
        /// </summary>
        public static string KEY(int slot)
        {
            UnitSlotConfigCategory.Instance.Initialize();
            if (!s_Slot2Key.ContainsKey(slot))
            {
                Log.Error($"尝试查下不存在的槽位：{slot}");
            }
            return s_Slot2Key[slot];
        }
        
        /// <summary>
        /// Reverse lookup of KEY(int); an unknown key returns 0, the same value as the Null slot.
        /// </summary>
        public static int KEY(string key)
        {
            UnitSlotConfigCategory.Instance.Initialize();
            if (!s_Key2Slot.ContainsKey(key))
            {
                return 0;
            }
            return s_Key2Slot[key];
        }
        
        public static bool CHECKKEY(int slot)
        {
            UnitSlotConfigCategory.Instance.Initialize();
            return s_Slot2Key.ContainsKey(slot);
        }

        /// <summary>
        /// Stores the decimal string of the id in both directions, overwriting any earlier entry
        /// for the same id, and marks Charger and Guard slots as heroes.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            string key = this.Id.ToString();
            s_Slot2Key[base.Id] = key;
            s_Key2Slot[key] = base.Id;
            IsHero = UnitType == UnitType.Charger || UnitType == UnitType.Guard;
        }
        
        /// <summary>
        /// Only Castle-type slots can be opened by level. With SlotUnlockValue 8, level 8 or higher
        /// returns true. Every other unlock type returns false here.
        /// </summary>
        public bool IsUnlock(int level)
        {
            return SlotUnlockType switch
            {
                SlotUnlockType.Castle => level >= this.SlotUnlockValue,
                _ => false
            };
        }

        /// <summary>
        /// For this overload, unlock state comes from the player rather than from a level.
        /// </summary>
        public bool IsUnlock(Player player)
        {
            return PlayerExtension.IsSlotUnlock(player, Id);
        }
    }

    public partial class UnitSlotConfig
    {

        public UnitSlotConfig()
        {
            m_HasBonus = false;
        }
        /// <summary>
        /// Each getter calls Initialize first, so the columns are read from the row lazily on first
        /// access to any property.
        /// </summary>
        public string NextTip
        {
            get 
            {
                Initialize();
                return m_NextTip;
            }
            protected set
            {
                m_NextTip = value;
            }
        }
        public SlotUnlockType SlotUnlockType
        {
            get 
            {
                Initialize();
                return m_SlotUnlockType;
            }
            protected set
            {
                m_SlotUnlockType = value;
            }
        }
        public int SlotUnlockValue
        {
            get 
            {
                Initialize();
                return m_SlotUnlockValue;
            }
            protected set
            {
                m_SlotUnlockValue = value;
            }
        }
        public UnitType UnitType
        {
            get 
            {
                Initialize();
                return m_UnitType;
            }
            protected set
            {
                m_UnitType = value;
            }
        }
        public int Index
        {
            get 
            {
                Initialize();
                return m_Index;
            }
            protected set
            {
                m_Index = value;
            }
        }
        
        /// <summary>
        /// Returns false without re-reading when already initialized; otherwise it reads all five
        /// columns through the setters and returns base.Initialize().
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            NextTip = QueryString("NextTip");
            SlotUnlockType = QueryEnum<SlotUnlockType>("SlotUnlockType");
            SlotUnlockValue = QueryInt("SlotUnlockValue");
            UnitType = QueryEnum<UnitType>("UnitType");
            Index = QueryInt("Index");
            return base.Initialize();
        }
    }
}
