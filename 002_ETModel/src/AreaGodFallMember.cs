/*
 * Holds the roster of the god-domain mode. Each AreaGodFallMember is a stored entity whose
 * properties read and write numbered keys from p1 to p20 in its data. AreaGodFallMemberContainer
 * creates those entities and also keeps a separate in-memory list, Members, sorted through
 * SortHelper.SortQ with Score as the key. RefreshMembers rebuilds that list from every stored
 * entity and, when asked, resets each member's three enemy slots. AddMember, DelMember and
 * DelRobotMember then keep the list in step as members come and go, while NewMember only creates
 * the stored entity.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 神之领域玩法参与名单
    /// </summary>
    public class AreaGodFallMember : AGameplayEntity
    {
        public string Guid => m_Index;
        
        /// <summary>
        /// 报名状态
        /// </summary>
        public int JoinState
        {
            get => GetInt("p1");
            set => SetInt("p1", value);
        }
        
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
        /// 报名时间
        /// </summary>
        public int Time
        {
            get => GetInt("p4");
            set => SetInt("p4", value);
        }
        
        /// <summary>
        /// 队伍1
        /// </summary>
        public DData Team1
        {
            get => GetData("p5");
            set => SetData("p5", value);
        }
        
        /// <summary>
        /// 队伍2
        /// </summary>
        public DData Team2
        {
            get => GetData("p6");
            set => SetData("p6", value);
        }

        /// <summary>
        /// 队伍3
        /// </summary>
        public DData Team3
        {
            get => GetData("p7");
            set => SetData("p7", value);
        }

        /// <summary>
        /// 敌人1
        /// </summary>
        public DData Enemy1
        {
            get => GetData("p8");
            set => SetData("p8", value);
        }
        
        /// <summary>
        /// 敌人2
        /// </summary>
        public DData Enemy2
        {
            get => GetData("p9");
            set => SetData("p9", value);
        }
        
        /// <summary>
        /// 连胜次数
        /// </summary>
        public int WinStreak
        {
            get => GetInt("p10");
            set => SetInt("p10", value);
        }
        
        /// <summary>
        /// 连败次数
        /// </summary>
        public int LoseStreak
        {
            get => GetInt("p11");
            set => SetInt("p11", value);
        }
        
        /// <summary>
        /// 段位
        /// </summary>
        public int RankMajor
        {
            get => GetInt("p12");
            set => SetInt("p12", value);
        }
        
        /// <summary>
        /// 小段位
        /// </summary>
        public int RankMinor
        {
            get => GetInt("p13");
            set => SetInt("p13", value);
        }
        
        /// <summary>
        /// 上个赛季段位
        /// </summary>
        public int PrevRankMajor
        {
            get => GetInt("p14");
            set => SetInt("p14", value);
        }
        
        /// <summary>
        /// 队伍4
        /// </summary>
        public DData Team4
        {
            // Team4 and Team5 sit at p18 and p19 and Enemy3 at p20; keys p15 to p17 are not read
            // by this class, so a new field needs a key that no other property here uses.
            get => GetData("p18");
            set => SetData("p18", value);
        }
        
        /// <summary>
        /// 队伍5
        /// </summary>
        public DData Team5
        {
            get => GetData("p19");
            set => SetData("p19", value);
        }

        /// <summary>
        /// 敌人3
        /// </summary>
        public DData Enemy3
        {
            get => GetData("p20");
            set => SetData("p20", value);
        }

        public AreaGodFallMember(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }

        /// <summary>
        /// Sort key for the Members list is Score widened to ulong, so a score of 120 gives the key
        /// 120.
        /// </summary>
        public static ulong GetSortScore(AreaGodFallMember member)
        {
            return (ulong) member.Score;
        }
    }

    public class AreaGodFallMemberContainer : AGameplayContainer
    {
        /// <summary>
        /// Key p2 names where this container's entities live within the domain data.
        /// </summary>
        public override string DataKey => "p2";

        /// <summary>
        /// Cached view of the stored members, ordered by GetSortScore; it is not saved and is
        /// rebuilt by RefreshMembers.
        /// </summary>
        public readonly List<AreaGodFallMember> Members = new List<AreaGodFallMember>();
        
        public AreaGodFallMemberContainer(DDomain domain, DData db) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new AreaGodFallMember(this, index, entityDB, isDirty);
        }

        /// <summary>
        /// Empties both the stored entities and the cached list so the two cannot drift apart.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            Members.Clear();
        }

        /// <summary>
        /// Rebuilds Members from all stored entities and sorts once at the end. With init set, each
        /// member's Enemy1, Enemy2 and Enemy3 end up as empty DData: a missing slot gets a new
        /// object and an existing one is cleared in place.
        /// </summary>
        public void RefreshMembers(bool init = false)
        {
            Members.Clear();
            foreach (AreaGodFallMember member in this.Values)
            {
                Members.Add(member);
                if (init)
                {
                    if (member.Enemy1 == null)
                    {
                        member.Enemy1 = new DData();
                    }
                    else
                    {
                        member.Enemy1.Clear();
                    }
                    
                    if (member.Enemy2 == null)
                    {
                        member.Enemy2 = new DData();
                    }
                    else
                    {
                        member.Enemy2.Clear();
                    }
                    
                    if (member.Enemy3 == null)
                    {
                        member.Enemy3 = new DData();
                    }
                    else
                    {
                        member.Enemy3.Clear();
                    }
                }
            }
            // Sorting once after all members are added costs one sort for the whole pass instead
            // of one per member.
            SortHelper.SortQ(Members, AreaGodFallMember.GetSortScore, false);
        }
    
        /// <summary>
        /// Looks up the stored entity by guid; the cast yields null when Query finds nothing or
        /// finds an entity of another type.
        /// </summary>
        public AreaGodFallMember GetMember(string guid)
        {
            return Query(guid) as AreaGodFallMember;
        }

        /// <summary>
        /// Appends the member and re-sorts the whole list, so the order by Score holds after every
        /// single addition.
        /// </summary>
        public void AddMember(AreaGodFallMember member)
        {
            Members.Add(member);
            SortHelper.SortQ(Members, AreaGodFallMember.GetSortScore, false);
        }

        /// <summary>
        /// Removes the member from the cached list only; its stored entity stays in the container,
        /// and the remaining order needs no re-sort.
        /// </summary>
        public void DelMember(AreaGodFallMember member)
        {
            Members.Remove(member);
        }

        /// <summary>
        /// Creates a stored member whose p1 and p2 seed JoinState and Score; it is not put into
        /// Members here, which AddMember or the next RefreshMembers does.
        /// </summary>
        public AreaGodFallMember NewMember(string guid, int joinState, int initScore)
        {
            return New(guid, new DData()
            {
                ["p1"] = joinState,
                ["p2"] = initScore
            }) as AreaGodFallMember;
        }

        /// <summary>
        /// Unlike DelMember, this also deletes the stored entity by its Index, so the member stays
        /// gone after the next RefreshMembers.
        /// </summary>
        public void DelRobotMember(AreaGodFallMember member)
        {
            Members.Remove(member);
            Remove(member.Index);
        }
    }

}
