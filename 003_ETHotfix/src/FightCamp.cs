/*
 * Holds the teams of one battle camp and the per-wave team data. Teams are checked for belonging
 * to this camp before they are added or removed. The list can be ordered by each team's CampNo and
 * read by 1-based number through GetTeam. HP and power totals are summed over the current teams,
 * and CheckBehind prunes dead or missing units from each team's behind-unit list while refreshing
 * the living ones. The camp owns its teams: disposing it, or calling ClearTeams, disposes every
 * TeamData.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    using ET = ETModel;

    /// <summary>战斗阵营（我方/敌方）</summary>
    [ET.HideInHierarchy]
    public class FightCamp : BattleComponent
    {
        public BattleCamp Camp { get; private set; } // 当前阵营

        private List<TeamData> m_TeamList;
        private List<ET.DData> m_WaveTeamDbList; // 波次队伍配置
        public int TeamCount { get { return m_TeamList.Count; } }

        protected override void OnAwake()
        {
            this.m_TeamList = new List<TeamData>();
        }

        protected override void OnDisposed()
        {
            for (int i = 0; i < this.m_TeamList.Count; i++)
            {
                this.m_TeamList[i].Dispose();
            }
            this.m_TeamList = null;
            this.m_WaveTeamDbList = null;
        }

        /// <summary>
        /// Returns (current HP, total HP) summed over all teams; both are 0 when the camp has no
        /// team.
        /// </summary>
        public (long, long) GetHp()
        {
            long hp = 0;
            long totalHp = 0;
            for (int i = 0; i < this.m_TeamList.Count; i++)
            {
                (long, long) inst = this.m_TeamList[i].GetHp();
                long _hp = inst.Item1;
                long _totalHp = inst.Item2;
                hp += _hp;
                totalHp += _totalHp;
            }
            return (hp, totalHp);
        }

        /// <summary>获取阵营战力</summary>
        public long GetPower()
        {
            long power = 0;
            for (int i = 0; i < this.m_TeamList.Count; i++)
            {
                power += this.m_TeamList[i].TotalPower;
            }
            return power;
        }

        public ET.DData GetTeamDb(int wave)
        {
            // Wave numbers start at 2, matching what AddTeamDb stamps: the first stored entry is
            // wave 2 at index 0, and the third is wave 4 at index 2. A wave past the end, or
            // having no stored list, gives null.
            int index = wave - 2;
            if (this.m_WaveTeamDbList == null || this.m_WaveTeamDbList.Count <= index) return null;
            return this.m_WaveTeamDbList[index];
        }

        public void AddTeamDb(ET.DData teamDb)
        {
            if (this.m_WaveTeamDbList == null)
            {
                this.m_WaveTeamDbList = new List<ET.DData>();
            }
            // The wave is stamped into the 'team' node as Count + 2 before the entry is added, so
            // list position and wave stay in step. If the node is missing, the entry is stored
            // without a stamp.
            teamDb.QueryData("team")?.SetInt("wave", this.m_WaveTeamDbList.Count + 2);
            this.m_WaveTeamDbList.Add(teamDb);
        }

        public List<ET.DData> GetWaveTeamDbList()
        {
            return m_WaveTeamDbList;
        }


        /// <summary>检查战队</summary>
        private bool CheckTeam(TeamData team)
        {
            if (team == null)
            {
                ET.Log.Error("战斗队伍为空");
                return false;
            }
            // A team from the other camp is rejected here for both AddTeam and RemoveTeam;
            // failures are logged, not thrown.
            if (team.BattleCamp != this.Camp)
            {
                ET.Log.Error($"战斗队伍阵营错误, 战斗阵营: {this.Camp}, 战斗队伍: {team.BattleCamp}");
                return false;
            }
            return true;
        }

        /// <summary>添加战队</summary>
        public void AddTeam(TeamData team)
        {
            if (!this.CheckTeam(team))
            {
                return;
            }

            this.m_TeamList.Add(team);
        }


        /// <summary>移除战队</summary>
        public void RemoveTeam(TeamData team)
        {
            if (!this.CheckTeam(team))
            {
                return;
            }

            this.m_TeamList.Remove(team);
        }

        /// <summary>队伍排序</summary>
        public void SortTeam()
        {
            if (this.m_TeamList.Count <= 1)
            {
                return;
            }
            // The sort key from ScoreSort is built from CampNo alone, so after sorting, GetTeam(1)
            // returns the team at the front of that order.
            ET.SortHelper.SortQ(this.m_TeamList, this.ScoreSort, true);
        }

        private ulong ScoreSort(TeamData team)
        {
            ulong value = 0;
            ET.SortHelper.SetSortValueBits(ref value, 0, 8, team.CampNo, false);
            return value;
        }

        /// <summary>获取指定队伍</summary>
        public TeamData GetTeam(int no)
        {
            // no is 1-based, so 1 maps to index 0; 0, negatives and numbers above the count return
            // null.
            if (no <= 0 || this.m_TeamList.Count < no)
            {
                return null;
            }
            return this.m_TeamList[no - 1];
        }

        /// <summary>获取队伍列表</summary>
        public List<TeamData> GetTeamList()
        {
            return this.m_TeamList;
        }

        /// <summary>清理场上队伍</summary>
        public void ClearTeams()
        {
            for (int i = 0; i < this.m_TeamList.Count; i++)
            {
                this.m_TeamList[i].Dispose();
            }
            this.m_TeamList.Clear();
        }

        /// <summary>检查并修复 总model后面的单位丢失问题</summary>
        public bool CheckBehind()
        {
            bool has = false;
            for (int i = 0; i < this.m_TeamList.Count; i++)
            {
                List<long> behindUnits = this.m_TeamList[i].GetBehindUnits();
                if (behindUnits != null && behindUnits.Count > 0)
                {
                    // Walking backwards lets RemoveAt drop dead or missing ids without skipping
                    // the next entry. The method returns true if any team still has a living
                    // behind unit.
                    for (int j = behindUnits.Count - 1; j >= 0; j--)
                    {
                        SubUnit unit = BattleField.GetUnit(behindUnits[j]);
                        if (unit == null || unit.IsDie)
                        {
                            behindUnits.RemoveAt(j);
                            continue;
                        }
                        has = true;
                        unit.Logic.GetComponent<UnitBehindComponent>()?.RefreshUnits();
                    }
                }
            }

            return has;
        }

        public static FightCamp Create(ET.Component parent, BaseBattleField battleField, BattleCamp camp)
        {
            // Camp is assigned right after creation; CheckTeam compares every team against it.
            FightCamp fight = Create<FightCamp>(battleField, parent);
            fight.Camp = camp;
            return fight;
        }
    }
}
