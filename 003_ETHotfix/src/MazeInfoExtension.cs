/*
 * Manages one maze run: resetting its state, laying out a 4 by 9 grid of nodes, deciding which
 * nodes may be clicked, building player and enemy team data for battles, and rolling shop items
 * and fragment ("remains") rewards. RefreshData draws a new RandomSeed, registers the player's
 * battle team in the shared MatchTeamComponent pool under BaseTeamIndex, then runs RefreshNodes
 * and InitUnitData. RefreshDataEx keeps the seed, removes that pool entry, clears the nodes and
 * reruns only InitUnitData. Node ids encode position as row*10+column, so orthogonal neighbours
 * are ±10 and ±1. The random draws use a RandomX seeded from RandomSeed, combined with the storey
 * or node id where those are added.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    public static class MazeInfoExtension
    {
        /// <summary>
        /// 刷新迷宫数据
        /// </summary>
        /// <param name="self"></param>
        /// <param name="player"></param>
        /// <returns></returns>
        public static async ETTask RefreshData(this MazeInfo self, Player player)
        {
            // The maze team must exist before CopyFromPve fills it on the next step. The team
            // number comes from TeamConfig for TeamType.Maze.
            if (self.Domain.GetTeam(TeamType.Maze) == null)
            {
                self.Domain.Teams.Create(TeamConfig.GetTeam(TeamType.Maze));
            }
            //拷贝当前推图队伍
            player.Role.Teams.CopyFromPve(TeamConfig.GetTeam(TeamType.Maze));
            //判断是否有召唤兽
            List<UnitEns> ensList = player.SpecialUnit.GetUnitEnsList(UnitEnsType.Maze);
            // GetUnitEnsList can yield null when the player has no maze summons, so the loop only
            // runs on a real list.
            if (ensList != null)
            {
                //删除所有召唤数据
                foreach (var ens in ensList)
                {
                    player.RemoveSpecialUnit(ens.IID, "迷宫");
                }
            }

            // A fresh seed from IdGenerater changes everything later seeded from RandomSeed: the
            // node layout, the nine offered heroes, the shop items and the fragment rolls.
            self.RandomSeed = IdGenerater.GenerateId();
            // CheckTimeOver measures the run's lifetime from this day-start value.
            self.RefreshTime = DateMgr.Game.GetDayStartTime();
            self.InChapter = player.Profile.BattleChapter;
            // InStorey is 1-based: RefreshNodes and GetBattleLevel index per-storey arrays with
            // InStorey - 1, so storey 1 reads entry 0.
            self.InStorey = 1;
            // With EnemyData null, CreateBattleTeamEx finds no HP record for any monster and keeps
            // every monster in a maze slot.
            self.EnemyData = null;
            // An empty PlayerData makes BuildPlayerData return an empty DData rather than null.
            self.PlayerData = new DData();
            self.IsWin = false;
            self.RewardData = new DData();
            self.NoBattleData = new DData();
            self.DieData = new DData();
            // Remains holds the fragment ids already owned. GetRemainsList excludes them from new
            // draws and GetRemainsPower sums their bonus.
            self.Remains = new List<int>();
            self.WinCureRemains = new List<int>();
            self.BattleBuffCount = 0;
            self.SetBoolean("p28", false);
            self.ClearBoxRecord();
            // MaxPower is captured here and passed to GetPlayerBattleTeam below.
            self.MaxPower = self.Domain.MaxPower;
            // For example, a Domain.Guid of 123 gives "Maze_123", the key of the player's team in
            // the shared match pool.
            self.BaseTeamIndex = $"Maze_{self.Domain.Guid}";
            // This is the only await. Every field above is already reset before control can leave
            // the method.
            DData teamData = await self.Domain.Player.GetPlayerBattleTeam(self.MaxPower);
            // AddOrReplace overwrites any team left under the same key by an earlier refresh
            // instead of adding a duplicate.
            MathTeamSystem.AddOrReplace(SingleComponent<MatchTeamComponent>.Instance, teamData, self.BaseTeamIndex);
            // RefreshNodes reads the new RandomSeed and InStorey, so it must run after both are
            // set. It also resets InNode and the battle and box counters.
            RefreshNodes(self);
            // InitUnitData seeds from RandomSeed as well, so it comes after the new seed is drawn.
            InitUnitData(self);
        }

        /// <summary>
        /// 刷新迷宫数据   保持randomseed不变
        /// </summary>
        /// <param name="self"></param>
        /// <param name="player"></param>
        public static void RefreshDataEx(this MazeInfo self, Player player)
        {
            // Ensures the maze team exists. Unlike RefreshData, this method does not copy the PVE
            // team into it.
            if (self.Domain.GetTeam(TeamType.Maze) == null)
            {
                self.Domain.Teams.Create(TeamConfig.GetTeam(TeamType.Maze));
            }
            //判断是否有召唤兽
            List<UnitEns> ensList = player.SpecialUnit.GetUnitEnsList(UnitEnsType.Maze);
            if (ensList != null)
            {
                //删除所有召唤数据
                foreach (var ens in ensList)
                {
                    player.RemoveSpecialUnit(ens.IID, "迷宫");
                }
            }
            // RandomSeed is not reassigned here, so every draw seeded from it behaves as before
            // this reset.
            self.RefreshTime = DateMgr.Game.GetDayStartTime();
            self.InChapter = player.Profile.BattleChapter;
            self.InStorey = 1;
            self.EnemyData = null;
            self.PlayerData = new DData();
            self.IsWin = false;
            self.RewardData = new DData();
            self.NoBattleData = new DData();
            self.DieData = new DData();
            self.Remains = new List<int>();
            self.WinCureRemains = new List<int>();
            self.BattleBuffCount = 0;
            self.SetBoolean("p28", false);
            self.ClearBoxRecord();
            self.MaxPower = self.Domain.MaxPower;
            self.BaseTeamIndex = $"Maze_{self.Domain.Guid}";
            // The player's pooled team is removed and no new one is registered in this method.
            MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance, self.BaseTeamIndex);
            // Before the nodes are dropped, the pooled teams of Elite or Boss nodes still in the
            // Boss state are removed from the shared pool by their TeamIndex.
            if (self.Domain.MazeNodeContainer != null && self.Domain.MazeNodeContainer.Count > 0)
            {
                // PlayerData 已经在初始化是赋值，此处只需要替换npc的teamData
                foreach (MazeNodeEns ens in self.Domain.MazeNodeContainer.Values)
                {
                    if (ens.NodeType == (int)MazeNodeType.Elite || ens.NodeType == (int)MazeNodeType.Boss)
                    {
                        if (ens.NodeState == (int)MazeNodeState.Boss)
                        {
                            MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance, ens.TeamIndex);
                        }
                    }
                }
            }
            // RefreshNodes is not called afterwards, so the node container is left empty when this
            // method returns.
            self.Domain.MazeNodeContainer.Clear();
            self.InNode = (int)MazeNodes.Start;
            self.BattleCount1 = 0;
            self.BattleCount2 = 0;
            // These are the same reset values RefreshNodes applies.
            self.BattleProb = 3;
            self.BoxCount = 0;
            // Because the seed is kept, InitUnitData draws from the same seed as before; the
            // chosen heroes can still change if the unit list or team has changed.
            self.InitUnitData();
        }

        /// <summary>
        /// 刷新正常节点
        /// </summary>
        public static void RefreshNodes(this MazeInfo self)
        {
            // Releases the pooled enemy teams of the previous layout (Elite or Boss nodes in the
            // Boss state) before the container is cleared and refilled.
            if (self.Domain.MazeNodeContainer != null && self.Domain.MazeNodeContainer.Count > 0)
            {
                // PlayerData 已经在初始化是赋值，此处只需要替换npc的teamData
                foreach (MazeNodeEns ens in self.Domain.MazeNodeContainer.Values)
                {
                    if (ens.NodeType == (int)MazeNodeType.Elite || ens.NodeType == (int)MazeNodeType.Boss)
                    {
                        if (ens.NodeState == (int)MazeNodeState.Boss)
                        {
                            MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance, ens.TeamIndex);
                        }
                    }
                }
            }
            self.Domain.MazeNodeContainer.Clear();
            self.InNode = (int)MazeNodes.Start;
            self.BattleCount1 = 0;
            self.BattleCount2 = 0;
            self.BattleProb = 3;
            self.BoxCount = 0;
            // The grid is 4 rows by 9 columns, giving ids 11–19, 21–29, 31–39 and 41–49. No id
            // ends in 0, so the ±1 neighbour checks elsewhere never step from one row into
            // another.
            int row = 4;//行数
            int col = 9;//列数

            // The per-storey counts for altars, shops and hospitals come from config arrays
            // indexed by InStorey - 1. InStorey must be at least 1 and within each array's length.
            int pubNum = CommonConfig.MazePubNum[self.InStorey - 1];
            int shopNum = CommonConfig.MazeShopNum[self.InStorey - 1];
            int hospitalNum = CommonConfig.MazeHospitalNum[self.InStorey - 1];
            // Seeding with RandomSeed + InStorey gives each storey its own layout, while the same
            // seed and storey always lead to the same draws.
            using (RandomX random = RandomX.Get(self.RandomSeed + self.InStorey))
            {
                List<int> randomAll = new List<int>();
                // Local helper: picks one id from the given column group with the captured random,
                // removes it from that group and from randomAll, and creates a Reward node in the
                // Boss state there.
                void addRondomReword(List<int> list)
                {
                    int id = random.SelectItem(list);
                    randomAll.Remove(id);
                    list.Remove(id);
                    self.Domain.MazeNodeContainer.New(id.ToString(), new DData() { { "t", (int)MazeNodeType.Reward }, { "s", (int)MazeNodeState.Boss } });
                }

                //开始随机
                List<int> col1 = new List<int>();
                // Columns are grouped: col1 is column 1 (4 ids), col2random columns 2–3,
                // col3random 4–5, col4random 6–7, and col5random 8–9 (8 ids each).
                List<int> col2random = new List<int>();
                List<int> col3random = new List<int>();
                List<int> col4random = new List<int>();
                List<int> col5random = new List<int>();

                for (int i = 1; i <= row; i++)
                {
                    for (int j = 1; j <= col; j++)
                    {
                        // For example, row 3, column 5 gives id 35, which is added to randomAll
                        // and to col3random.
                        int index = i * 10 + j;
                        randomAll.Add(index);
                        if (j == 1)
                        {
                            col1.Add(index);
                            continue;
                        }
                        if (j == 2 || j == 3)
                        {
                            col2random.Add(index);
                            continue;
                        }
                        if (j == 4 || j == 5)
                        {
                            col3random.Add(index);
                            continue;
                        }
                        if (j == 6 || j == 7)
                        {
                            col4random.Add(index);
                            continue;
                        }
                        if (j == 8 || j == 9)
                        {
                            col5random.Add(index);
                            continue;
                        }
                    }
                }
                //优先出生点
                self.Domain.MazeNodeContainer.New(((int)MazeNodes.Start).ToString(), new DData() { { "t", (int)MazeNodeType.Start }, { "s", (int)MazeNodeState.Done } });
                // The Start id is removed from randomAll and col1 so no later step assigns another
                // node type to it.
                randomAll.Remove((int)MazeNodes.Start);
                col1.Remove((int)MazeNodes.Start);
                // A hospitalNum of 1 places only Hospital; 2 also places Hospital2. Both fixed ids
                // are removed from randomAll and col5random.
                if (hospitalNum > 0)
                {
                    self.Domain.MazeNodeContainer.New(((int)MazeNodes.Hospital).ToString(), new DData() { { "t", (int)MazeNodeType.Hospital }, { "s", (int)MazeNodeState.Undone } });
                    randomAll.Remove((int)MazeNodes.Hospital);
                    col5random.Remove((int)MazeNodes.Hospital);
                }
                if (hospitalNum == 2)
                {
                    self.Domain.MazeNodeContainer.New(((int)MazeNodes.Hospital2).ToString(), new DData() { { "t", (int)MazeNodeType.Hospital }, { "s", (int)MazeNodeState.Undone } });
                    randomAll.Remove((int)MazeNodes.Hospital2);
                    col5random.Remove((int)MazeNodes.Hospital2);
                }

                //奖励节点
                addRondomReword(col2random);
                addRondomReword(col3random);
                addRondomReword(col4random);
                addRondomReword(col5random);

                //事件节点
                List<int> rondomList = new List<int>();
                // Places two more Reward/Boss nodes. Each pass only draws from groups that still
                // have more than their minimum: col1 needs more than 1, the others more than 6.
                // For example, col2random starts with 8 and drops to 7 after its reward, so it
                // qualifies on the first pass; if it is picked again it drops to 6 and is left out
                // of the second pass.
                for (int i = 0; i < 2; i++)
                {
                    rondomList.Clear();
                    checkRondomList(col1, rondomList, 1);
                    checkRondomList(col2random, rondomList, 6);
                    checkRondomList(col3random, rondomList, 6);
                    checkRondomList(col4random, rondomList, 6);
                    checkRondomList(col5random, rondomList, 6);

                    // The chosen id may come from any group, so it is removed from all five groups
                    // and from randomAll.
                    int index = random.SelectItem(rondomList);
                    col1.Remove(index);
                    col2random.Remove(index);
                    col3random.Remove(index);
                    col4random.Remove(index);
                    col5random.Remove(index);
                    randomAll.Remove(index);
                    self.Domain.MazeNodeContainer.New(index.ToString(), new DData() { { "t", (int)MazeNodeType.Reward }, { "s", (int)MazeNodeState.Boss } });
                }
                // Local function declared after its first use, which C# allows. It appends the
                // whole group only when its count exceeds min.
                void checkRondomList(List<int> list, List<int> target, int min)
                {
                    if (list.Count > min)
                    {
                        foreach (int item in list)
                        {
                            target.Add(item);
                        }
                    }
                }

                //职业以及奖励节点
                List<int> anbyList = new List<int>();
                // Altar and shop candidates come from col1 through col4 only, so these node types
                // never land in columns 8–9.
                void checkJobMarkeList(List<int> list, List<int> target)
                {
                    foreach (int item in list)
                    {
                        target.Add(item);
                    }
                }

                checkJobMarkeList(col1, anbyList);
                checkJobMarkeList(col2random, anbyList);
                checkJobMarkeList(col3random, anbyList);
                checkJobMarkeList(col4random, anbyList);
                // Each chosen altar id is also removed from anbyList, so the shop draw below
                // cannot pick the same cell.
                List<int> pubids = random.SelectItems(anbyList, pubNum);
                foreach (int pid in pubids)
                {
                    randomAll.Remove(pid);
                    col1.Remove(pid);
                    col2random.Remove(pid);
                    col3random.Remove(pid);
                    col4random.Remove(pid);
                    anbyList.Remove(pid);
                    self.Domain.MazeNodeContainer.New(pid.ToString(), new DData() { { "t", (int)MazeNodeType.Altar }, { "s", (int)MazeNodeState.Undone } });
                }

                // Shop ids are not removed from anbyList, but anbyList is not read again after
                // this draw.
                List<int> shopids = random.SelectItems(anbyList, shopNum);
                foreach (int sid in shopids)
                {
                    randomAll.Remove(sid);
                    col1.Remove(sid);
                    col2random.Remove(sid);
                    col3random.Remove(sid);
                    col4random.Remove(sid);
                    self.Domain.MazeNodeContainer.New(sid.ToString(), new DData() { { "t", (int)MazeNodeType.Shop }, { "s", (int)MazeNodeState.Undone } });
                }

                // randomAll now holds only the cells that received no other node type above.
                rondomList = randomAll;

                //战斗怪和精英怪为选中的节点
                foreach (int item in rondomList)
                {
                    // Every remaining cell becomes an undone Fighting node.
                    self.Domain.MazeNodeContainer.New(item.ToString(), new DData() { { "t", (int)MazeNodeType.Fighting }, { "s", (int)MazeNodeState.Undone } });
                }
            }
        }

        /// <summary>
        /// 检查是否可以点击
        /// </summary>
        /// <param name="self"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool CheckCanClick(this MazeInfo self, int id)
        {
            //层自动机，不能选择
            if (self.IsWin)
            {
                // Once IsWin is set for the storey, no node can be selected.
                return false;
            }
            MazeNodeEns ens = self.Domain.MazeNodeContainer.GetNode(id);
            if (ens == null)
            {
                // Ids with no node, such as positions off the grid, are never clickable.
                return false;
            }
            if ((int)MazeNodeType.Start == ens.NodeType)
            {
                return false;
            }
            // The start node and any node already Done are rejected before any movement rule is
            // checked.
            if ((int)MazeNodeState.Done == ens.NodeState)
            {
                return false;
            }
            MazeNodeEns myEns = self.Domain.MazeNodeContainer.GetNode(self.InNode);
            // When BoxCount equals 6, adjacency is ignored: any undone, non-start node is
            // clickable, except a different node while the player stands on an Elite node in the
            // BoxOpened state.
            if (self.BoxCount == 6)
            {
                if (self.InNode != id && myEns != null && myEns.NodeType == (int)MazeNodeType.Elite && myEns.NodeState == (int)MazeNodeState.BoxOpened)
                {
                    return false;
                }
                return true;
            }
            // A Hospital node in the Boss state is clickable regardless of the current node's
            // state or of adjacency.
            if (ens.NodeState == (int)MazeNodeState.Boss && ens.NodeType == (int)MazeNodeType.Hospital)
            {
                return true;
            }
            // While the current node is not Done, only that node itself can be clicked again.
            if (self.InNode != id && myEns != null && myEns.NodeState != (int)MazeNodeState.Done)
            {
                return false;
            }
            // A cell is reachable when an orthogonal neighbour is Done and is not a Hospital. For
            // id 25 the checks are 35, 15, 24 and 26. A Done hospital never opens its neighbours.
            MazeNodeEns up = self.Domain.MazeNodeContainer.GetNode(id + 10);
            if (up != null && up.NodeState == (int)MazeNodeState.Done && up.NodeType != (int)MazeNodeType.Hospital)
            {
                return true;
            }
            MazeNodeEns down = self.Domain.MazeNodeContainer.GetNode(id - 10);
            if (down != null && down.NodeState == (int)MazeNodeState.Done && down.NodeType != (int)MazeNodeType.Hospital)
            {
                return true;
            }
            MazeNodeEns left = self.Domain.MazeNodeContainer.GetNode(id - 1);
            if (left != null && left.NodeState == (int)MazeNodeState.Done && left.NodeType != (int)MazeNodeType.Hospital)
            {
                return true;
            }
            MazeNodeEns right = self.Domain.MazeNodeContainer.GetNode(id + 1);
            if (right != null && right.NodeState == (int)MazeNodeState.Done && right.NodeType != (int)MazeNodeType.Hospital)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查节点是否被敌人包围
        /// </summary>
        /// <param name="self"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool CheckAdjacent(this MazeInfo self, int id)
        {
            // Gathers all eight surrounding ids, diagonals included. For id 22 these are 32, 12,
            // 21, 23, 31, 33, 11 and 13.
            List<int> checkList = new List<int>();
            checkList.Add(id + 10);
            checkList.Add(id - 10);
            checkList.Add(id - 1);
            checkList.Add(id + 1);
            checkList.Add(id + 10 - 1);
            checkList.Add(id + 10 + 1);
            checkList.Add(id - 10 - 1);
            checkList.Add(id - 10 + 1);
            foreach (int item in checkList)
            {
                MazeNodeEns ens = self.Domain.MazeNodeContainer.GetNode(item);
                // Returns true as soon as one neighbour is a Reward node still in the Boss state.
                // Neighbours with no node are skipped.
                if (ens != null && ens.NodeState == (int)MazeNodeState.Boss && ens.NodeType == (int)MazeNodeType.Reward)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查迷宫时间到了
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool CheckTimeOver(this MazeInfo self)
        {
            // Both sides are day-start values. The run counts as expired once today's start is at
            // least 172800 (48*60*60) past RefreshTime.
            return DateMgr.Game.GetDayStartTime() >= (self.RefreshTime + 48 * 60 * 60);
        }


        /// <summary>
        /// 生成本方英雄数据
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static DData BuildPlayerData(this MazeInfo self)
        {
            // Returns null when either the stored hero data or the maze team is missing, so
            // callers must handle null.
            if (self.PlayerData == null)
            {
                return null;
            }
            TeamEns team = self.Domain.GetTeam(TeamType.Maze);
            if (team == null)
            {
                return null;
            }
            DData newData = new DData();
            // Keeps only PlayerData entries whose IID is a key in the maze team's IID2Slot, so
            // heroes no longer in the team are left out.
            foreach (var item in team.IID2Slot)
            {
                string iidStr = item.Key.ToString();
                if (self.PlayerData.TryGetValue(iidStr, out object values))
                {
                    newData.Set(iidStr, values);
                }
            }
            // ShapeSkillRecord is stored beside the per-hero entries and is carried over
            // separately.
            if (self.PlayerData.TryGetValue("ShapeSkillRecord", out object record))
            {
                newData.Set("ShapeSkillRecord", record);
            }
            return newData;
        }

        /// <summary>
        /// 生成队伍数据库格式
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static DData GetTeamDb(this MazeNodeEns self)
        {
            //注意查队伍的时候，teamdb，内部任意一个slot死亡，都会导致整个队伍显示空
            DData teamData = null;
            // The team comes from the shared match pool by TeamIndex. A missing or empty team logs
            // an error naming the node Index and returns null.
            DData team = self.GetRealTeam();
            if (team != null && team.Count > 0)
            {
                teamData = new DData();
                teamData.CopyEx(team);
            }
            else
            {
                Log.Error("【迷宫】找不到队伍数据：" + self.Index);
                return null;
            }
            // IsRobot is set on the new DData filled by CopyEx, not on the pooled team object.
            teamData.SetBoolean("IsRobot", true);
            return teamData;
        }

        /// <summary>
        /// 从池子里面获取真实数据
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static DData GetRealTeam(this MazeNodeEns self)
        {
            // Reads the shared MatchTeamComponent singleton; the entry exists only while nothing
            // has removed this node's TeamIndex from the pool.
            return MathTeamSystem.GetTeam(SingleComponent<MatchTeamComponent>.Instance, self.TeamIndex);
        }

        /// <summary>
        /// 创建战斗队伍
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static BattleTeamData CreateBattleTeam(this MazeNodeEns self)
        {
            // A null from GetTeamDb, meaning no pooled team, is passed through as null.
            DData teamDb = self.GetTeamDb();
            if (teamDb == null)
            {
                return null;
            }
            return TeamData.CreateTempTeam(teamDb);
        }

        /// <summary>
        /// 示物怪特殊生成队伍
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static BattleTeamData CreateBattleTeamEx(this MazeNodeEns self)
        {
            DData teamDb = self.GetTeamDb();
            if (teamDb == null)
            {
                return null;
            }
            DData team = teamDb.QueryData("team");
            // Assumes teamDb has a "team" entry holding a "SlotInfos" list.
            List<DData> datas = team.QueryDataList("SlotInfos");

            List<DData> removeDatas = new List<DData>();
            // Despite its name, removeDatas collects the entries that stay. Slots outside
            // GlobalConstant.AllMazeSlot are always kept. A maze-slot monster is kept unless
            // EnemyData holds an HpP of exactly 0 for its IID. For example, HpP 0 drops the unit,
            // HpP 0.4 keeps it, and no record keeps it.
            foreach (var item in datas)
            {
                if (GlobalConstant.AllMazeSlot.Contains(item.QueryInt("Slot")))
                {
                    //迷宫空位上的怪物血量检查
                    DData data = null;
                    if (self.Domain.MazeInfo.EnemyData != null)
                    {
                        data = self.Domain.MazeInfo.EnemyData.QueryData(item.QueryString("IID"));
                    }
                    //默认为1，即数据不存在时，移除的单位不会被移除
                    Fix64 hpp = 1;
                    //数据存在，取出HpP的百分比
                    if (data != null)
                    {
                        hpp = data.QueryFix64("HpP");
                    }
                    if (hpp != 0)
                    {
                        removeDatas.Add(item);
                    }
                    continue;
                }
                removeDatas.Add(item);
            }

            // Replaces SlotInfos with the surviving entries before the temporary team is built
            // from teamDb.
            team.Set("SlotInfos", removeDatas);
            return TeamData.CreateTempTeam(teamDb);
        }

        /// <summary>
        /// 检查需要产出残片
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool CheckNeedGiveRemains(this MazeInfo self)
        {
            MazeNodeEns ens = self.Domain.MazeNodeContainer.GetNode(self.InNode);
            if (ens == null)
            {
                return false;
            }
            // Fragments are due only when the current node is an Elite node in the OptionClosed
            // state.
            if (ens.NodeState == (int)MazeNodeState.OptionClosed && ens.NodeType == (int)MazeNodeType.Elite)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 随机获取商店数据
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static List<int> GetShopData(this MazeInfo self)
        {
            List<int> rList = new List<int>();
            //随机3个商品ID
            using (RandomX random = RandomX.Get(self.RandomSeed))
            {
                for (int i = 0; i < 3; i++)
                {
                    // One item is drawn from each of the shop's three slots (0 to 2) for the
                    // current chapter. Ids that are not positive are skipped, so the list can hold
                    // fewer than three.
                    MazeSecretShopConfig conf = random.SelectItem(MazeSecretShopConfigCategory.Instance.GetConfigBySlot(self.InChapter, i));
                    int id = conf.Id;
                    if (id > 0)
                    {
                        rList.Add(id);
                    }
                }
            }
            return rList;
        }

        /// <summary>
        /// 检查队伍规则
        /// </summary>
        /// <param name="self"></param>
        /// <param name="teamNo">队伍编号</param>
        /// <param name="slot">战斗站位</param>
        /// <param name="ens">怪物实体</param>
        /// <param name="teamEns">用于替换怪物血量</param>
        /// <returns></returns>
        public static string CheckTeamRule(this MazeInfo self, int teamNo, int slot, UnitEns ens, TeamEns teamEns)
        {
            //英雄
            if (teamNo == TeamConfig.GetTeam(TeamType.Maze))
            {
                //检查自身是否已经死亡
                DData playerData = self.PlayerData.QueryData(ens.IID.ToString());
                // For the maze team, a hero whose recorded HpP is 0 or lower is rejected with
                // "HeroHpLow". Heroes without a record pass. Any other team number always returns
                // null.
                if (playerData != null && playerData.QueryFix64("HpP") <= 0)
                {
                    return "HeroHpLow";
                }
                return null;
            }
            //怪物

            return null;
        }

        /// <summary>
        /// 初始化随机数据
        /// </summary>
        /// <param name="self"></param>
        public static void InitUnitData(this MazeInfo self)
        {
            // Builds the offered-hero data. PubQulity and PubLevel must be set before
            // SetUnitEmblem runs below, because it reads both.
            self.UnitData = new DData();
            //普通品质
            int quality =  self.Domain.UnitContainer.GetEqualQuality(7);
            // The offered quality is never below Blue, even when GetEqualQuality(7) returns less.
            if (quality < (int)Quality.Blue)
            {
                quality = (int)Quality.Blue;
            }
            self.PubQulity = quality;
            //普通等级

            int lvl = self.Domain.ResonanceInfo.UnitLevel;
          // A positive resonance UnitLevel takes priority; otherwise the level comes from
          // GetEqualLevel(7).
          if (lvl <= 0)
            {
                lvl = self.Domain.UnitContainer.GetEqualLevel(7);
            }
            self.PubLevel = lvl;
            //注魂等级
            int awakenLvl = self.Domain.UnitContainer.GetEqualAwakenLevel(7);
            
            self.PubAwakenLevel = awakenLvl;
            UnitAwakenConfig awakenConf = UnitAwakenConfigCategory.Instance.Get(awakenLvl);
            if (awakenConf != null)
            {
                // If the awakening level requires a higher quality than PubQulity, the loop walks
                // down to the highest level whose quality PubQulity meets, or leaves 0 if none
                // does. For example, from level 5 it settles on level 4 when level 4 is the first
                // one allowed.
                if (self.PubQulity.IsQualitySmaller(awakenConf.Quality))
                {
                    self.PubAwakenLevel = 0;
                    for (int i = awakenLvl - 1; i >= 1; i--)
                    {
                        UnitAwakenConfig conf = UnitAwakenConfigCategory.Instance.Get(i);
                        if (conf != null)
                        {
                            if (self.PubQulity.IsQualityGreaterOrEqual(conf.Quality))
                            {
                                self.PubAwakenLevel = i;
                                break;
                            }
                        }
                    }
                }
            }
            //装备品质
            List<int> equipList = new List<int>() { 0, 0, 0, 0 };
            // Fills the four slots of equipList in place, one per entry of
            // GlobalConstant.EquipTypes.
            self.Domain.HeroEquips.SetMazeEquipData(equipList, 7);//筛选四种装备的平均品质
            //圣痕等级
            self.EquipQulity = equipList;
            // Below Gold quality, HolyItemLv is set to -1; otherwise it comes from
            // GetEqualHolyLevel(7).
            if (SingleComponent<CollectionUtil>.Instance.IsQualitySmaller(quality, (int)Quality.Gold))
            {
                self.HolyItemLv = -1;
            }
            else
            {
                self.HolyItemLv = self.Domain.HolyItems.GetEqualHolyLevel(7);
            }
            using (RandomX random = RandomX.Get(self.RandomSeed))
            {
                // Draws 9 orange heroes from the seeded random. Their data is stored under keys
                // "1" to "9", in draw order.
                List<int> unitList = UnitConfigCategory.Instance.GetUnitIdList(self.Domain.Player, UnitType.Hero, Quality.Orange, ExQuality.None);
                //随机9个英雄
                List<int> selectIds = random.SelectItems(unitList, 9);
                TeamEns teamEns = self.Domain.GetTeam();
                //封印
                for (int i = 0; i < selectIds.Count; i++)
                {
                    DData data = new DData();
                    data.Set("id", selectIds[i]);
                    self.SetUnitEmblem(selectIds[i], data, teamEns);
                    self.UnitData.Set((i + 1).ToString(), data);
                }
            }
            self.UnitData = self.UnitData;
        }

        /// <summary>
        /// For each equip type, averages the quality positions of up to num matching equips and
        /// writes the quality value at that position into qulity. qulity needs at least as many
        /// entries as GlobalConstant.EquipTypes has.
        /// </summary>
        public static void SetMazeEquipData(this HeroEquipContainer self, List<int> qulity, int num)
        {
            int index = 0;
            foreach (EquipType type in GlobalConstant.EquipTypes)
            {
                List<EquipEns> ens = new List<EquipEns>();
                foreach (EquipEns equip in self.Values)
                {
                    ItemConfig config = ItemConfigCategory.Instance.Get(equip.ClassId);
                    // An equip matches when the type flag contains the bit 1 << its config
                    // ChildType.
                    if (CompareUtil.Is(type, (EquipType)(1 << config.ChildType)))
                    {
                        ens.Add(equip);
                    }
                }
                // Sorting by the quality key decides which num equips (at most) are averaged
                // below.
                ens.SortQ(u => {
                    // 先品质
                    ulong result = 0;
                    SortHelper.SetSortValueBits(ref result, 0, 10, SingleComponent<CollectionUtil>.Instance.GetQualityNo(u.GetQuality()));
                    return result;
                });

                int count = num;
                if (ens.Count < count)
                {
                    count = ens.Count;
                }
                int quality = 0;
                for (int i = 0; i < count; i++)
                {
                    int q = ens[i].GetQuality();
                    // Gold or better counts as Orange before its position in Qualities is added.
                    if (q.IsQualityGreaterOrEqual(Quality.Gold))
                    {
                        q = (int)Quality.Orange;
                    }
                    quality += SingleComponent<CollectionUtil>.Instance.Qualities.IndexOf(q);
                }
                // The guard skips the division when the sum is 0, which covers count 0 and avoids
                // dividing by zero. Example: positions 2, 3 and 3 sum to 8, and 8 / 3 gives 2 by
                // integer division.
                if (quality != 0)
                {
                    quality /= count;
                }
                // The average is clamped to the last index of Qualities before it is looked up.
                if (quality >= SingleComponent<CollectionUtil>.Instance.Qualities.Count)
                {
                    quality = SingleComponent<CollectionUtil>.Instance.Qualities.Count - 1;
                }
                qulity[index] = SingleComponent<CollectionUtil>.Instance.Qualities[quality];
                index++;
            }
        }
        /// <summary>
        /// 为英雄多随机两个封印词条槽位
        /// </summary>
        /// <param name="self"></param>
        /// <param name="unitId"></param>
        /// <param name="data"></param>
        /// <param name="teamEns"></param>
        public static void SetUnitEmblem(this MazeInfo self, int unitId, DData data, TeamEns teamEns)
        {
            // Unknown unit ids leave data with only its "id" entry.
            UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
            if (unitConfig == null)
            {
                return;
            }

            List<UnitEns> unitEns = new List<UnitEns>();
            List<UnitEns> sameAttrTypeUnitEns = new List<UnitEns>();
            // Only hero units of the given team are candidates. Those sharing the unit's AtkType
            // are preferred.
            foreach (long uid in teamEns.ID2Unit.Values)
            {
                UnitEns ens = self.Domain.GetUnit(uid);
                if (ens != null && ens.IsHero())
                {
                    unitEns.Add(ens);
                    if (unitConfig.AtkType == ens.Config().AtkType)
                    {
                        sameAttrTypeUnitEns.Add(ens);
                    }
                }
            }
            UnitEns sortUnitEns = null;
            if (sameAttrTypeUnitEns.Count > 0)
            {
                // Power is cast to int and sorted descending in 31 bits, so index 0 holds the
                // strongest candidate.
                sameAttrTypeUnitEns.SortQ(u => {
                    // 取战力最高那个  获取符文
                    ulong value = 0;
                    SortHelper.SetSortValueBits(ref value, 0, 31, (int)u.Power, ascending: false);
                    return value;
                });
                sortUnitEns = sameAttrTypeUnitEns[0];
            }
            else if (unitEns.Count > 0)
            {
                unitEns.SortQ(u => {
                    // 取战力最高那个  获取符文
                    ulong value = 0;
                    SortHelper.SetSortValueBits(ref value, 0, 31, (int)u.Power, ascending: false);
                    return value;
                });
                sortUnitEns = unitEns[0];
            }
            if (sortUnitEns != null)
            {
                // Copies emblems from slots 0–3 into "s0" to "s3", but only slots where the source
                // hero has an emblem and CheckEmblemSlot allows it for PubQulity and PubLevel.
                // Each copy gets a fresh uid.
                for (int i = 0; i < 4; i++)
                {
                    EmblemEns emblem = sortUnitEns.GetEmblemEns(i);
                    if (emblem != null && self.PubQulity.CheckEmblemSlot(i, self.PubLevel))
                    {
                        DData emblemData = new DData();
                        emblemData.Set("ClassId", emblem.ClassId);
                        emblemData.Set("a", emblem.Attr);
                        emblemData.Set("c", emblem.CD);
                        emblemData.Set("sl", emblem.SkillLevel);
                        emblemData.Set("q", emblem.ExtQuality);
                        emblemData.Set("s", emblem.Slots);
                        emblemData.Set("uid", IdGenerater.GenerateId().UID());
                        data.Set($"s{i}", emblemData);
                    }
                }
            }
        }

        /// <summary>
        /// 检查层奖励
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool CheckStoreyReward(this MazeInfo self)
        {
            //是否领取过奖励了
            if (self.GetBonusFlags(self.InStorey))
            {
                // A reward already claimed for this storey cannot be claimed again.
                return false;
            }
            //判断当前层是否全部探索结束，允许领取奖励
            foreach (MazeNodeEns ens in self.Domain.MazeNodeContainer.Values)
            {
                // Every node, including the Start node, must be Done. An empty container passes
                // this check.
                if (ens.NodeState != (int)MazeNodeState.Done)
                {
                    return false;
                }
            }
            return true;
        }

        public static int GetBattleLevel(this MazeInfo self)
        {
            int type = 1;
            // Per-storey budgets indexed by InStorey - 1: Fighting-type battles 6, 4, 2 and the
            // second kind 0, 2, 4. The BattleCount fields record how many of each have been used.
            int[] nums = new int[] { 6, 4, 2 };//战斗怪，精英怪，幻化怪各几个
            int[] nums2 = new int[] { 0, 2, 4 };//战斗怪，精英怪，幻化怪各几个
            using (RandomX random = RandomX.Get(self.RandomSeed))
            {
                int num1 = nums[self.InStorey - 1] - self.BattleCount1;
                int num2 = nums2[self.InStorey - 1] - self.BattleCount2;
                // With both budgets left, the type is drawn from a RandomX seeded with RandomSeed
                // alone. With only one left, that type is forced. With neither left, type stays at
                // 1. For example, storey 2 with BattleCount1 4 and BattleCount2 0 gives num1 0 and
                // num2 2, so type is 2.
                if (num1 > 0 && num2 > 0)
                {
                    type = random.Next(1, 3);
                }
                else if (num1 == 0 && num2 > 0)
                {
                    type = 2;
                }
                else if (num2 == 0 && num1 > 0)
                {
                    type = 1;
                }
            }

            return type;
        }

        /// <summary>
        /// 领取完数据更新到数据库
        /// </summary>
        /// <param name="self"></param>
        /// <param name="bonusInfo"></param>
        public static void AddRewardData(this MazeInfo self, List<BonusInfo> bonusInfo)
        {
            // Amounts add up per ClassId key. Existing 5 plus a new 3 stores 8, and duplicate
            // ClassIds in one list also add up.
            foreach (BonusInfo item in bonusInfo)
            {
                int num = self.RewardData.QueryInt("" + item.ClassId, 0);
                self.RewardData.Set(item.ClassId.ToString(), item.Amount + num);
            }
            self.RewardData = self.RewardData;
        }

        /// <summary>
        /// 获得可以给玩家的残片
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static List<int> GetRemainsList(this MazeInfo self, int nodeId)
        {
            // Seeded with RandomSeed + nodeId + InStorey*100. For example, node 25 on storey 2
            // adds 225, so different nodes and storeys get different rolls.
            List<int> list = new List<int>();
            List<int> remainIds = new List<int>();
            List<int> remainWeights = new List<int>();
            //在读表的时候就已经从小到大排序了
            using (RandomX random = RandomX.Get(self.RandomSeed + nodeId + self.InStorey * 100))
            {
                //随机到第一个残片
                MazeRemainsConfigCategory.Instance.CopyRemains(1, Quality.Blue, remainIds);//峰值都在race的1，2星和lvl的1颗星附近
                // The first fragment comes from tier 1 of all three qualities, minus the fragments
                // already owned, chosen by config Weight.
                MazeRemainsConfigCategory.Instance.CopyRemains(1, Quality.Purple, remainIds);
                MazeRemainsConfigCategory.Instance.CopyRemains(1, Quality.Orange, remainIds);
                foreach (int item in self.Remains)
                {
                    remainIds.Remove(item);
                }
                foreach (int item in remainIds)
                {
                    remainWeights.Add(MazeRemainsConfigCategory.Instance.Get(item).Weight);
                }
                // A Select result of -1 falls back to index 0. The Count check below stops an
                // empty pool from being indexed.
                int id = random.Select(remainWeights);
                if (id == -1)
                {
                    id = 0;
                }
                if (remainIds.Count > 0) list.Add(remainIds[id]);
                remainIds.Clear();
                remainWeights.Clear();
                //随机到第二个残片
                int weight = random.Next(1, CommonConfig.MazeRemainWeights2[0] + CommonConfig.MazeRemainWeights2[1]);
                if (weight <= CommonConfig.MazeRemainWeights2[0])
                {
                    weight = 1;
                }
                else
                {
                    weight = 2;
                }

                MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Blue, remainIds);
                MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Purple, remainIds);
                MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Orange, remainIds);

                // Excludes the fragment already drawn this call and every owned one, so picks
                // within one call never repeat.
                remainIds.RemoveAll(list.Contains);
                foreach (int item in self.Remains)
                {
                    remainIds.Remove(item);
                }

                foreach (int item in remainIds)
                {
                    remainWeights.Add(MazeRemainsConfigCategory.Instance.Get(item).Weight);
                }
                id = random.Select(remainWeights);
                if (id == -1)
                {
                    id = 0;
                }
                if (remainIds.Count > 0) list.Add(remainIds[id]);
                remainIds.Clear();
                remainWeights.Clear();

                //随机到第三个残片
                weight = random.Next(1, CommonConfig.MazeRemainWeights3[0] + CommonConfig.MazeRemainWeights3[1] + CommonConfig.MazeRemainWeights3[2]);
                if (weight <= CommonConfig.MazeRemainWeights3[0])
                {
                    weight = 1;
                }
                else if (weight <= CommonConfig.MazeRemainWeights3[0] + CommonConfig.MazeRemainWeights3[1])
                {
                    weight = 2;
                }
                else
                {
                    weight = 3;
                }

                // Tier 3 draws only from Orange.
                if (weight == 3)
                {
                    MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Orange, remainIds);
                }
                else
                {
                    int blueCount = 0;
                    int orangeCount = 0;
                    foreach (int item in list)
                    {
                        MazeRemainsConfig conf = MazeRemainsConfigCategory.Instance.Get(item);
                        int quality = conf.Quality;//品质
                        if (quality == 1)
                        {
                            blueCount++;
                        }
                        if (quality == 3)
                        {
                            orangeCount++;
                        }
                    }

                    // For lower tiers, the earlier picks steer the pool by their config Quality
                    // number. Two picks of quality 1 remove Blue from the pool, two of quality 3
                    // leave only Blue, and any other mix allows all three.
                    if (blueCount == 2)
                    {
                        MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Purple, remainIds);
                        MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Orange, remainIds);
                    }
                    else if (orangeCount == 2)
                    {
                        MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Blue, remainIds);
                    }
                    else
                    {
                        MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Blue, remainIds);
                        MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Purple, remainIds);
                        MazeRemainsConfigCategory.Instance.CopyRemains(weight, Quality.Orange, remainIds);
                    }
                }


                remainIds.RemoveAll(list.Contains);
                foreach (int item in self.Remains)
                {
                    remainIds.Remove(item);
                }
                // If nothing is left after the exclusions, the third fragment is skipped, as the
                // first and second are, so the list can hold fewer than three.
                if (remainIds.Count > 0)
                {
                    foreach (int item in remainIds)
                    {
                        remainWeights.Add(MazeRemainsConfigCategory.Instance.Get(item).Weight);
                    }
                    id = random.Select(remainWeights);
                    if (id == -1)
                    {
                        id = 0;
                    }
                    list.Add(remainIds[id]);
                }
            }
            return list;
        }

        /// <summary>
        /// 获得可以给玩家的残片增幅
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static float GetRemainsPower(this MazeInfo self)
        {
            float remainBuff = 0f;
            // Owned ids with no config entry are skipped.
            foreach (int item in self.Remains)
            {
                MazeRemainsConfig conf = MazeRemainsConfigCategory.Instance.Get(item);
                if (conf != null)
                {
                    //增益
                    remainBuff = remainBuff + CommonConfig.MazeRemainPower[conf.Quality - 1];
                }
            }
            // The summed percentages become a fraction. For example, bonuses of 5 and 15 give 20,
            // which returns 0.2.
            return remainBuff / 100f;
        }

    }
}
