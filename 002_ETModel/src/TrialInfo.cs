/*
 * Holds one role's trial run state: best records, the current position in the run, the run seed,
 * gold and unit experience, several int lists, two nested data blocks, the fields in the research
 * region and a set of bonus box flags. Every property reads and writes a named key in the object's
 * own data, and numbers and booleans fall back to 0 or false when the key is absent. The bonus
 * flags go through one static BitFlagValue32 shared by all instances. Each call passes this, so
 * the bits live in the individual object's data.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class TrialInfo : IRoleObject
    {
        public override string DataKey => "trial";

        public int BeatCount { get => GetInt("BeatCount", 0); set => SetInt("BeatCount", value); }

        /// <summary>
        /// 最高不洗牌波次
        /// </summary>
        public int MaxUnit
        {
            get => GetInt("MaxUnit", 0);
            set => SetInt("MaxUnit", value);
        }

        public long MaxPower
        {
            get => GetLong("MaxPow", 0);
            set => SetLong("MaxPow", value);
        }

        public int RefreshTime
        {
            get => GetInt("rt", 0);
            set => SetInt("rt", value);
        }

        public int InStorey
        {
            get => GetInt("isy", 0);
            set => SetInt("isy", value);
        }

        public int InNode
        {
            get => GetInt("ind", 0);
            set => SetInt("ind", value);
        }

        public int InStand
        {
            get => GetInt("isd", 0);
            set => SetInt("isd", value);
        }

        public int InChapter 
        {
            get => GetInt("InChapter", 0);
            set => SetInt("InChapter", value);
        }

        public long RandomSeed 
        {
            get => GetLong("RandomSeed", 0);
            set => SetLong("RandomSeed", value);
        }

        public int UnitExp 
        {
            get => GetInt("UnitExp", 0);
            set => SetInt("UnitExp", value);
        }
        
        public int Gold
        {
            get => GetInt("Gold", 0);
            set => SetInt("Gold", value);
        }

        public bool IsUnlockLeader
        {
            get => GetBoolean("Iul", false);
            set => SetBoolean("Iul", value);
        }
        public bool IsWin
        {
            get => GetBoolean("IsWin", false);
            set => SetBoolean("IsWin", value);
        }
        public List<int> ResidueShops 
        {
            get => GetIntList("ResidueShops");
            set => Set("ResidueShops", value);
        }
        /// <summary>
        /// PlayerData and RemainsWinData hold nested DData blocks rather than flat values.
        /// </summary>
        public DData PlayerData
        {
            get => GetData("Pd");
            set => Set("Pd", value);
        }
        public List<int> Remains
        {
            get => GetIntList("Remains");
            set => Set("Remains", value);
        }
        public List<int> WinCureRemains
        {
            get => GetIntList("WinCureRemains");
            set => Set("WinCureRemains", value);
        }
        public DData RemainsWinData
        {
            get => GetData("Rwd");
            set => Set("Rwd", value);
        }
        #region 研究院相关
        /// <summary>
        /// The key strings here match the property names, spelling included; changing a key string
        /// would leave data already stored under the old key unread.
        /// </summary>
        public int PubLevel 
        {
            get => GetInt("PubLevel", 0);
            set => SetInt("PubLevel", value);
        }
        public int PubQulity 
        {
            get => GetInt("PubQulity", 0);
            set => SetInt("PubQulity", value);
        }
        public List<int> EquipQulity 
        {
            get => GetIntList("EquipQulity");
            set => Set("EquipQulity", value);
        }
        public List<int> EquipLevel 
        {
            get => GetIntList("EquipLevel");
            set => Set("EquipLevel", value);
        }
        public int HolyItemLv 
        {
            get => GetInt("HolyItemLv", 0);
            set => SetInt("HolyItemLv", value);
        }
        #endregion

        /// <summary>
        /// The field is static and shared but holds no per-role state; the this argument on each
        /// call decides which object's data is touched.
        /// </summary>
        private static readonly BitFlagValue32 s_BonusFlags = new BitFlagValue32("0a", 1);

        public const int SEASONTIME = 172800;

        public void SetBonusFlags(int index)
        {
            // This method only sets bits to true; the one reset path in this class is
            // ClearBoxRecord.
            s_BonusFlags.Set(this, index, true);
        }

        public bool GetBonusFlags(int index)
        {
            return s_BonusFlags.Check(this, index);
        }

        public void ClearBoxRecord()
        {
            // Makes three Reset calls on the shared bonus flag helper, for 0, 1 and 2.
            s_BonusFlags.Reset(this, 0);
            s_BonusFlags.Reset(this, 1);
            s_BonusFlags.Reset(this, 2);
        }

        /// <summary>
        /// Passes true for both base flags, like the other role objects here that are built with a
        /// domain.
        /// </summary>
        public TrialInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {

        }
    }
}
