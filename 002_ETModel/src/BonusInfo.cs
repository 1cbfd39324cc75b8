/*
 * Collects rewards and converts them to and from DData records. BonusInfos merges additions into
 * two lazily created dictionaries, one keyed by ItemType and one by template id, so repeated adds
 * for the same key raise Amount on one BonusInfo instead of adding entries. Export and ToArray
 * flatten both maps, type entries first. BonusInfo is the single entry: Export writes short keys
 * ("num", "id", "s", "t", "p") and Restore reads them back, while Build and BuildMulti read
 * config-style keys with numbered suffixes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 奖励信息组
    /// </summary>
    public class BonusInfos
    {
        /// <summary>
        /// 按类型存放
        /// </summary>
        private Dictionary<ItemType, BonusInfo> m_Type2Bonus = null;
        /// <summary>
        /// 按模板存放
        /// </summary>
        private Dictionary<int, BonusInfo> m_Class2Bonus = null;

        /// <summary>
        /// 创建新的奖励信息组
        /// </summary>
        public static BonusInfos Create()
        {
            return new BonusInfos();
        }
        private BonusInfos() { }

        /// <summary>
        /// Both maps stay null until the first accepted add, so a group whose only adds were
        /// rejected for a bad classId still counts as empty.
        /// </summary>
        public bool IsEmpty => m_Type2Bonus == null && m_Class2Bonus == null;

        /// <summary>
        /// 按模板添加奖励
        /// </summary>
        public void AddToClass(ItemType type, int classId, int amount, long seed = 0)
        {
            // Template ids of 0 or less are logged and dropped, and no dictionary is created for
            // them.
            if (classId <= 0)
            {
                Log.Error($"Bad classId({classId}) of {type} when add to BonusInfos.");
                return;
            }

            if (m_Class2Bonus == null)
                m_Class2Bonus = new Dictionary<int, BonusInfo>();

            BonusInfo b;
            // The first add for a classId creates the entry with the given type and seed; later
            // adds for that id only raise Amount and keep the first type and seed. Example: adding
            // (1001, 5) then (1001, 2) leaves one entry with Amount 7.
            if (!m_Class2Bonus.TryGetValue(classId, out b))
            {
                m_Class2Bonus.Add(classId, BonusInfo.Build(type, amount, classId, seed));
                return;
            }

            // BonusInfo is a class, so this changes the entry stored in the dictionary itself.
            b.Amount += amount;
        }

        /// <summary>
        /// 按模板添加奖励
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BonusInfos AddToClass(int classsId, int amount, long seed = 0)
        {
            // Returns this so calls can be chained, e.g. Create().AddToClass(1001,
            // 5).AddToClass(1002, 1).
            AddToClass(ItemType.None, classsId, amount, seed);
            return this;
        }

        /// <summary>
        /// 按类型添加奖励
        /// </summary>
        public void AddToType(ItemType type, int amount)
        {
            if (m_Type2Bonus == null)
                m_Type2Bonus = new Dictionary<ItemType, BonusInfo>();

            BonusInfo b;
            // Entries built here have ClassId 0, so their exported "id" is 0 and they are told
            // apart only by "t".
            if (!m_Type2Bonus.TryGetValue(type, out b))
            {
                m_Type2Bonus.Add(type, BonusInfo.Build(type, amount));
                return;
            }

            b.Amount += amount;
        }

        /// <summary>
        /// 导出列表
        /// </summary>
        public List<BonusInfo> Export()
        {
            // The list holds the same BonusInfo objects as the dictionaries, so changing one
            // changes this group too; type entries come before template entries.
            List<BonusInfo> array = new List<BonusInfo>();
            if (m_Type2Bonus != null)
                array.AddRange(m_Type2Bonus.Values);
            if (m_Class2Bonus != null)
                array.AddRange(m_Class2Bonus.Values);
            return array;
        }

        /// <summary>
        /// 导出到Bonus[]
        /// </summary>
        public DData[] ToArray()
        {
            // Sizes the array exactly from both maps before filling it.
            int count = 0;
            if (m_Type2Bonus != null)
                count += m_Type2Bonus.Count;
            if (m_Class2Bonus != null)
                count += m_Class2Bonus.Count;

            if (count > 0)
            {
                int index = 0;
                DData[] array = new DData[count];
                if (m_Type2Bonus != null)
                {
                    // The order matches Export(): type entries first, then template entries.
                    foreach (var pair in m_Type2Bonus)
                        array[index++] = pair.Value.Export();
                }
                if (m_Class2Bonus != null)
                {
                    foreach (var pair in m_Class2Bonus)
                        array[index++] = pair.Value.Export();
                }
                return array;
            }
            // An empty group yields the shared zero-length array rather than null.
            return Array.Empty<DData>();
        }

        /// <summary>
        /// 直接返回Bonuses
        /// </summary>
        /// <param name="bonusList">模板ID和数量</param>
        public static DData[] ToBonus(int[] bonusList)
        {
            var bonus = BonusInfos.Create();

            // bonusList is read as (classId, amount) pairs: [1001, 5, 1002, 3, 1001, 2] gives two
            // entries, 1001 with 7 and 1002 with 3. Pairs whose classId is 0 or less are logged
            // and skipped.
            for (int i = 0; i < bonusList.Length; i += 2)
                bonus.AddToClass(bonusList[i], bonusList[i + 1]);

            return bonus.ToArray();
        }

        /// <summary>
        /// 直接返回Bonuses
        /// </summary>
        /// <param name="bonusList">模板ID和数量</param>
        public static List<BonusInfo> ToBonusList(int[] bonusList)
        {
            var bonus = BonusInfos.Create();

            // Uses the same pairing as ToBonus, but returns the BonusInfo objects instead of
            // DData.
            for (int i = 0; i < bonusList.Length; i += 2)
                bonus.AddToClass(bonusList[i], bonusList[i + 1]);

            return bonus.Export();
        }
    }

    /// <summary>
    /// 单个奖励信息
    /// </summary>
    public class BonusInfo
    {
        /// <summary>
        /// 奖励的类型
        /// </summary>
        public ItemType Type;

        /// <summary>
        /// 奖励组
        /// <para>当Type = GiftPackage时，此处是道具类型和数量</para>
        /// </summary>
        public int ClassId;

        /// <summary>
        /// 数量
        /// <para>当Type = GiftPackage时无效</para>
        /// </summary>
        public int Amount;

        /// <summary>
        /// 只对部分活动道具有效
        /// <para>比如：生成控制参数，让一进一出的道具看似相同其实不同</para>
        /// </summary>
        public long Seed;

        /// <summary>
        /// 获得概率
        /// <para>Type = AdItem时此处才会使用，用于表示获取该道具的概率</para>
        /// </summary>
        public float Prop;

        public static BonusInfo Build(int magic, ItemType type, int amount, int classId = 0)
        {
            return new BonusInfo(type, amount, classId);
        }

        /// <summary>
        /// Private, so instances only come from the Build, Restore and Clone factories.
        /// </summary>
        private BonusInfo(ItemType type, int amount, int classId, long seed = 0, float prop = 0) 
        {
            Type = type;
            ClassId = classId;
            Amount = amount;
            Seed = seed;
            Prop = prop;
        }

        /// <summary>
        /// Copies every field into a new instance, so the copy can be changed or merged without
        /// touching the original.
        /// </summary>
        public BonusInfo Clone()
        {
            return new BonusInfo(Type, Amount, ClassId, Seed, Prop);
        }

        /// <summary>
        /// Always writes "num" and "id". "s" and "p" are written only when Seed and Prop are
        /// positive, and "t" only when Type is not ItemType.None. For example, Build(ItemType.None,
        /// 3, 1001) exports just num=3 and id=1001.
        /// </summary>
        public DData Export()
        {
            DData data = new DData();
            data.Set("num", Amount);
            data.Set("id", ClassId);
            if (Seed > 0)
                data.Set("s", Seed);
            if (Type != ItemType.None)
                data.Set("t", Type);
            if (Prop > 0)
                data.Set("p", Prop);
            return data;
        }

        /// <summary>
        /// The text shows the exported DData form, so it uses the short keys.
        /// </summary>
        public override string ToString()
        {
            return Export().ToString();
        }

        public static BonusInfo Build(ItemType type, int amount, int classId = 0, long seed = 0, float prop = 0)
        {
            return new BonusInfo(type, amount, classId, seed, prop);
        }

        public static BonusInfo Build(int classId, int amount, long seed, float prop)
        {
            return new BonusInfo(ItemType.None, amount, classId, seed, prop);
        }

        public static BonusInfo Build(int classId, int amount, long seed = 0)
        {
            return new BonusInfo(ItemType.None, amount, classId, seed, 0);
        }

        /// <summary>
        /// Reads one bonus from a config row using the long key names; missing amount, id, seed and
        /// prop fall back to 0.
        /// </summary>
        public static BonusInfo Build(DData data, string ktype = "BonusType", string kamount = "BonusNum", string kclassId = "BonusId", string kseed = "Seed", string kprop = "BonusProp")
        {
            return new BonusInfo(
                data.QueryEnum<ItemType>(ktype),
                data.QueryInt(kamount, 0),
                data.QueryInt(kclassId, 0),
                data.QueryLong(kseed, 0),
                data.QueryFloat(kprop, 0));
        }

        public static List<BonusInfo> BuildMulti(DData data, string ktype = "BonusType", string kamount = "BonusNum", string kclassId = "BonusId", string kseed = "Seed", string kprop = "BonusProp", string from = null)
        {
            List<BonusInfo> bonuses = new List<BonusInfo>();
            // Indexes start at 1, so with the default names the keys read are BonusNum1,
            // BonusType1, BonusId1 and so on.
            int index = 0;
            while (true)
            {
                index++;
                string amountKey = kamount + index.ToString();
                // The loop ends at the first missing amount key, so if BonusNum3 is absent then
                // BonusNum4 and later are never read, even if present.
                if (!data.ContainsKey(amountKey))
                    break;

                int amount = data.QueryInt(amountKey, 0);
                // A non-positive amount is logged with the from label and that index is skipped,
                // but reading goes on with the next index.
                if (amount <= 0)
                {
                    Log.Error($"【{from}】奖励数量必须大于0：{data}");
                    continue;
                }

                ItemType type = data.QueryEnum<ItemType>(ktype + index.ToString());
                int classId = data.QueryInt(kclassId + index.ToString(), 0);
                // An entry needs either a positive template id or a type other than None; one with
                // neither is logged and skipped.
                if (classId <= 0 && type == ItemType.None)
                {
                    Log.Error($"【{from}】奖励类型和奖励ID不能同时为空：{data}");
                    continue;
                }

                long seed = data.QueryLong(kseed + index.ToString(), 0);
                float prop = data.QueryFloat(kprop + index.ToString(), 0);
                bonuses.Add(Build(type, amount, classId, seed, prop));
            }
            return bonuses;
        }

        /// <summary>
        /// Inverse of Export(): reads the short keys "t", "num", "id", "s" and "p", with 0 for any
        /// missing number.
        /// </summary>
        public static BonusInfo Restore(DData data)
        {
            return new BonusInfo(
                data.QueryEnum<ItemType>("t"),
                data.QueryInt("num", 0),
                data.QueryInt("id", 0),
                data.QueryLong("s", 0),
                data.QueryFloat("p", 0));
        }

        public static List<BonusInfo> Restore(IList<DData> list)
        {
            // Null or empty input is logged as an error and gives null, not an empty list.
            if (list == null || list.Count == 0)
            {
                Log.Error("Bad bonus datas to restore.");
                return null;
            }

            var bonuses = new List<BonusInfo>(list.Count);
            foreach (var data in list)
            {
                bonuses.Add(BonusInfo.Restore(data));
            }
            return bonuses;
        }

        public static DData[] Export(IList<BonusInfo> list, string from = null)
        {
            // Null or empty input gives null rather than an empty array, and unlike Restore
            // nothing is logged.
            if (list == null || list.Count == 0)
                return null;

            int count = list.Count;
            var data = new DData[count];
            for (int i = 0; i < count; i++)
                data[i] = list[i].Export();
            return data; 
        }

        public static DData[] Export(int classId, int amount, IList<BonusInfo> list, string from = null)
        {
            // The given (classId, amount) pair always becomes element 0, followed by the list in
            // order; with no list the result has exactly one element.
            if (list == null || list.Count == 0)
                return new[] { Export(classId, amount) };

            int count = list.Count;
            var data = new DData[count + 1];
            data[0] = Export(classId, amount);
            for (int i = 0; i < count; i++)
                data[i + 1] = list[i].Export();
            return data;
        }

        public static DData[] Export(BonusInfo bonus)
        {
            return new[] { bonus.Export() };
        }

        public static DData[] Export(int[] bonusList, string from = null)
        {
            // Reads pairs two at a time, e.g. [1001, 5, 1002, 3] gives the records {id 1001, num
            // 5} and {id 1002, num 3}. Unlike ToBonus, duplicates are not merged and ids are not
            // checked.
            int count = bonusList.Length / 2;
            var bonuses = new DData[count];
            int index = 0;
            for (int i = 0, C = bonusList.Length; i < C; i += 2)
                bonuses[index++] = new DData("id", bonusList[i], "num", bonusList[i + 1]);
            return bonuses;
        }

        public static DData[] Export(int[] classIds, int[] nums, string from = null)
        {
            if (classIds == null || nums == null)
                return null;

            // The length comes from classIds, and nums is read at the same positions, so nums
            // needs at least as many entries.
            int count = classIds.Length;
            var bonuses = new DData[count];
            for (int i = 0, C = classIds.Length; i < C; i++)
                bonuses[i] = new DData("id", classIds[i], "num", nums[i]);
            return bonuses;
        }

        public static DData Export(int classId, int num)
        {
            return new DData("id", classId, "num", num);
        }

        /// <summary>
        /// Same as Export(classId, num), plus the seed under "s", written even when it is 0.
        /// </summary>
        public static DData Export(int classId, int num, int seed)
        {
            return new DData("id", classId, "num", num, "s", seed);
        }
    }
}
