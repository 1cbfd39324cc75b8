/*
 * A singleton component builds lookup tables in Awake for quality codes, races and attribute
 * display lists, and its methods answer queries against those tables. Quality codes have two
 * levels: a base tier such as 4, and sub-tiers such as 41..44 formed by appending a digit. Several
 * lookups fold a sub-tier back to its base by dividing by ten. Awake must have run before any
 * other method, since they all read the lists and dictionaries it fills. The race helpers map a
 * 1-based index across NormalRace followed by AdvanceRace, and back.
 */
namespace ETHotfix
{
    using System.Collections.Generic;
    using ETModel;

    [HideInHierarchy]
    public class CollectionUtil : SingleComponent<CollectionUtil>
    {
        public List<int> UnitSites;
        public List<int> UnitAttrs;
        // 品质类
        public List<int> Qualities;
        public List<int> HeroQualities;
        public List<int> UnitShowAttr;
        public List<int> PartShowAttr;
        public List<int> ArmorShowAttr;
        public List<int> ArmyShowAttr;
        public List<int> TurretShowAttr;
        public List<int> UnitBloodShowAttr;
        public List<int> NormalRace;
        public List<int> AdvanceRace;
        // 品质字典
        public Dictionary<int, string> QualityDict;
        public Dictionary<int, string> QualityFrontDict;
        public Dictionary<int, string> QualityStrDict;
        public Dictionary<int, string> QualityFlash;
        public Dictionary<int, string> QualityShape;
        public Dictionary<int, string> QualityLShape;
        // index
        public Dictionary<int, int> Quality2Index;
        public Dictionary<int, int> HeroQuality2Index;
        public Dictionary<int, int> HeroQualityStar;
        public List<int> UnitQualities;
        // 品质字典
        public Dictionary<int, string> UnitQualityDict;
        public Dictionary<int, string> UnitQualityStrDict;
        public List<int> WorldTreeQualities;
        
        public void Awake()
        {
            UnitSites = new List<int> { 1, 2, 4 };
            // 单位属性类别
            UnitAttrs = new List<int>();
            // Collects every UnitAttr value except None, in the order Enum.GetValues returns them.
            foreach (UnitAttr attr in System.Enum.GetValues(typeof(UnitAttr)))
            {
                if (attr == UnitAttr.None)
                {
                    continue;
                }

                UnitAttrs.Add((int)attr);
            }

            NormalRace = new List<int> { 2, 3, 4, 6 };
            AdvanceRace = new List<int> { 1, 5 };

            // 品质
            Qualities = new List<int> {
                -1, 0,
                1, 11, 12,
                2, 21, 22, 23,
                3, 31, 32, 33,
                4, 41, 42, 43, 44,
                5, 51, 52, 53, 54,
                6, 61, 62, 63, 64, 65
            };
            QualityDict = new Dictionary<int, string>();
            QualityFrontDict = new Dictionary<int, string>();
            QualityStrDict = new Dictionary<int, string>();
            QualityFlash = new Dictionary<int, string>();
            Quality2Index = new Dictionary<int, int>();
            QualityShape = new Dictionary<int, string>();
            QualityLShape = new Dictionary<int, string>();
            // The order of Qualities is the ranking used by Quality2Index, GetLastQuality,
            // GetNextQuality and GetQualityNo. Each entry becomes a key in every dictionary filled
            // here.
            for (int i = 0; i < this.Qualities.Count; i++)
            {
                var q = Qualities[i];
                // Casting to Quality and calling ToString gives the enum member name, or the
                // number as text when q has no member. Every string below is built from it: a name
                // N gives N01, Quality_N, NFlash, Shape_N and Shape_L_N.
                this.QualityDict[q] = ((Quality)q).ToString();
                this.QualityFrontDict[q] = this.QualityDict[q] + "01";
                this.QualityStrDict[q] = "Quality_" + this.QualityDict[q];
                this.QualityFlash[q] = this.QualityDict[q] + "Flash";
                this.QualityShape[q] = "Shape_" + this.QualityDict[q];
                this.QualityLShape[q] = "Shape_L_" + this.QualityDict[q];
                // Stores the position in Qualities, which GetQualityDelta uses to rank two codes.
                // 41 sits at index 14 and 5 at index 18, so 5 ranks above 41.
                this.Quality2Index[q] = i;
            }

            // 英雄，边框
            HeroQualities = new List<int>
            {
                -1, 0, 1, 2, 3,
                41, 42, 43, 44,
                5, 51, 52, 53,
            };
            this.HeroQuality2Index = new Dictionary<int, int>();
            this.HeroQualityStar = new Dictionary<int, int>();
            // Star equals position plus one in HeroQualities. So -1 gets 1 star, 3 gets 5, 41 gets
            // 6 and 53 gets 13.
            var star = 1;
            for (int i = 0, len = HeroQualities.Count; i < len; i++)
            {
                var q = HeroQualities[i];
                this.HeroQuality2Index[q] = i;
                this.HeroQualityStar[q] = star;
                star += 1;
            }
            UnitQualities = new List<int>();
            // Unlike UnitAttrs, no UnitQuality value is skipped here.
            foreach (UnitQuality quality in System.Enum.GetValues(typeof(UnitQuality)))
            {
                UnitQualities.Add((int)quality);
            }
            UnitQualityDict = new Dictionary<int, string>();
            UnitQualityStrDict = new Dictionary<int, string>();
            for (var i = 0; i < this.UnitQualities.Count; i++)
            {
                var q = UnitQualities[i];
                this.UnitQualityDict[q] = ((UnitQuality)q).ToString();
                this.UnitQualityStrDict[q] = "UnitQuality_" + this.UnitQualityDict[q];
            }
            this.UnitShowAttr = new List<int>
            {
                1,
                4, 5,
                6, 7,
                60, 61,
                83, 99
            };
            // 部件类
            this.PartShowAttr = new List<int>
            {
                4, 5, 3,
                83, 60, 61
            };
            // 装备类
            this.ArmorShowAttr = new List<int>
            {
                1, 4, 5,
                6, 7
            };
            this.ArmyShowAttr = new List<int>
            {
                4, 5, 3, 60
            };
            this.TurretShowAttr = new List<int>
            {
                4, 5, 60
            };
            // 单位血量(血条，血值，保护盾)
            this.UnitBloodShowAttr = new List<int> { 58, 65, 66 };

            // 世界树
            this.WorldTreeQualities = new List<int>
            {
                41, 42, 43, 44,
                5, 51, 52, 53
            };
        }

