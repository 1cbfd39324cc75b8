/*
 * Holds reward items and collections of them, built from pooled RewardInfo objects. RewardInfo
 * factories fill a pooled instance as a stack, an item with an instance id, a rate entry or a
 * piece of equipment. Restore and Export move an item to and from DData using the keys ID, Num,
 * IID, Star, Level and MType. RewardInfos sends items whose magic type is ExtraBonus or PropDrop
 * to ExtRewards and all others to Rewards, and it merges repeated items by adding their Num.
 * Export with dispose, Clear and Dispose each call Dispose on every contained RewardInfo, so an
 * item stored in the collection belongs to it.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    ///  奖励物品信息
    /// </summary>
    public class RewardInfo: Pool<RewardInfo>
    {
        /// <summary>
        /// Instance id. A value above zero makes RewardInfos key the item by this id instead of by
        /// Id, and Export writes it only when it is nonzero.
        /// </summary>
        public long IID;
        /// <summary>
        /// 模板ID
        /// </summary>
        public int Id;
        /// <summary>
        /// 数量
        /// </summary>
        public long Num;
        /// <summary>
        /// 魔法类型
        /// </summary>
        public int MagicType;
        /// <summary>
        /// 星级
        /// </summary>
        public int Star;
        /// <summary>
        /// 等级
        /// </summary>
        public int Level;

        /// <summary>
        /// 概率
        /// </summary>
        public int Rate;

        /// <summary>
        /// 品质
        /// </summary>
        public int Quality;

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// 创建物品
        /// </summary>
        public static RewardInfo Create(long iid, int id, long num, int magicType)
        {
            RewardInfo info = Pool<RewardInfo>.Take(true);
            info.IID = iid;
            info.Id = id;
            info.Num = num;
            info.MagicType = magicType;
            info.Star = 0;
            info.Level = 0;
            info.Init();

            return info;
        }

        /// <summary>
        /// Same as the four-argument Create, but this one also stores a rate.
        /// </summary>
        public static RewardInfo Create(long iid, int id, long num, int magicType,int rate)
        {
            RewardInfo info = Pool<RewardInfo>.Take(true);
            info.IID = iid;
            info.Id = id;
            info.Num = num;
            info.MagicType = magicType;
            info.Rate = rate;
            info.Star = 0;
            info.Level = 0;
            info.Init();

            return info;
        }

        /// <summary>
        /// 创建物品
        /// </summary>
        public static RewardInfo Create(int id, long num, int magicType = 0)
        {
            RewardInfo info = Pool<RewardInfo>.Take(true);
            // Rate and Quality are not reset here, so a pooled instance may keep old values.
            info.IID = 0;
            info.Id = id;
            info.Num = num;
            info.MagicType = magicType;
            info.Level = 0;            
            info.Star = 0;
            info.Init();
            return info;
        }

        /// <summary>
        /// 创建物品
        /// </summary>
        public static RewardInfo CreateRate(int id, int rate)
        {
            // Num is zero here, so RewardInfos.Export would skip this entry if it were added to a
            // collection.
            RewardInfo info = Pool<RewardInfo>.Take(true);
            info.IID = 0;
            info.Id = id;
            info.Num = 0;
            info.Rate = rate;
            info.MagicType = 0;
            info.Level = 0;
            info.Star = 0;
            info.Init();
            return info;
        }

        /// <summary>
        /// 创建装备
        /// </summary>
        public static RewardInfo CreateEquip(long iid, int id, int star, int level,int magicType=0)
        {
            RewardInfo info = Pool<RewardInfo>.Take(true);
            info.IID = iid;
            info.Id = id;
            // Equipment is always a single piece and carries no rate.
            info.Num = 1;
            info.Rate = 0;
            info.Star = star;
            info.Level = level;
            // MagicType comes from the magicType argument.
            info.MagicType = magicType;
            info.Init();

            return info;
        }

        /// <summary>
        /// 从数据库恢复
        /// </summary>
        public static RewardInfo Restore(DData data)
        {
            RewardInfo info = Pool<RewardInfo>.Take(true);
            // Any field missing from data falls back to 0. Rate and Quality are not read from
            // data.
            info.IID = data.QueryLong("IID", 0);
            info.Id = data.QueryInt("ID", 0);
            info.Num = data.QueryLong("Num", 0);
            info.Star = data.QueryInt("Star", 0);
            info.Level = data.QueryInt("Level", 0);
            info.MagicType = data.QueryInt("MType", 0);

            info.Init();
            return info;
        }

        /// <summary>
        /// 导出给客户端
        /// </summary>
        public DData Export()
        {
            // ID and Num are always written, and the other fields only when nonzero. Restore reads
            // a missing field as the same 0, so a plain stack exports as just ID and Num.
            var data = new DData("ID", Id, "Num", Num);
            if (IID != 0)
                data.Set("IID", IID);
            if (Star != 0)
                data.Set("Star", Star);
            if (Level != 0)
                data.Set("Level", Level);
            if (MagicType != 0)
                data.Set("MType", MagicType);

            return data;
        }

        private void Init()
        {
        }
    }

    /// <summary>
    /// 奖励物品列表
    /// <para>使用分区模式是为了迎合客户端位置奖励感觉</para>
    /// </summary>
    public class RewardInfos
    {
        /// <summary>
        /// 正常奖励
        /// </summary>
        public Dictionary<long, RewardInfo> Rewards = null;

        /// <summary>
        /// 特殊奖励
        /// <para>特指不能和正常奖励合并的奖励，主要指随机类道具</para>
        /// </summary>
        public Dictionary<long, RewardInfo> ExtRewards = null;

        /// <summary>
        /// Both dictionaries must be non-null, which holds from construction until Dispose.
        /// </summary>
        public int Count => Rewards.Count + ExtRewards.Count;

        public RewardInfos()
        {
            Rewards = new Dictionary<long, RewardInfo>();
            ExtRewards = new Dictionary<long, RewardInfo>();
        }

        public long GetAmount(int classId)
        {
            long amount = 0;
            // Entries are looked up with classId as the key, so only items stored by class id (IID
            // not above zero) count. For example, 3 in Rewards and 2 in ExtRewards under the same
            // id give 5.
            var info = Rewards.GetValue(classId);
            if (info != null)
                amount += info.Num;

            info = ExtRewards.GetValue(classId);
            if (info != null)
                amount += info.Num;

            return amount;
        }

        /// <summary>
        /// 唯一物品奖励
        /// </summary>
        public void Add(long iid, int classId, long num, int magicType = 0)
        {
            // A zero amount adds nothing and creates no entry. Negative amounts go through and
            // reduce an existing stack.
            if (num == 0)
                return;

            var dict = GetRewardDict(magicType);
            // Items are keyed by instance id, so a second Add with the same iid only grows Num and
            // keeps the first classId and magicType.
            if (dict.ContainsKey(iid))
                dict[iid].Num += num;
            else
                dict.Add(iid, RewardInfo.Create(iid, classId, num, magicType));
        }

        /// <summary>
        /// 普通物品奖励
        /// </summary>
        public void Add(int classId, long num, int magicType = 0)
        {
            if (num == 0)
                return;

            var dict = GetRewardDict(magicType);
            // Repeated adds of one class merge: Add(1001, 2) then Add(1001, 3) leaves one entry
            // with Num 5.
            if (dict.ContainsKey(classId))
            {
                dict[classId].Num += num;
            }
            else
            {
                dict.Add(classId, RewardInfo.Create(classId, num, magicType));
            }
        }

        /// <summary>
        /// 添加物品接口
        /// </summary>
        public void Add(RewardInfo info)
        {
            var dict = GetRewardDict(info.MagicType);
            // An info with an instance id is inserted directly, so Dictionary.Add throws if that
            // IID is already in the chosen dictionary.
            if (info.IID > 0)
            {
                dict.Add(info.IID, info);
            }
            else
            {
                // When merging, only Num is taken from info, and the collection does not keep the
                // object that was passed in.
                if (dict.ContainsKey(info.Id))
                    dict[info.Id].Num += info.Num;
                else
                    dict.Add(info.Id, info);
            }
        }

        /// <summary>
        /// The entry is removed without calling Dispose. magicType must match the value used when
        /// adding, because it selects the dictionary.
        /// </summary>
        public void Remove(long iid, int magicType)
        {
            var dict = GetRewardDict(magicType);
            dict.Remove(iid);
        }

        private Dictionary<long, RewardInfo> GetRewardDict(int magicType)
        {
            // ExtRewards holds the magic types that are kept apart from normal rewards.
            if (magicType == MagicType.ExtraBonus || magicType == MagicType.PropDrop)
                return ExtRewards;

            return Rewards;
        }

        /// <summary>
        /// Unlike the overload below, this one disposes by default, so the collection is empty
        /// after the call.
        /// </summary>
        public DData Export(bool dispose = true)
        {
            DData data = new DData();
            Export(data, dispose);
            return data;
        }

        /// <summary>
        /// 导出给客户端
        /// </summary>
        public void Export(DData result, bool dispose = false)
        {
            // Whatever result held before is cleared first.
            result.Clear();
            foreach (KeyValuePair<long, RewardInfo> pair in this.Rewards)
            {
                // Entries whose Num has dropped to zero or below are left out of result, but they
                // are still disposed when dispose is set.
                if (pair.Value.Num > 0)
                    result.Add(pair.Key.UID(), pair.Value.Export());

                if (dispose)
                    pair.Value.Dispose();
            }

            foreach (var pair in this.ExtRewards)
            {
                if (pair.Value.Num > 0)
                    result.Add(pair.Value.IID > 0 ? pair.Value.IID.UID() : IdGenerater.GenerateId().UID(), pair.Value.Export());

                if (dispose)
                    pair.Value.Dispose();
            }

            if (dispose)
            {
                // Clearing after disposal keeps disposed items from being reached again through
                // the dictionaries.
                Rewards.Clear();
                ExtRewards.Clear();
            }
        }

        public static RewardInfos Restore(DData data)
        {
            var rewards = new RewardInfos();
            rewards.Import(data);
            return rewards;
        }

        public static RewardInfos Restore(string data)
        {
            var rewards = new RewardInfos();
            rewards.Import(new DData(data));
            return rewards;
        }

        public void Import(DData data)
        {
            if (data != null && data.Count > 0)
            {
                foreach (var pair in data)
                {
                    var info = pair.Value as DData;
                    // Entries are keyed by IID when it is above zero and by ID otherwise, as in
                    // Add. An incoming entry whose key already exists only adds its Num.
                    long iid = info.QueryLong("IID", 0);
                    int id = info.QueryInt("ID", 0);
                    int magicType = info.QueryInt("MType", 0);
                    long num = info.QueryLong("Num", 0);

                    var dict = GetRewardDict(magicType);
                    long key = iid > 0 ? iid : id;
                    if (dict.ContainsKey(key))
                        dict[key].Num += num;
                    else
                        dict.Add(key, RewardInfo.Restore(info));
                }
            }
        }

        public void Clear()
        {
            foreach (var pair in this.Rewards)
            {
                pair.Value.Dispose();
            }

            foreach (var pair in this.ExtRewards)
            {
                pair.Value.Dispose();
            }

            // Unlike Dispose, the dictionaries are kept, so the collection can be filled again.
            this.Rewards.Clear();
            this.ExtRewards.Clear();
        }

        public void Dispose()
        {
            foreach (var pair in this.Rewards)
            {
                pair.Value.Dispose();
            }

            foreach (var pair in this.ExtRewards)
            {
                pair.Value.Dispose();
            }

            // After this, Count, Add and Export would reach null dictionaries, so the instance
            // must not be used again.
            Rewards = null;
            ExtRewards = null;
        }
    }
}
