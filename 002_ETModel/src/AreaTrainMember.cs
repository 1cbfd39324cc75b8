/*
 * Keeps sign-up records for the sacrifice gameplay, where each record is an entity whose fields
 * are stored under keys p1 to p11 through the base getters and setters. The container keeps four
 * caches beside its entities: per-camp counts of human members, a lookup from camp and seat to the
 * seated member, and human and robot sign-up lists. RefreshMembers rebuilds all four from the
 * stored entities. The Add, Del, New and Switch methods then keep them in step one change at a
 * time.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 献祭玩法参与名单
    /// </summary>
    public class AreaTrainMember : AGameplayEntity
    {
        public string Guid => m_Index;
        
        /// <summary>
        /// 阵营
        /// </summary>
        public int Camp
        {
            get => GetInt("p1");
            set => SetInt("p1", value);
        }
        
        /// <summary>
        /// 总分数（相当于积分）
        /// </summary>
        public int Score
        {
            get => GetInt("p2");
            set => SetInt("p2", value);
        }
        
        public long Power
        {
            get => GetLong("p3");
            set => SetLong("p3", value);
        }
        
        /// <summary>
        /// 报名编号
        /// </summary>
        public long Time
        {
            get => GetLong("p4");
            set => SetLong("p4", value);
        }
        
        /// <summary>
        /// 席位
        /// </summary>
        public int Seat
        {
            get => GetInt("p5");
            set => CompareSetInt("p5", value);
        }

        /// <summary>
        /// 技能攻击倍率
        /// </summary>
        public Fix64 Addition
        {
            get => GetFix64("p6", 100);
            set => SetFix64("p6", value, 100);
        }

        /// <summary>
        /// 技能效果翻倍
        /// </summary>
        public bool IsDouble
        {
            get => GetBoolean("p7");
            set => CompareSetBoolean("p7", value);
        }

        /// <summary>
        /// 敌人guid
        /// </summary>
        public List<string> Enemies
        {
            get => GetStringList("p8");
            set => Set("p8", value);
        }
        
        /// <summary>
        /// 超时时间
        /// </summary>
        public long OverTime
        {
            get => GetLong("p9");
            set => SetLong("p9", value);
        }

        /// <summary>
        /// 是否前瞻私人
        /// </summary>
        public bool IsVip
        {
            get => GetBoolean("p10");
            set => CompareSetBoolean("p10", value);
        }
        
        /// <summary>
        /// 增益buff
        /// </summary>
        public DData Buff
        {
            get => GetData("p11");
            set => SetData("p11", value);
        }
        
        /// <summary>
        /// 是否是大佬
        /// </summary>
        public bool IsSenior => Seat > 0;
        
        public AreaTrainMember(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }

        /// <summary>
        /// Orders sign-ups by OverTime once it is set and by the sign-up number Time until then.
        /// For example, Time 7 with OverTime 0 gives 7, while OverTime 900 gives 900.
        /// </summary>
        public static ulong GetSortScore(AreaTrainMember bless)
        {
            if (bless.OverTime == 0)
            {
                return (ulong) bless.Time;
            }

            return (ulong) bless.OverTime;
        }

        /// <summary>
        /// Packs camp into the bits above the low 12 and seat into the low 12. For example, camp 2
        /// and seat 3 give 8192 | 3 = 8195. Keys stay distinct only while seat is below 4096.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int BuildIndex(int camp, int seat)
        {
            return (camp << 12) | seat;
        }
    }

    public class AreaTrainMemberContainer : AGameplayContainer
    {
        public override string DataKey => "p2";

        /// <summary>
        /// Camp number mapped to the count of non-robot members in it.
        /// </summary>
        public readonly Dictionary<int, int> Camps = new Dictionary<int, int>();
        /// <summary>
        /// Seated members keyed by BuildIndex(camp, seat).
        /// </summary>
        public readonly Dictionary<int, AreaTrainMember> Members = new Dictionary<int, AreaTrainMember>(163);
        /// <summary>
        /// Signed-up human members, kept sorted by GetSortScore.
        /// </summary>
        public readonly List<AreaTrainMember> TrainList = new List<AreaTrainMember>(256);
        public readonly List<AreaTrainMember> RobotList = new List<AreaTrainMember>(256);
        
        public AreaTrainMemberContainer(DDomain domain, DData db) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new AreaTrainMember(this, index, entityDB, isDirty);
        }

        /// <summary>
        /// Empties the cached maps and lists together with the base entities, so no cache keeps
        /// members that no longer exist.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            Camps.Clear();
            Members.Clear();
            TrainList.Clear();
            RobotList.Clear();
        }

        /// <summary>
        /// Rebuilds every cache from the stored entities. Only members with Time above zero count
        /// as signed up. Every human member is counted in Camps whether or not it has signed up.
        /// Dictionary.Add throws if two members share a camp and seat.
        /// </summary>
        public void RefreshMembers()
        {
            Camps.Clear();
            Members.Clear();
            TrainList.Clear();
            RobotList.Clear();
            foreach (AreaTrainMember member in this.Values)
            {
                if (!RadixHelper.IsRobot(member.Guid))
                {
                    Camps.AddValue(member.Camp, 1);
                }

                if (member.Time > 0)
                {
                    if (!RadixHelper.IsRobot(member.Guid))
                    {
                        TrainList.Add(member);
                    }
                    else
                    {
                        RobotList.Add(member);
                    }
                    
                    int seat = member.Seat;
                    if (seat > 0)
                    {
                        Members.Add(AreaTrainMember.BuildIndex(member.Camp, seat), member);
                    }
                }
            }
            
            // Sorts once after the loop rather than on every insert.
            SortHelper.SortQ(TrainList, AreaTrainMember.GetSortScore, true);
        }
    
        public AreaTrainMember GetMember(string guid)
        {
            return Query(guid) as AreaTrainMember;
        }

        public AreaTrainMember GetMember(int camp, int seat)
        {
            int index = AreaTrainMember.BuildIndex(camp, seat);
            if (Members.TryGetValue(index, out AreaTrainMember element))
            {
                return element;
            }
            return null;
        }

        /// <summary>
        /// Re-sorts the whole list on each add so TrainList stays ordered. Camps is not touched
        /// here, because NewMember already counted the member.
        /// </summary>
        public void AddMember(AreaTrainMember member)
        {
            TrainList.Add(member);
            SortHelper.SortQ(TrainList, AreaTrainMember.GetSortScore, true);
            int seat = member.Seat;
            if (seat > 0)
            {
                Members.Add(AreaTrainMember.BuildIndex(member.Camp, seat), member);
            }
        }

        /// <summary>
        /// Builds the key from the member's current Camp and Seat, so call it before changing
        /// either. Otherwise the old entry stays in Members.
        /// </summary>
        public void DelMember(AreaTrainMember member)
        {
            TrainList.Remove(member);
            int seat = member.Seat;
            if (seat > 0)
            {
                Members.Remove(AreaTrainMember.BuildIndex(member.Camp, seat));
            }
        }
        
        public void DelMember(int camp, int seat)
        {
            if (seat > 0)
            {
                Members.Remove(AreaTrainMember.BuildIndex(camp, seat));
            }
        }
        
        /// <summary>
        /// Gives the count of camp keys plus one. This matches a new camp only while camps are
        /// numbered from 1 without gaps.
        /// </summary>
        public int GetNextCamp()
        {
            // 阵营计数下一个
            return Camps.Count + 1;
        }

        /// <summary>
        /// Gives 1 when no camp exists yet, so there is always a camp to join.
        /// </summary>
        public int GetCurrCamp()
        {
            int currCamp = Camps.Count;
            if (currCamp == 0)
            {
                currCamp++;
            }
            return currCamp;
        }

        public int GetCampNum(int camp)
        {
            if (Camps.Count > 0)
            {
                // A camp absent from the map has no members yet.
                return Camps.TryGetValue(camp, out int num) ? num : 0;
            }
            return 0;
        }
    
        /// <summary>
        /// Moves one count from the old camp to the new one before overwriting Camp, since the
        /// decrement needs the old value. Members is not re-keyed here.
        /// </summary>
        public void SwitchCamp(AreaTrainMember member, int to)
        {
            Camps.AddValue(member.Camp, -1);
            Camps.AddValue(to, 1);
            member.Camp = to;
        }

        /// <summary>
        /// Counts the new human member in Camps at once. It joins TrainList only later through
        /// AddMember.
        /// </summary>
        public AreaTrainMember NewMember(string guid, int camp)
        {
            var newJoin = New(guid, new DData()
            {
                ["p1"] = camp
            }) as AreaTrainMember;
            Camps.AddValue(camp, 1);
            return newJoin;
        }

        /// <summary>
        /// Robots are left out of Camps, which matches RefreshMembers.
        /// </summary>
        public AreaTrainMember NewRobotMember(string guid, int camp)
        {
            return New(guid, new DData()
            {
                ["p1"] = camp
            }) as AreaTrainMember;
        }

        /// <summary>
        /// Unlike AddMember, this adds to Members even when Seat is zero. A second robot with the
        /// same camp and seat makes Dictionary.Add throw.
        /// </summary>
        public void AddRobotMember(AreaTrainMember member)
        {
            RobotList.Add(member);
            Members.Add(AreaTrainMember.BuildIndex(member.Camp, member.Seat), member);
        }

        /// <summary>
        /// Clears both caches before Remove deletes the entity from the container itself.
        /// </summary>
        public void DelRobotMember(AreaTrainMember member)
        {
            RobotList.Remove(member);
            Members.Remove(AreaTrainMember.BuildIndex(member.Camp, member.Seat));
            Remove(member.Index);
        }
    }

}