        /// <summary>
        /// Folds any code above 10 to its base tier: 43 becomes 4 and 5 stays 5. GetBaseQuality
        /// does the same.
        /// </summary>
        public int GetStandardQuality(int key)
        {
            if (key > 10) key = key / 10;
            return key;
        }

        /// <summary>
        /// 获取品质名称
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isSame">去除同种族类型的icon</param>
        /// <returns></returns>
        public string GetQuality(int key, bool isSame = true)
        {
            // With isSame false, a sub-tier such as 43 is looked up as it is. A code not in
            // Qualities gives an empty string.
            if (isSame && key > 10) key = key / 10;
            if (this.QualityDict.ContainsKey(key))
            { return this.QualityDict[key]; }
            return string.Empty;
        }

        /// <summary>
        /// 获取品质前景（边框、遮罩）
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isSame">去除同种族类型的icon</param>
        /// <returns></returns>
        public string GetFrontQuality(int key, bool isSame = true)
        {
            if (isSame && key > 10) key /= 10;
            // This second fold only changes anything when isSame is false (or for codes above
            // 610). It sends 61..65 to base 6, while 43 keeps its own entry.
            if (key >= 61) key /= 10;
            if (this.QualityFrontDict.ContainsKey(key))
            { return this.QualityFrontDict[key]; }
            return string.Empty;
        }

        /// <summary>
        /// 获取品质图片
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isSame">去除同种族类型的icon</param>
        /// <returns></returns>
        public string GetQualityImage(int key, bool isSame = true)
        {
            if (isSame && key > 10) key /= 10;
            if (key >= 61) key /= 10;
            if (this.QualityDict.ContainsKey(key))
            { return this.QualityDict[key]; }
            return string.Empty;
        }

        /// <summary>
        /// 获取品质图像名称
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetShapeQuality(int key)
        {
            // Takes the code as given, with no folding, so 43 returns the Shape_ name built for 43
            // itself.
            if (this.QualityShape.ContainsKey(key))
            { return this.QualityShape[key]; }
            return string.Empty;
        }

