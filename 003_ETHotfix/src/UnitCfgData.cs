/*
 * Holds pooled per-unit data for battle. UnitDataCfg carries a unit's numeric stats, an equipment
 * DData and four emblem values under keys es1 to es4. It is filled from a DData record or a
 * UnitEns, copied into a second pooled instance by Clone, and zeroed by Clear when disposed.
 * UnitDisplayData keeps body widths and a level-to-model map: RefreshModels fills the map from a
 * flat array, and RefreshConfigModel picks the model for a level. Instances are obtained through
 * Pool.Take in Create, Clone and Restore.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    //战斗表示数据
    public class UnitDataCfg : Pool<UnitDataCfg>
    {
        public long IID;
        public int UnitId;
        public int Level;
        public int LevelStep;
        public int Advance;
        public int Quality;
        public int UnitAi;
        public int ResonanceLevel;
        public int ResonanceLevelStep;
        public int ResonanceLimitLevel;
        public bool Lock;
        public int Type;
        public int Awaken;
        public DData Equips;
        //其它属性
        public DData Emblems;


        //根据data刷新
        public void Refresh(DData data)
        {
            // A key missing from data yields 0 or false. The resonance fields are read from
            // ResonateLv, ResonateLvStep and ResonateLimitLv, not from keys matching the field
            // names.
            this.IID = data.QueryLong("IID", 0);
            this.UnitId = data.QueryInt("UnitId", 0);
            this.Level = data.QueryInt("Level", 0);
            this.LevelStep = data.QueryInt("LevelStep", 0);
            this.Advance = data.QueryInt("Advance", 0);
            this.Quality = data.QueryInt("Quality", 0);
            this.ResonanceLevel = data.QueryInt("ResonateLv", 0);
            this.ResonanceLevelStep = data.QueryInt("ResonateLvStep", 0);
            this.ResonanceLimitLevel = data.QueryInt("ResonateLimitLv", 0);
            this.UnitAi = data.QueryInt("UnitAi", 0);
            this.Lock = data.QueryBoolean("Lock", false);
            this.Type = data.QueryInt("Type", 0);
            this.Equips = data.QueryData("eqs");
            this.Awaken = data.QueryInt("Awaken", 0);

            // Emblems is created on first use and kept through later refreshes and Clear, so the
            // same container receives the es1 to es4 values each time; an absent emblem key
            // becomes 0.
            if (Emblems == null)
            {
                this.Emblems = new DData();
            }
            for (int i = 0; i < 4; i++)
            {
                string key = $"es{i + 1}";
                Emblems.Add(key, data.QueryLong(key, 0));
            }
        }

        public void Refresh(UnitEns unit)
        {
            // Unlike the DData overload, this leaves UnitAi and the three resonance fields with
            // the values they already held.
            this.IID = unit.IID;
            this.UnitId = unit.UnitId;
            this.Advance = unit.Advance;
            this.Quality = unit.Quality;
            this.Level = unit.Level;
            this.LevelStep = unit.LevelStep;
            this.Lock = unit.Lock;
            this.Type = unit.Type;
            this.Equips = unit.Equips;
            this.Awaken = unit.Awaken;

            if (Emblems == null)
            {
                this.Emblems = new DData();
            }
            for (int i = 0; i < 4; i++)
            {
                var key = $"es{i + 1}";
                // GetEmblem takes a zero-based index while the keys are one-based, so index 0 is
                // stored as es1.
                Emblems.Add(key, unit.GetEmblem(i));
            }
        }

        //复制一份出来
        public void Copy(UnitDataCfg data)
        {
            this.IID = data.IID;
            this.UnitId = data.UnitId;
            this.Level = data.Level;
            this.LevelStep = data.LevelStep;
            this.Advance = data.Advance;
            this.Quality = data.Quality;
            this.ResonanceLevel = data.ResonanceLevel;
            this.ResonanceLevelStep = data.ResonanceLevelStep;
            this.ResonanceLimitLevel = data.ResonanceLimitLevel;
            this.UnitAi = data.UnitAi;
            this.Lock = data.Lock;
            this.Type = data.Type;
            // Equips is assigned from the source as is, whereas Emblems below is rebuilt into a
            // new container.
            this.Equips = data.Equips;
            this.Awaken = data.Awaken;
            // Emblems is given a new container holding the source's emblem values.
            this.Emblems = new DData();
            for (int i = 0; i < 4; i++)
            {
                var key = $"es{i + 1}";
                // A source with no Emblems gives zero for each of the four keys.
                Emblems.Add(key, data.Emblems != null ? data.Emblems.QueryLong(key, 0) : 0);
            }
        }

        public UnitDataCfg Clone()
        {
            // A new pooled instance is taken and filled by Copy; the caller holds it and returns
            // it through Dispose.
            var data = Pool<UnitDataCfg>.Take(true);
            data.Copy(this);
            return data;
        }

        public void Clear()
        {
            IID = 0;
            UnitId = 0;
            Level = 0;
            LevelStep = 0;
            Advance = 0;
            this.Quality = 0;
            this.UnitAi = 0;
            this.ResonanceLevel = 0;
            this.ResonanceLevelStep = 0;
            this.ResonanceLimitLevel = 0;
            this.Lock = false;
            this.Type = 0;
            this.Equips = null;
            this.Awaken = 0;
            // Emblems is emptied rather than set to null, so a later Refresh refills the same
            // container.
            this.Emblems?.Clear();
        }

        public override void Dispose()
        {
            // Fields are cleared before base.Dispose, so no unit values remain on the disposed
            // instance.
            Clear();
            base.Dispose();
        }

        public static UnitDataCfg Create()
        {
            return Pool<UnitDataCfg>.Take(true);
        }

        public static UnitDataCfg Create(int unitId, int level = 1, int levelStep = 0)
        {
            // Only UnitId, Level and LevelStep are set; every other field keeps what the taken
            // instance holds, which is zero or false after Clear.
            var data = Pool<UnitDataCfg>.Take(true);
            data.UnitId = unitId;
            data.Level = level;
            data.LevelStep = levelStep;
            return data;
        }

        public static UnitDataCfg Restore(DData data)
        {
            var unit = Create();
            unit.Refresh(data);
            return unit;
        }
    }

    //显示数据
    public class UnitDisplayData : Pool<UnitDisplayData>
    {
        public string ConfigModel { get; private set; }
        public Dictionary<int, string> GrowModel { get; private set; }

        public Fix64 CurWidth;
        public Fix64 BodyWidth;
        public Fix64 HeadWidth;
        public Fix64 MiddleWidth;
        public Fix64 ArmorWidth;

        public override void Dispose()
        {
            CurWidth = Fix64.zero;
            BodyWidth = Fix64.zero;
            HeadWidth = Fix64.zero;
            MiddleWidth = Fix64.zero;
            ArmorWidth = Fix64.zero;
            ConfigModel = null;
            // GrowModel is handed back to Pools and set to null. Create always assigns a fresh
            // one, and RefreshModels fetches one if it is missing.
            Pools.Release(GrowModel);
            GrowModel = null;
            base.Dispose();
        }

        public static UnitDisplayData Create()
        {
            var data = Pool<UnitDisplayData>.Take(true);
            data.GrowModel = Pools.GetDict<int, string>(); ;
            return data;
        }

        public void RefreshModels(int[] models)
        {
            // models is a flat list of pairs, each a level followed by a model id: [1, 1001, 10,
            // 1002] stores 1 -> "1001" and 10 -> "1002". A repeated level overwrites its earlier
            // entry, and an empty array changes nothing.
            if (models.Length > 0)
            {
                for (int i = 0; i < models.Length; i = i + 2)
                {
                    // GrowModel is null after Dispose, so it is fetched from Pools again here.
                    if (this.GrowModel == null)
                    {
                        this.GrowModel = Pools.GetDict<int, string>();
                    }
                    this.GrowModel[models[i]] = models[i + 1].ToString();
                }
            }
        }

        public void RefreshConfigModel(string model)
        {
            this.ConfigModel = model;
        }

        /// <summary>
        /// Starts from the given model and walks the grow entries in the order RefreshModels stored
        /// them (ascending levels): each entry at or below the given level replaces the model, and
        /// the first entry above it ends the walk (Foreach stops when the callback returns true), so
        /// the highest level reached wins.
        /// </summary>
        public void RefreshConfigModel(int level, string model)
        {
            this.ConfigModel = model;
            if (this.GrowModel != null)
            {
                // For level 12 with entries 1 and 10 visited in that order, both pass the test and
                // the model from 10 is kept; for level 0 no entry passes, and the passed-in model
                // stays.
                this.GrowModel.Foreach((key, value) =>
                {
                    if (level >= key)
                    {
                        this.ConfigModel = value;
                        return false;
                    }
                    return true;
                });
            }
        }
    }
}
