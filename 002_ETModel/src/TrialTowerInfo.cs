/*
 * Tracks one role's trial tower progress for single and paired modes: the highest level reached in
 * each, per-wave star flags, per-storey server flags and a daily bitmask. Wave flags are addressed
 * by a combined key from GetStarKey, and server flags directly by storey. Daily flags are bits in
 * the plain ints p3 and p4, which OnDaily zeroes.
 */
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 分支建筑区相关数据
    /// </summary>
    public class TrialTowerInfo : IRoleObject
    {
        public override string DataKey => "trialtower";

        /// <summary> 单人peak </summary>
        public int SingleLevel
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        /// <summary> 双人peak </summary>
        public int AllLevel
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        /// <summary>
        /// 波次通关记录
        /// </summary>
        public static readonly BitFlagValue SingleWaveFlags = new BitFlagValue("0a", 1);
        public static readonly BitFlagValue AllWaveFlags = new BitFlagValue("0b", 1);

        public static readonly BitFlagValue SingleWaveServer = new BitFlagValue("0c", 1);
        public static readonly BitFlagValue AllWaveServer = new BitFlagValue("0d", 1);

        public int GetStarKey(int storey, int index)
        {
            // Packs three slots per storey, so storey 2, index 1 gives 7. Keys stay distinct only
            // while index is in 0 to 2; storey 1, index 3 also gives 6, the same as storey 2,
            // index 0.
            return storey * 3 + index;
        }

        public int GetDailyKey(int storey, int wave)
        {
            // Gives storey times 100 plus wave, so storey 3, wave 5 gives 305; keys overlap if
            // wave reaches 100.
            return storey * 100 + wave;
        }

        public bool CheckWaveBit(bool isSingle, int storey, int index)
        {
            return isSingle ? SingleWaveFlags.Check(this, GetStarKey(storey, index)) : AllWaveFlags.Check(this, GetStarKey(storey, index));
        }

        public void SetWaveBit(bool isSingle, int storey, int index, bool flag = true)
        {
            if (isSingle)
            {
                SingleWaveFlags.Set(this, GetStarKey(storey, index), flag);
            }
            else
            {
                AllWaveFlags.Set(this, GetStarKey(storey, index), flag);
            }
        }

        public int DailySingleFags 
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }

        public int DailyAllFags
        {
            get => GetInt("p4", 0);
            set => SetInt("p4", value);
        }

        public bool CheckWaveServerBit(bool isSingle, int storey)
        {
            return isSingle ? SingleWaveServer.Check(this, storey) : AllWaveServer.Check(this, storey);
        }

        public void SetWaveServerBit(bool isSingle, int storey, bool flag)
        {
            if (isSingle)
            {
                SingleWaveServer.Set(this, storey, flag);
            }
            else
            {
                AllWaveServer.Set(this, storey, flag);
            }
        }

        public bool CheckDailyBit(bool isSingle, int index)
        {
            return isSingle ? BitsHelper.CheckBit(DailySingleFags, index) : BitsHelper.CheckBit(DailyAllFags, index);
        }

        public void SetDailyBit(bool isSingle, int index)
        {
            int temp = isSingle ? DailySingleFags : DailyAllFags;
            // The property returns a copy of the int, so the updated bits must be written back
            // through the setter below or the change is lost.
            BitsHelper.SetBit(ref temp, index);
            if (isSingle)
            {
                DailySingleFags = temp;
            }
            else
            {
                DailyAllFags = temp;
            }
        }


        /// <summary>
        /// Clears both daily masks at once; the star and server flags are not touched.
        /// </summary>
        public void OnDaily()
        {
            this.DailySingleFags = 0;
            this.DailyAllFags = 0;
        }

        public TrialTowerInfo(DDomain domain, DData db) : base(domain, db, true, true) { }
    }
}