        /// <summary>
        /// 获取品质大图，目前androd才有，ios图片没有
        /// </summary>
        public string GetLargeShapeQuality(int key)
        {
            if (this.QualityLShape.ContainsKey(key))
            { return this.QualityLShape[key]; }
            return string.Empty;
        }

        /// <summary>
        /// 获取字符串
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isSame">去除同种族类型的icon</param>
        /// <returns></returns>
        public string GetQualityStr(int key, bool isSame = true)
        {
            if (isSame && key > 10) key = key / 10;
            if (this.QualityStrDict.ContainsKey(key))
            { return this.QualityStrDict[key]; }
            return string.Empty;
        }

        public bool IsAuto(TacticsSet tactics)
        {
            return tactics == TacticsSet.AI_FSM || tactics == TacticsSet.BestEfficiency || tactics == TacticsSet.AutoBattle;
        }

        /// <summary>
        /// Returns the entry just before quality in Qualities, so 41 gives 4. The first entry, -1,
        /// gives 0. A code not in the list runs the loop to the end and returns the last entry, 65.
        /// </summary>
        public int GetLastQuality(int quality)
        {
            int last = 0;
            for (int i = 0; i < this.Qualities.Count; i++)
            {
                if (quality == this.Qualities[i]) { break; }
                last = this.Qualities[i];
            }
            return last;
        }

        /// <summary>
        /// Returns the entry just after quality, so 44 gives 5. The last entry, 65, returns itself,
        /// and a code not in the list returns 0.
        /// </summary>
        public int GetNextQuality(int quality)
        {
            int next = 0;
            for (int i = 0; i < this.Qualities.Count; i++)
            {
                if (quality == this.Qualities[i]) { next = this.Qualities.Count > (i + 1) ? this.Qualities[i + 1] : quality; break; }
            }
            return next;
        }

        /// <summary>
        /// Uses the same walk over HeroQualities: 41 gives 3, -1 gives 0, and an unlisted code
        /// gives 53.
        /// </summary>
        public int GetLastHeroQuality(int quality)
        {
            int last = 0;
            for (int i = 0; i < this.HeroQualities.Count; i++)
            {
                if (quality == this.HeroQualities[i]) { break; }
                last = this.HeroQualities[i];
            }
            return last;
        }

        /// <summary>
        /// Over HeroQualities, 44 gives 5, 53 returns 53 itself, and an unlisted code gives 0.
        /// </summary>
        public int GetNextHeroQuality(int quality)
        {
            int next = 0;
            for (int i = 0; i < this.HeroQualities.Count; i++)
            {
                if (quality == this.HeroQualities[i]) { next = this.HeroQualities.Count > (i + 1) ? this.HeroQualities[i + 1] : quality; break; }
            }
            return next;
        }

        /// <summary>
        /// 星级
        /// </summary>
        /// <param name="quality"></param>
        /// <returns></returns>
        public int GetHeroQualityStar(int quality)
        {
            // TryGetValue leaves star at 0 for a quality not in HeroQualities, so 0 means unknown
            // rather than a rank.
            this.HeroQualityStar.TryGetValue(quality, out var star);
            return star;
        }

        /// <summary>
        /// 英雄转换普通
        /// </summary>
        /// <param name="quality"></param>
        /// <returns></returns>
        public int GetBaseQuality(int quality)
        {
            if (quality > 10) quality = quality / 10;
            return quality;
        }

