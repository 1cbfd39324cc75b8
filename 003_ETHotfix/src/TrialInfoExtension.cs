/*
 * Runs a trial ("试炼山谷") session for a player through extension methods on TrialInfo, plus one on
 * HeroEquipContainer. RefreshData starts a new run: it removes the player's trial units and
 * snapshots power, chapter and unit slots. It then draws a new RandomSeed and rebuilds the node
 * container with only the first node started. Node layouts, robot enemies, shops, pub heroes and
 * relic ("遗物") offers all come from RandomX seeded by RandomSeed, often offset by storey and node,
 * so repeated calls give the same result until the next refresh. Rewards, expiry and relic checks
 * read the state the run stores.
 */
using Config;
using ET.Analytics;
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 试炼山谷数据扩展类
    /// </summary>
    public static class TrialInfoExtension
    {
        public static void Awake(this TrialInfo self)
        {

        }

        public static void UpdateDaily(this TrialInfo self)
        {
        }

        /// <summary>
        /// 刷新试炼数据
        /// </summary>
        public static void RefreshData(this TrialInfo self, Player player)
        {
            // Clears any trial-type special units left from an earlier run before the new run
            // state is written.
            List<UnitEns> unitList = player.SpecialUnit.GetUnitEnsList(UnitEnsType.Trial);
            if (unitList!=null)
            {
                foreach (var en in unitList)
                {
                    // Each unit is removed with a reason tag, so a list with no entries does
                    // nothing here.
                    player.RemoveSpecialUnit(en.IID, "试炼山谷");
                }
            }
            // RefreshTime is stamped with the day start further down, so a nonzero value means an
            // earlier run is being replaced, and only then is the 500 event logged.
            if (self!=null&&self.RefreshTime!=0)
            {
                TA.LogTrial(player.Role, 500, "1"); 
            }

            // Item1 is the explore chapter and Item2 the level within it; both are used only to
            // size the per-battle exp and gold bases below.
            var tutple = player.ExploreInfo.GetChapterLevel();
            int chapter = tutple.Item1;
            int level = tutple.Item2;
            //可上阵人数
            self.SetMaxUnitNum(player);

            // MaxPower is frozen for the whole run; GetRandomRobote multiplies it by node
            // difficulty to pick enemy strength, so later power gains do not change enemy levels.
            self.MaxPower = player.Role.MaxPower;
            // CheckTimeOver measures expiry from this day-start stamp rather than from the exact
            // refresh moment.
            self.RefreshTime = DateMgr.Game.GetDayStartTime();
            // Storey, node and stand all restart at 1, which matches the node created at storey 1,
            // node 1 below.
            self.InStorey = 1;
            self.InNode = 1;
            self.InStand = 1;
            // InChapter selects the reward, storey-reward and secret-shop configs for the rest of
            // the run.
            self.InChapter = player.Profile.BattleChapter;
            // Every seeded generator in this class derives from this value, so a new id changes
            // all node layouts, robots, shops, pub heroes and relic rolls at once.
            self.RandomSeed = IdGenerater.GenerateId();
            // These are per-battle bases; GetBattleReward multiplies them by the per-event factors
            // from the chapter's reward config.
            self.UnitExp = SingleComponent<LevelHelper>.Instance.GetExploreUnitExp(chapter, level);
            self.Gold = SingleComponent<LevelHelper>.Instance.GetExploreGold(chapter, level);
            // The slot number works out to 301; when it is unlocked, GetPubHerosEx also adds
            // Charger units to the pub's hero pool.
            self.IsUnlockLeader = player.IsSlotUnlock(200 + 100 + 1);
            self.IsWin = false;
            // Shop, relic and win-data collections start empty for each run; GetRemains appends to
            // Remains and WinCureRemains and writes RemainsWinData.
            self.ResidueShops = new List<int>() { };
            self.PlayerData = new DData();
            self.Remains = new List<int> { };
            self.WinCureRemains = new List<int> { };
            self.RemainsWinData = new DData();

            // InitPubData reads MaxUnit, so it must run after SetMaxUnitNum has set it earlier in
            // this method.
            self.InitPubData(player);
            self.ClearBoxRecord();

            // The container is emptied before the start node is added. GetIID takes the node id
            // first and the storey second, so (1, 1) is node 1 of storey 1.
            player.TrialNodeContainer.Clear();
            player.TrialNodeContainer.New(RadixHelper.UID(TrialNodeEns.GetIID(1, 1)), new DData());

            // Logs events 100 and 400 for the new run.
            TA.LogTrial(player.Role, 100, "1"); TA.LogTrial(player.Role, 400, "1"); 

            // InStandIsOver reports this IsStart flag for the current stand, so the start node
            // counts as reached straight away.
            player.TrialNodeContainer.GetNodeByIID(TrialNodeEns.GetIID(1, 1)).IsStart = true;

            player.TeamContainer.CopyFromPve(32);
        }


        /// <summary>
        ///设置节点事件
        /// </summary>
        public static void SetStoreyNodeEven(this TrialInfo self, Dictionary<int, TrialEventType> dic)
        {
            // The caller's dictionary is cleared first, so it always holds only the current
            // storey's layout. It maps node numbers to event types.
            dic.Clear();
            // With no configs for the storey, the dictionary is left empty.
            var list = TrialNodeConfigCategory.Instance.GetTrialNodeConfigs(self.InStorey);
            if (list != null)
            {
                // k numbers nodes from 1 across all configs of the storey in order, so node
                // numbers keep running from one config into the next.
                int k = 0;
                var temproList = new List<int>();
                var tempList1 = new List<int>();
                var remove = new List<int>();

                // Seeding with RandomSeed + InStorey makes the layout of a storey the same on
                // every call within a run.
                using (RandomX random = RandomX.Get(self.RandomSeed + self.InStorey))
                {
                    foreach (var v in list)
                    {
                        tempList1.Clear();
                        // Fills tempList1 from the config's Events, asking for as many picks as
                        // there are events; each picked value then becomes the event of the next
                        // node number.
                        random.SelectItems(v.Events, v.Events.Length, tempList1);
                        foreach (int index in tempList1)
                        {
                            k = k + 1;
                            // Most values are cast straight to the event type. Value 8 becomes a
                            // random 1-or-2 event and value 9 is held back for the elite split
                            // below. A value outside 0–11 still advances k but adds no entry,
                            // which leaves a gap in the node numbers.
                            switch (index)
                            {
                                case 0:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                                case 1:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                                case 2:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                                case 3:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                                case 4:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                                case 5:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                                case 6:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                                case 7:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                                case 8://详见表
                                    dic.Add(k, (TrialEventType)random.Select(1, 2));
                                    break;
                                case 9://精英战斗
                                    temproList.Add(k);
                                    break;
                                case 10:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                                case 11:
                                    dic.Add(k, (TrialEventType)index);
                                    break;
                            }
                        }
                    }
                    // Two thirds, rounded down, of the held-back nodes become Ordinary and the
                    // rest Elite. For 3 nodes, (int)(3 * 0.6666667f) = 2 gives 2 Ordinary and 1
                    // Elite; a single held-back node gives 0 and stays Elite.
                    random.SelectItems(temproList, (int)(temproList.Count * 0.6666667f), remove);
                    foreach (int index in temproList)
                    {
                        if (remove.Contains(index))
                        {
                            dic.Add(index, TrialEventType.Ordinary);
                        }
                        else
                        {
                            dic.Add(index, TrialEventType.Elite);
                        }
                    }
                }


            }

        }

        /// <summary>
        ///随机机器人  
        /// </summary>
        public static DData GetRandomRobote(this TrialInfo self, int nodeId, TrialEventType type)
        {
            DData data = new DData();
            // The difficulty key is storey * 100 + the node's arrangement index, so storey 2,
            // arrangement 5 gives 205. The returned factor times MaxPower, truncated to long, is
            // the target power p; event type and BeatCount also feed the factor.
            int inArrange = TrialNodeConfigCategory.Instance.GetInArrange(nodeId);
            long p = (long)(self.MaxPower * TrialNodeConfigCategory.Instance.GetNodeDifficulty(self.InStorey * 100 + inArrange, type, self.BeatCount));
            // The level config found for p supplies every level, quality, count and holy-item
            // level used to build the robot.
            TrialLevelConfig config = TrialLevelConfigCategory.Instance.GetConfig(p);
            int castleLv = config.CastleLv;
            int guardLv = config.GuardLv;
            int chargerLv = config.ChargerLv;
            int guardQuality = config.GuardQuality;
            int chargerQuality = config.ChargerQuality;
            List<DData> datalist = new List<DData>();
            var showUnitIds = new List<int>();
            // This is the same seed formula as GetShopData, so a node's robot stays the same
            // across repeated requests within a run.
            using (RandomX random = RandomX.Get(self.RandomSeed + nodeId + self.InStorey * 100))
            {
                // All three battle types add the castle slot 10000 with unit 90001 at castleLv and
                // differ only in Shape. Ordinary uses model 90001, Elite a random quality-3 model
                // and Boss a random quality-4 model; other types add neither.
                switch (type)
                {
                    case TrialEventType.Ordinary:
                        datalist.Add(new DData("Slot", 10000, "UnitId", 90001, "Level", castleLv));
                        data.Add("Shape", ShapesConfigCategory.Instance.GetShapeByModel(90001));
                        break;
                    case TrialEventType.Elite:
                        List<int> list1 = ShapesConfigCategory.Instance.GetShapeModelsByQuality(3);
                        int index1 = random.SelectItem(list1);
                        datalist.Add(new DData("Slot", 10000, "UnitId", 90001, "Level", castleLv));
                        data.Add("Shape", ShapesConfigCategory.Instance.GetShapeByModel(index1));
                        break;
                    case TrialEventType.Boss:
                        List<int> list2 = ShapesConfigCategory.Instance.GetShapeModelsByQuality(4);
                        int index2 = random.SelectItem(list2);
                        datalist.Add(new DData("Slot", 10000, "UnitId", 90001, "Level", castleLv));
                        data.Add("Shape", ShapesConfigCategory.Instance.GetShapeByModel(index2));
                        break;
                }
                // Adds three equipment slots (Guard, Boat, Artillery), each with a random entry
                // from its CommonConfig robot array, at castle level and the config's quality.
                datalist.Add(SingleComponent<SlotHelper>.Instance.BuildSlot((int)SlotType.Guard, CommonConfig.RobotArmy[random.Next(CommonConfig.RobotArmy.Length)], castleLv, config.ArmyQuality));
                datalist.Add(SingleComponent<SlotHelper>.Instance.BuildSlot((int)SlotType.Boat, CommonConfig.RobotArmor[random.Next(CommonConfig.RobotArmor.Length)], castleLv, config.ArmorQuality));
                datalist.Add(SingleComponent<SlotHelper>.Instance.BuildSlot((int)SlotType.Artillery, CommonConfig.RobotTurret[random.Next(CommonConfig.RobotTurret.Length)], castleLv, config.TurretQuality));

                List<int> guardList = new List<int>();
                List<int> roleList = new List<int>();
                List<int> randomRole = new List<int>();

                // Picks a random lineup row by id; if none is found, each job quota falls back to
                // 2.
                int Count = TrialLineupConfigCategory.Instance.Count;
                int index3 = random.Select(1, Count);
                var tlconfig = TrialLineupConfigCategory.Instance.Get(index3);
                int summoner = 2;
                int mage = 2;
                int archer = 2;
                int guard = 2;
                if (tlconfig != null)
                {
                    summoner = tlconfig.Summoner;
                    mage = tlconfig.Mage;
                    archer = tlconfig.Archer;
                    guard = tlconfig.Guardian;
                }
                // Jobs are taken in the fixed order Summoner, Mage, Archer, Guardian, which
                // decides who gets cut when GuardNum is smaller than the total quotas.
                foreach (UnitJob index4 in new List<UnitJob>() { UnitJob.Summoner, UnitJob.Mage, UnitJob.Archer, UnitJob.Guardian })
                {

                    roleList.Clear();
                    foreach (int role in UnitConfigCategory.Instance.GetUnitList(index4))
                    {
                        // Only quality-3 units that are not disabled for robots are candidates.
                        if (!UnitConfigCategory.Instance.GetRobotDisable(role) && UnitConfigCategory.Instance.GetUnitQuality(role) == 3)
                        {
                            switch (self.InStorey)
                            {
                                case 1:
                                    {
                                        UnitRace race = UnitConfigCategory.Instance.GetUnitRace(role);
                                        switch (race)
                                        {
                                            case UnitRace.Demigod:
                                                // These continue statements skip to the next role,
                                                // so on storey 1 Demigod, Darkin and OtherWorld
                                                // units never reach roleList; from storey 2 on, all
                                                // races are allowed.
                                                continue;
                                            case UnitRace.Darkin:
                                                continue;
                                            case UnitRace.OtherWorld:
                                                continue;
                                        }
                                        roleList.Add(role);
                                    }
                                    break;
                                default:
                                    roleList.Add(role);
                                    break;
                            }
                        }
                    }

                    randomRole.Clear();
                    switch (index4)
                    {
                        case UnitJob.Summoner:
                            // Each job contributes up to its quota from its own candidates.
                            randomRole = random.SelectItems(roleList, summoner);
                            break;
                        case UnitJob.Mage:
                            randomRole = random.SelectItems(roleList, mage);
                            break;
                        case UnitJob.Archer:
                            randomRole = random.SelectItems(roleList, archer);
                            break;
                        case UnitJob.Guardian:
                            randomRole = random.SelectItems(roleList, guard);
                            break;
                    }

                    // guardList stops growing at GuardNum. With GuardNum 5 and quotas 2/2/2/2, it
                    // takes 2 Summoners, 2 Mages, 1 Archer and no Guardian.
                    for (int index = 0; index < randomRole.Count; index++)
                    {
                        if (guardList.Count < config.GuardNum)
                        {
                            guardList.Add(randomRole[index]);
                        }
                    }
                }

                // The returned indices pick entries of guardList. Each pick's position decides its
                // robot slot from GuardRoboteSlot, and every pick is also a candidate for the team
                // icon.
                int[] ints3 = random.SelectNFromM(guardList.Count, config.GuardNum);
                for (int index = 0; index < ints3.Length; ++index)
                {
                    int level = guardLv;
                    int quality = guardQuality;
                    datalist.Add(new DData("Slot", GlobalConstant.GuardRoboteSlot[index], "UnitId", guardList[ints3[index]], "Level", level, "Quality", quality, "HolyItemLv", config.HolyItemLv));
                    showUnitIds.Add(guardList[ints3[index]]);
                }

                roleList.Clear();
                // Chargers come from the orange-quality Charger list and are not filtered by the
                // robot-disable flag unless this is storey 1.
                roleList = UnitConfigCategory.Instance.GetUnitIdList(UnitType.Charger, Quality.Orange, true);
                if (self.InStorey == 1)
                {
                    // After each Remove, i is stepped back so the element that shifted into
                    // position i is checked next rather than skipped. Disabled units and the three
                    // excluded races are removed on storey 1 only.
                    for (int i = 0; i < roleList.Count; i++)
                    {
                        if (UnitConfigCategory.Instance.GetRobotDisable(roleList[i]))
                        {
                            roleList.Remove(roleList[i]);
                            i--;
                            continue;
                        }

                        UnitRace race = UnitConfigCategory.Instance.GetUnitRace(roleList[i]);
                        switch (race)
                        {
                            case UnitRace.Demigod:
                                roleList.Remove(roleList[i]);
                                i--;
                                break;
                            case UnitRace.Darkin:
                                roleList.Remove(roleList[i]);
                                i--;
                                break;
                            case UnitRace.OtherWorld:
                                roleList.Remove(roleList[i]);
                                i--;
                                break;
                        }
                    }
                }


                // Charger picks fill ChargerRoboteSlot in order, in the same way guards fill their
                // slots.
                int[] ints4 = random.SelectNFromM(roleList.Count, config.ChargerNum);
                for (int index = 0; index < ints4.Length; ++index)
                {
                    int level = chargerLv;
                    int quality = chargerQuality;
                    datalist.Add(new DData("Slot", GlobalConstant.ChargerRoboteSlot[index], "UnitId", roleList[ints4[index]], "Level", level, "Quality", quality, "HolyItemLv", config.HolyItemLv));
                    showUnitIds.Add(roleList[ints4[index]]);
                }
                // The icon is one random unit among the guards and chargers just placed.
                data.Add("Icon", random.SelectItem(showUnitIds));
            }
            // The returned package holds the team type, all slot entries and the id of the level
            // config used, plus Shape and Icon when they were set above.
            data.Add("TeamType", TeamType.TrialUnit);
            data.Add("SlotInfos", datalist);
            data.Add("ConfigId", config.Id);
            return data;
        }
        /// <summary>
        ///机器人战斗存档
        /// </summary>
        public static DData GetRoboteSaveData(this TrialInfo self, int nodeId)
        {
            // Builds a fresh battle save for a robot team, with a new actor id and the battle
            // marked not over.
            DData data = new DData();

            data.Add("ActorId", IdGenerater.GenerateId(0));
            data.Add("NodeId", nodeId);

            data.Add("IsOver", false);

            List<DData> dlist = new List<DData>();
            // One entry per guard and charger robot slot, each at HpP 100, with SkillP and HolyP
            // at -1, the same starting values CheckFirstExecution gives battle nodes.
            foreach (var index in GlobalConstant.GuardRoboteSlot)
            {
                dlist.Add(new DData("SlotId", index, "HpP", 100, "SkillP", -1, "HolyP", -1));
            }
            foreach (var index in GlobalConstant.ChargerRoboteSlot)
            {
                dlist.Add(new DData("SlotId", index, "HpP", 100, "SkillP", -1, "HolyP", -1));
            }

            data.Add("SlotsData", dlist);
            return data;
        }

        /// <summary>
        ///酒馆数据包  
        /// </summary>
        public static DData GetPubHerosEx(this TrialInfo self, int nodeId, Player player)
        {
            // count is the pub's index within the storey, and each pub shows num = 3 heroes taken
            // from positions 3*count to 3*count+2 of the drawn list. Count 1, for example, shows
            // role[3], role[4] and role[5].
            int count = TrialNodeConfigCategory.Instance.GetPubNodeIndex(self.InStorey, TrialNodeConfigCategory.Instance.GetInArrange(nodeId)); ;
            int num = 3;
            DData data = new DData();
            // Seeding with RandomSeed alone makes the 12-hero draw identical for every pub in the
            // run, so different pubs show separate slices of the same list.
            using (RandomX random = RandomX.Get(self.RandomSeed))
            {
                List<int> list = UnitConfigCategory.Instance.GetUnitIdList(player, UnitType.Guard, Quality.Orange, ExQuality.None, true);
                if (self.IsUnlockLeader)
                {
                    list.AddRange(UnitConfigCategory.Instance.GetUnitIdList(player, UnitType.Charger, Quality.Orange, ExQuality.None, true));
                }
                List<int> role = random.SelectItems(list, 12);
                int q = num * count;
                for (int k = q; k < (num * (count + 1)); k++)
                {
                    int RoleId = role[k];
                    // Entries with id 0 are skipped and produce no hero.
                    if (RoleId != 0)
                    {
                        int index = 1;
                        int[] equip = new int[4];
                        // EquipQulity holds one quality per equipment slot. Slot index 1 goes to
                        // equip[0], and so on, so every pub hero gets the same equipment set
                        // derived from the player's own gear.
                        foreach (int item in self.EquipQulity)
                        {
                            int config = ItemConfigCategory.Instance.GetHeroEquip(index, (Quality)item);
                            equip[(index - 1)] = config;
                            index++;
                        }
                        // Each hero is keyed by its id as a string, with pub level, pub quality,
                        // equipment, equipment levels and holy-item level.
                        data.Add(RoleId.ToString(), new DData("Lv", self.PubLevel, "Qu", self.PubQulity, "Eq", equip, "El", self.EquipLevel, "Hl", self.HolyItemLv));
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Derives pub hero quality, level, equipment and holy level from the player's best MaxUnit
        /// units, so pub heroes match the player's current strength.
        /// </summary>
        public static void InitPubData(this TrialInfo self, Player player)
        {
            //初始化酒馆数据
            int equalQuality = player.UnitContainer.GetEqualQuality(self.MaxUnit);
            // Quality is raised to at least 3, so for example an average of 2 becomes 3.
            if (equalQuality < 3)
            {
                equalQuality = 3;
            }
            self.PubQulity = equalQuality;
            int level = player.UnitContainer.GetEqualLevel(self.MaxUnit);
            // Level is raised to at least 1, then capped at the maximum level for the pub quality;
            // with a cap of 60, a level of 75 becomes 60.
            if (level <= 0)
            {
                level = 1;
            }
            int max = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(UnitForce.CommonSS, self.PubQulity);
            self.PubLevel = Math.Min(max, level);

            // Both lists start with four zeros, and SetTrialPubEquipData writes one entry per
            // GlobalConstant.EquipTypes entry, so the two must agree in size.
            List<int> qulityList = new List<int>() { 0, 0, 0, 0 };
            List<int> levelList = new List<int>() { 0, 0, 0, 0 };
            player.HeroEquips.SetTrialPubEquipData(qulityList, levelList, self.MaxUnit);
            self.EquipQulity = qulityList;
            self.EquipLevel = levelList;

            // Below orange quality, pub heroes get holy level -1; otherwise they get the player's
            // holy level across MaxUnit units.
            if (SingleComponent<CollectionUtil>.Instance.IsQualitySmaller(equalQuality, (int)Quality.Orange))
            {
                self.HolyItemLv = -1;
            }
            else
            {
                self.HolyItemLv = player.HolyItems.GetEqualHolyLevel(self.MaxUnit);
            }
        }

        public static void SetTrialPubEquipData(this HeroEquipContainer self, List<int> qulity, List<int> level, int num)
        {

            int index = 0;

            // The caller's count is saved so that num can be reset for each equipment type after
            // it has been shrunk for a type with few items.
            int maxNum = num;
            foreach (EquipType equipType in GlobalConstant.EquipTypes)
            {
                num = maxNum;
                List<EquipEns> typeList = new List<EquipEns>() { };

                foreach (EquipEns equip in self.Values)
                {
                    ItemConfig config = ItemConfigCategory.Instance.Get(equip.ClassId);
                    // An item belongs to a type when the type's flags include the bit 1 << its
                    // config ChildType.
                    if (equipType.Is((EquipType)(1 << config.ChildType)))
                    {
                        typeList.Add(equip);
                    }
                }
                // Items are sorted by their quality rank so the averaging below reads the first
                // num items in that order.
                typeList.SortQ(x =>
                {
                    ulong value = 0;
                    value.SetSortValueBits(0, 10, SingleComponent<CollectionUtil>.Instance.GetQualityNo(x.GetQuality(),true));
                    return value;
                }, true);

                // When the player owns fewer items of this type than requested, only those items
                // are averaged.
                if (typeList.Count < num)
                {
                    num = typeList.Count;
                }

                // Quality is averaged as a position in CollectionUtil.Qualities with integer
                // division, then capped at the last position. Positions 4, 3 and 2 give 9 / 3 = 3.
                // With no items, q stays 0 and no division happens, so the result is Qualities[0].
                int q = 0;
                for (int i = 0; i < num; i++)
                {
                    q = q + SingleComponent<CollectionUtil>.Instance.Qualities.IndexOf(typeList[i].GetQuality());
                }
                if (q != 0)
                {
                    q = q / num;
                }
                if (q >= SingleComponent<CollectionUtil>.Instance.Qualities.Count)
                {
                    q = SingleComponent<CollectionUtil>.Instance.Qualities.Count - 1;
                }
                qulity[index] = SingleComponent<CollectionUtil>.Instance.Qualities[q];

                // Level is averaged the same way, so a type with no items gets level 0; index then
                // moves on to the next output slot.
                int l = 0;
                for (int i = 0; i < num; i++)
                {
                    l = l + typeList[i].Level;
                }
                if (l != 0)
                {
                    l = l / num;
                }
                level[index] = l;
                index++;
            }
        }

        /// <summary>
        ///初始化基础节点数据  
        /// </summary>
        public static void InitBaseNodeData(this TrialInfo self, Player player)
        {
            Dictionary<int, TrialEventType> nodeList = new Dictionary<int, TrialEventType>();
            // Fills the map with the current storey's node events, numbered and typed as in
            // SetStoreyNodeEven.
            self.SetStoreyNodeEven(nodeList);
            foreach (KeyValuePair<int, TrialEventType> node in nodeList)
            {
                switch (node.Value)
                {
                    case TrialEventType.Start:
                        break;
                    case TrialEventType.Ordinary:
                        break;
                    case TrialEventType.Elite:
                        break;
                    case TrialEventType.Boss:
                        break;
                    case TrialEventType.Shop:
                        break;
                    case TrialEventType.Pub:
                        break;
                    case TrialEventType.Camp:
                        break;
                    case TrialEventType.Altar:
                        break;
                    case TrialEventType.OnlyRandom:
                        break;
                    case TrialEventType.AllRandom:
                        break;
                    case TrialEventType.Next:
                        break;
                    case TrialEventType.Over:
                        break;
                }
            }
        }

        /// <summary>
        ///站强节点是否结束
        /// </summary>
        public static bool InStandIsOver(this TrialInfo self, TrialNodeContainer nodeContainer)
        {
            // Looks up the node of the current stand on the current storey and returns its IsStart
            // flag. That node must already exist, because the lookup result is used without a null
            // check.
            long iid = TrialNodeEns.GetIID(self.InStand, self.InStorey);
            return nodeContainer.GetNodeByIID(iid).IsStart;
        }
        /// <summary>
        ///战斗奖励 
        /// </summary>
        public static void GetBattleReward(this TrialInfo self, List<RewardInfo> rewardInfos, TrialEventType type)
        {
            // Without a reward config for the run's chapter, nothing is added to the list.
            TrialRewardConfig config = TrialRewardConfigCategory.Instance.GetConfig(self.InChapter);
            if (config != null)
            {
                Role helper = self.Domain;
                int print = config.TrialPrint;
                // Trial print is granted for every battle type, including types that match no case
                // below.
                rewardInfos.Add(RewardInfo.Create((int)MiscOperateType.TrialPrint, print));
                long unitExp = self.UnitExp;
                long gold = self.Gold;
                // Exp and gold are the chapter factor times the run's base, so a factor of 2 with
                // UnitExp 150 gives 300. A zero factor or zero base adds no entry. Elite and Boss
                // also grant throne cores, and only Boss grants diamonds.
                switch (type)
                {
                    case TrialEventType.Ordinary:
                        if (config.UnitExpOrdinary != 0 && unitExp != 0)
                        {
                            rewardInfos.Add(RewardInfo.Create((int)MiscOperateType.ExploreUnitExp, config.UnitExpOrdinary * unitExp));
                        }
                        if (config.GoldOrdinary != 0 && gold != 0)
                        {
                            rewardInfos.Add(RewardInfo.Create((int)MiscOperateType.Gold, config.GoldOrdinary * gold));
                        }
                        break;

                    case TrialEventType.Elite:
                        if (config.UnitExpElite != 0 && unitExp != 0)
                        {
                            rewardInfos.Add(RewardInfo.Create((int)MiscOperateType.ExploreUnitExp, config.UnitExpElite * unitExp));
                        }
                        if (config.GoldElite != 0 && gold != 0)
                        {
                            rewardInfos.Add(RewardInfo.Create((int)MiscOperateType.Gold, config.GoldElite * gold));
                        }
                        if (config.ThroneCoreElite != 0)
                        {
                            rewardInfos.Add(RewardInfo.Create((int)ExploreThingType.ThroneCore, config.ThroneCoreElite));
                        }
                        break;
                    case TrialEventType.Boss:
                        if (config.ThroneCoreBoss != 0)
                        {
                            rewardInfos.Add(RewardInfo.Create((int)ExploreThingType.ThroneCore, config.ThroneCoreBoss));
                        }
                        if (config.DiamondBoss != 0)
                        {
                            rewardInfos.Add(RewardInfo.Create(ItemClass.Diamond, config.DiamondBoss));
                        }
                        if (config.UnitExpBoss != 0 && unitExp != 0)
                        {
                            rewardInfos.Add(RewardInfo.Create((int)MiscOperateType.ExploreUnitExp, config.UnitExpBoss * unitExp));
                        }
                        if (config.GoldBoss != 0 && gold != 0)
                        {
                            rewardInfos.Add(RewardInfo.Create((int)MiscOperateType.Gold, config.GoldBoss * gold));
                        }
                        break;
                }
            }
        }

        /// <summary>
        ///获取英雄层宝箱掉落  
        /// </summary>
        public static List<BonusInfo> GetStoreyReward(this TrialInfo self)
        {
            // Returns null when no config exists for the chapter and storey, so callers must
            // handle null.
            TrialStoreyRewardConfig config = TrialStoreyRewardConfigCategory.Instance.GetConfig(self.InChapter, self.InStorey);
            if (config != null)
            {
                return config.GetBonusInfos();
            }
            return null;
        }
        /// <summary>
        ///计算商店数据包 
        /// </summary>
        public static List<int> GetShopData(this TrialInfo self, int nodeId)
        {
            List<int> list = new List<int>() { };
            // Same seed formula as GetRandomRobote, so a node's shop stock stays the same across
            // requests within a run.
            using (RandomX random = RandomX.Get(self.RandomSeed + nodeId + self.InStorey * 100))
            {
                // Draws one config for each of slots 0 to 3 for the run's chapter; ids of 0 or
                // below are dropped, so the list can hold fewer than four entries.
                for (int i = 0; i < 4; i++)
                {
                    int id = random.SelectItem(TrialSecretShopConfigCategory.Instance.GetConfigBySlot(self.InChapter, i)).Id;
                    if (id > 0)
                    {
                        list.Add(id);
                    }
                }
            }
            return list;
        }
        /// <summary>
        ///检查节点第一次执行  
        /// </summary>
        public static TrialNodeEns CheckFirstExecution(this TrialInfo self, Player player, int nodeId, int type)
        {
            // Nodes are keyed by node id and the current storey, so the same node id on another
            // storey is a separate record.
            long key = TrialNodeEns.GetIID(nodeId, self.InStorey);
            TrialNodeEns dData = player.TrialNodeContainer.GetNodeByIID(key);
            // Only the first visit creates the node and moves InNode to it; later visits return
            // the stored node unchanged and leave InNode as it was.
            if (dData == null)
            {
                player.TrialNodeContainer.New(RadixHelper.UID(key), new DData("Type", type));
                TrialNodeEns data = player.TrialNodeContainer.GetNodeByIID(key);
                data.NodeId = nodeId;
                data.Storey = player.Trial.InStorey;
                data.Type = type;
                self.InNode = nodeId;

                switch ((TrialEventType)type)
                {
                    case TrialEventType.Ordinary:
                    case TrialEventType.Elite:
                    case TrialEventType.Boss:
                        // Battle types rely on the container creating a TrialBattleNodeEns for
                        // them; the eight-entry arrays start at HP 100 and at -1 for cooldown and
                        // holy values.
                        TrialBattleNodeEns dData2 = data as TrialBattleNodeEns;
                        dData2.ActorId = IdGenerater.GenerateId(0);
                        dData2.HpP = new int[] { 100, 100, 100, 100, 100, 100, 100, 100 };
                        dData2.CdP = new int[] { -1, -1, -1, -1, -1, -1, -1, -1 };
                        dData2.HolyP = new int[] { -1, -1, -1, -1, -1, -1, -1, -1 };
                        // The storey-3 boss is created with IsGetRemains already set, so
                        // CheckNeedGiveRemains never offers relics for it.
                        if (type == (int)TrialEventType.Boss && self.InStorey == 3)
                        {
                            dData2.IsGetRemains = true;
                        }
                        break;
                    case TrialEventType.Start:
                        break;
                    case TrialEventType.Shop:
                        break;
                    case TrialEventType.Pub:
                        break;
                    case TrialEventType.Camp:
                        break;
                    case TrialEventType.Altar:
                        break;
                    case TrialEventType.OnlyRandom:
                        break;
                    case TrialEventType.AllRandom:
                        break;
                    case TrialEventType.Next:
                        break;
                    case TrialEventType.Over:
                        break;
                }
                TA.LogTrial(player.Role, 100, "1");
                return data;
            }
            return dData;
        }

        /// <summary>
        ///检查是否过期  
        /// </summary>
        public static bool CheckTimeOver(this TrialInfo self)
        {
            // The run expires once today's day start reaches RefreshTime plus 2*24*60*60 = 172800;
            // a run stamped at T stays valid while the day start is below T + 172800.
            return DateMgr.Game.GetDayStartTime() >= (self.RefreshTime + 2 * 24 * 60 * 60);
        }

        /// <summary>
        ///请求遗俱  
        /// </summary>
        public static void GetRemains(this TrialInfo self, int configId)
        {
            // Unknown config ids are ignored. A relic is added to Remains only once, so repeat
            // calls neither duplicate it nor reset its win data.
            TrialRemainsConfig config = TrialRemainsConfigCategory.Instance.Get(configId);
            if (config != null)
            {
                if (!self.Remains.Contains(configId))
                {
                    self.Remains.Add(configId);
                    self.Remains = self.Remains;
                    // Type-2 relics get a win-data entry keyed by config id with v = 0.
                    if (config.Type == 2)
                    {
                        self.RemainsWinData.Set(configId.ToString(), new DData("v", 0));
                    }
                }
                // Type-7 relics are also tracked in WinCureRemains, again only once.
                if (!self.WinCureRemains.Contains(configId) && config.Type == 7)
                {
                    self.WinCureRemains.Add(configId);
                    self.WinCureRemains = self.WinCureRemains;
                }
            }
        }

        /// <summary>
        ///检查是否需要给遗物  
        /// </summary>
        public static bool CheckNeedGiveRemains(this TrialInfo self, Player player)
        {
            long key = TrialNodeEns.GetIID(self.InStand, self.InStorey);
            TrialNodeEns tempNode = player.TrialNodeContainer.GetNodeByIID(key);
            // Relics are due only when the current stand's node exists, has started, is a battle
            // node and has not yet granted relics.
            if (tempNode != null && tempNode.IsStart && tempNode is TrialBattleNodeEns && !(tempNode as TrialBattleNodeEns).IsGetRemains)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///获取遗物列表 
        /// </summary>
        public static List<int> GetRemainsList(this TrialInfo self, Player player)
        {
            List<int> qualityList = new List<int>() { };
            List<int> randomQualityList = new List<int>() { };
            List<int> blueRemainsList = new List<int>() { };
            List<int> purpleRemainsList = new List<int>() { };
            List<int> orangeRemainsList = new List<int>() { };
            // Starts from every relic of each quality and removes those already owned, so an offer
            // never repeats an owned relic.
            TrialRemainsConfigCategory.Instance.CopyRemains(Quality.Blue, blueRemainsList);
            TrialRemainsConfigCategory.Instance.CopyRemains(Quality.Purple, purpleRemainsList);
            TrialRemainsConfigCategory.Instance.CopyRemains(Quality.Orange, orangeRemainsList);
            foreach (int ownedRemains in self.Remains)
            {
                blueRemainsList.Remove(ownedRemains);
                purpleRemainsList.Remove(ownedRemains);
                orangeRemainsList.Remove(ownedRemains);
            }

            long key = TrialNodeEns.GetIID(self.InStand, self.InStorey);
            // The current stand's node must exist and be a battle node, because its Type is read
            // without a check.
            TrialBattleNodeEns tempNode = player.TrialNodeContainer.GetNodeByIID(key) as TrialBattleNodeEns;

            // Seeded by node and storey, so asking again at the same node rolls the same offer.
            using (RandomX random = RandomX.Get(self.RandomSeed + self.InNode + self.InStorey * 100))
            {
                int max;
                int first;
                int second;
                int ran;
                // Quality codes 1, 2 and 3 mean blue, purple and orange pools.
                switch (tempNode.Type)
                {
                    case (int)TrialEventType.Ordinary:
                        first = CommonConfig.TrialRemainBule[0];
                        second = CommonConfig.TrialRemainBule[1];
                        // Three rolls from 1 to 100: at or below first gives blue and at or below
                        // second gives purple, otherwise blue. Once a purple is rolled, first
                        // becomes 100, so later rolls are all blue and there is at most one
                        // purple. With thresholds 70 and 90, rolls 50, 85 and 95 give 1, 2, 1.
                        for (int i = 0; i < 3; i++)
                        {
                            ran = random.Select(1, 100);
                            if (ran <= first)
                            {
                                qualityList.Add(1);
                            }
                            else if (ran <= second)
                            {
                                qualityList.Add(2);
                                first = 100;
                            }
                            else
                            {
                                qualityList.Add(1);
                            }
                        }
                        break;
                    case (int)TrialEventType.Elite:
                        first = CommonConfig.TrialRemainPurple[0];
                        second = CommonConfig.TrialRemainPurple[1];
                        int third = CommonConfig.TrialRemainPurple[2];
                        // The first two rolls map through three thresholds, and a roll above the
                        // third adds nothing.
                        for (int i = 0; i < 3; i++)
                        {
                            ran = random.Select(1, 100);
                            if (i != 2)
                            {
                                if (ran <= first)
                                {
                                    qualityList.Add(1);
                                }
                                else if (ran <= second)
                                {
                                    qualityList.Add(2);
                                }
                                else if (ran <= third)
                                {
                                    qualityList.Add(3);
                                }
                            }
                            else
                            {
                                // The third pick breaks streaks: two blues force purple or orange,
                                // two oranges force blue or purple. Otherwise it maps this
                                // iteration's roll through the same thresholds.
                                if (qualityList[0] == 1 && qualityList[1] == 1)
                                {
                                    ran = random.Select(2, 3);
                                    qualityList.Add(ran);
                                }
                                if (qualityList[0] == 3 && qualityList[1] == 3)
                                {
                                    ran = random.Select(1, 2);
                                    qualityList.Add(ran);
                                }
                                if (qualityList.Count == 2)
                                {
                                    if (ran <= first)
                                    {
                                        qualityList.Add(1);
                                    }
                                    else if (ran <= second)
                                    {
                                        qualityList.Add(2);
                                    }
                                    else if (ran <= third)
                                    {
                                        qualityList.Add(3);
                                    }
                                }
                            }
                        }
                        break;
                    case (int)TrialEventType.Boss:
                        // Boss nodes always offer three orange relics.
                        qualityList.Add(3);
                        qualityList.Add(3);
                        qualityList.Add(3);
                        break;

                }

                Dictionary<int, int> value = new Dictionary<int, int>();
                int num = 0;
                // For each quality, relic ids are keyed by running weight totals, and a roll from
                // 1 to the total picks the first key at or above it. Weights 10, 30 and 60 give
                // keys 10, 40 and 100, so a roll of 35 picks the second relic.
                foreach (var index in qualityList)
                {
                    value.Clear();
                    num = 0;
                    switch (index)
                    {
                        case 1:
                            foreach (var config in blueRemainsList)
                            {
                                TrialRemainsConfig remainsconfig = TrialRemainsConfigCategory.Instance.Get(config);
                                num = num + remainsconfig.Weight;
                                value.Add(num, config);

                            }
                            break;
                        case 2:
                            foreach (var config in purpleRemainsList)
                            {
                                TrialRemainsConfig remainsconfig = TrialRemainsConfigCategory.Instance.Get(config);
                                num = num + remainsconfig.Weight;
                                value.Add(num, config);
                            }
                            break;
                        case 3:
                            foreach (var config in orangeRemainsList)
                            {
                                TrialRemainsConfig remainsconfig = TrialRemainsConfigCategory.Instance.Get(config);
                                num = num + remainsconfig.Weight;
                                value.Add(num, config);
                            }
                            break;
                    }

                    ran = random.Select(1, num);
                    foreach (var index1 in value)
                    {
                        if (ran <= index1.Key)
                        {
                            randomQualityList.Add(index1.Value);
                            // The picked relic is removed from every pool, so one offer never
                            // holds the same relic twice.
                            blueRemainsList.Remove(index1.Value);
                            purpleRemainsList.Remove(index1.Value);
                            orangeRemainsList.Remove(index1.Value);
                            break;
                        }
                    }
                }
            }

            return randomQualityList;
        }

        #region 单人生存玩法
        /// <summary>
        ///初始化人数  
        /// </summary>
        public static void SetMaxUnitNum(this TrialInfo self, Player player)
        {
            // MaxUnit is the number of unlocked slots among AllTrialSlot. InitPubData reads it as
            // the unit count for pub quality, level, equipment and holy level.
            int num = 0;
            foreach (int index in GlobalConstant.AllTrialSlot)
            {
                if (player.IsSlotUnlock(index))
                {
                    num++;
                }
            }
            self.MaxUnit = num;
        }
        #endregion
    }
}