        /// <summary>
        /// 品质index
        /// </summary>
        /// <param name="quality"></param>
        /// <param name="isSame"></param>
        /// <returns></returns>
        public int GetQualityNo(int quality, bool isSame = true)
        {
            // IndexOf returns -1 for a code not in Qualities. Math.Max turns that into 0, which is
            // also the index of -1.
            if (isSame && quality > 10) quality = quality / 10;
            return System.Math.Max(0, this.Qualities.IndexOf(quality));
        }
        /// <summary>
        /// Compares codes as they are, without folding, and throws KeyNotFoundException if either
        /// code is missing from Qualities. For example, GetQualityDelta(5, 41) = 18 - 14 = 4, so
        /// the four comparison helpers below treat 5 as greater.
        /// </summary>
        public int GetQualityDelta(int lhs, int rhs)
        {
            return this.Quality2Index[lhs] - this.Quality2Index[rhs];
        }
        public bool IsQualityGreaterOrEqual(int lhs, int rhs)
        {
            return GetQualityDelta(lhs, rhs) >= 0;
        }
        public bool IsQualityGreater(int lhs, int rhs)
        {
            return GetQualityDelta(lhs, rhs) > 0;
        }
        public bool IsQualitySmaller(int lhs, int rhs)
        {
            return GetQualityDelta(lhs, rhs) < 0;
        }
        public bool IsQualitySmallerOrEqual(int lhs, int rhs)
        {
            return GetQualityDelta(lhs, rhs) <= 0;
        }
        /// <summary>
        /// Maps a 1-based index over NormalRace and then AdvanceRace. Indexes 1..4 give 2, 3, 4, 6;
        /// indexes 5 and 6 give 1 and 5. Anything above 6 gives 30, and 0 or below gives 0.
        /// </summary>
        public int GetRace(int index)
        {
            var race = 0;
            if (index > 0)
            {
                if (NormalRace.Count >= index)
                {
                    race = NormalRace[index - 1];
                }
                else
                {
                    index -= NormalRace.Count;

                    if (AdvanceRace.Count >= index)
                    {
                        race = AdvanceRace[index - 1];
                    }
                    else
                    {
                        race = 30;
                    }
                }
            }
            return race;
        }
        /// <summary>
        /// Does the same walk with AdvanceRace first: 1 gives 1, 2 gives 5, and 3..6 give 2, 3, 4,
        /// 6. Above 6 it returns 0, not 30.
        /// </summary>
        public int GetRaceEx(int index)
        {
            var race = 0;
            if (index > 0)
            {
                if (AdvanceRace.Count >= index)
                {
                    race = AdvanceRace[index - 1];
                }
                else
                {
                    index -= AdvanceRace.Count;

                    if (NormalRace.Count >= index)
                    {
                        race = NormalRace[index - 1];
                    }
                }
            }
            return race;
        }
        /// <summary>
        /// Inverts GetRace, so race 6 gives 4, race 1 gives 5 and race 5 gives 6. Race 30 or any
        /// value of 7 and up returns 30. Zero, negatives and unlisted races return -1.
        /// </summary>
        public int GetRaceIndex(int race)
        {
            if (race <= 0) return -1;
            if (race >= 7 || race == 30) return 30;
            for (var i = 0; i < NormalRace.Count; i++)
            {
                if (NormalRace[i] == race)
                {
                    return i + 1;
                }
            }

            for (var i = 0; i < AdvanceRace.Count; i++)
            {
                if (AdvanceRace[i] == race)
                {
                    return SingleComponent<CollectionUtil>.Instance.NormalRace.Count + i + 1;
                }
            }
            return -1;
        }
        public bool IsDimmingRace(int race)
        {
            // Matches the two values held in AdvanceRace.
            return race == 1 || race == 5;
        }
        public bool IsUnitRaceEqual(UnitRace lhs, UnitRace rhs)
        {
            // Dimming and Common act as group wildcards. Dimming equals any of Dimming, Demigod or
            // Darkin, and Common equals any of Common, Human, Demon, Elf or Machinery; other pairs
            // must match exactly. For example, (Dimming, Darkin) is true and (Dimming, Human) is
            // false.
            if (lhs == UnitRace.Dimming || rhs == UnitRace.Dimming) { return IsDimmingRace(lhs) && IsDimmingRace(rhs); }
            if (lhs == UnitRace.Common || rhs == UnitRace.Common) { return IsCommonRace(lhs) && IsCommonRace(rhs); }
            return lhs == rhs;
        }
        public bool IsDimmingRace(UnitRace race)
        {
            return race == UnitRace.Dimming || race == UnitRace.Demigod || race == UnitRace.Darkin;
        }
        public bool IsCommonRace(UnitRace race)
        {
            return race == UnitRace.Common
                || race == UnitRace.Human
                || race == UnitRace.Demon || race == UnitRace.Elf
                || race == UnitRace.Machinery;
        }
        public UnitRace GetCommonRace(UnitRace race)
        {
            if (race.IsUnitRaceEqual(UnitRace.Dimming)) { return UnitRace.Dimming; }
            return UnitRace.Common;
        }
    }
}
