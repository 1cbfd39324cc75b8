/*
 * Extension methods on Player and Role that unlock features, schedule the relic energy
 * notification, run data repair, build draw pools and assemble team data snapshots. DoUnlock is
 * the main path. It reads the unlock config and marks a feature unlocked only once. It then runs
 * setup for that feature through a switch and a chain of if blocks, unlocks shops, and finally
 * unlocks the linked main building by calling itself. Many Player methods just forward to the
 * player's Role. GetTeamDb starts a DData with the actor id, BuildTeamData adds the team layout,
 * mode-specific extras, equipment and emblems, and BuildCommonData adds the shared part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;
using EventType = ETModel.EventType;


namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        #region 资源

        /// <summary>
        /// Finds the earliest time at which any relic will reach its first consume amount of energy
        /// and schedules notification type 2 for that time, or removes it when no relic is short.
        /// </summary>
        public static void UpdateRelic(this Player self)
        {
            // With no relics the method returns before the set/remove step, so an existing
            // notification 2 is left as it is.
            if (self.Relics.Count <= 0)
                return;
            // long.MaxValue is a sentinel that stays in place when every relic already has enough
            // energy, which sends the code to RemoveNotification.
            long timestamp = long.MaxValue;
            int now = DateMgr.Game.Now;
            
            foreach (var o in self.Relics.Values)
            {
                RelicEns ens = o as RelicEns;                
                RelicLevelConfig config = ens.GetLevelConfig();
                if (ens.Energy < config.GetConsume(0))
                {
                    // Refill time is the base time plus missing energy times the period; the base
                    // is BalanceTime, or now when BalanceTime is 0. Example: BalanceTime 1000,
                    // consume 10, energy 4, Period 60 gives 1000 + 6*60 = 1360.
                    long time = (ens.BalanceTime > 0 ? ens.BalanceTime : now) + (config.GetConsume(0) - ens.Energy) * config.Period;
                    if (time < timestamp)
                        timestamp = time;
                }
            }
            // Convert.ToInt32 throws OverflowException when the value exceeds int.MaxValue, so the
            // computed time must fit in an int.
            if (timestamp > 0 && timestamp < long.MaxValue)
                self.SetNotification(2, Convert.ToInt32(timestamp));
            else
                self.RemoveNotification(2);
        }

        /// <summary>
        /// 检查推送通知是否已保存
        /// </summary>
        /// <param name="self"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool CheckPushNotificationSave(this Player self, int type)
        {
            // Negates BitsHelper.CheckBit, so the result is true when that check reports false for
            // the bit of this type in PushNotificationSave.
            return !BitsHelper.CheckBit(self.Profile.PushNotificationSave, type);
        }
        
        #endregion
        
        #region 修正

        /// <summary>
        /// 数据修正
        /// </summary>
        /// <param name="self"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Revise(this Player self) { self.Role.Revise(); }
        static void Revise(this Role self)
        {

        }

        #endregion

        #region 修复

        /// <summary>
        /// 数据修复
        /// </summary>
        /// <param name="self"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Repair(this Player self) { self.Role.Repair(); }
        /// <summary>
        /// Exceptions from the repair step are logged and swallowed, so the caller continues even
        /// when the repair fails.
        /// </summary>
        public static void Repair(this Role self)
        {
            try
            {
                RepairDorneTra.Execute(self);
            }
            catch (Exception e) { Log.Error(e); }
        }
        #endregion

        #region 解锁
        /// <summary>
        /// Synchronous entry point that starts the async DoUnlock with Coroutine and does not wait.
        /// Awaited steps such as the ladder load finish after this returns.
        /// </summary>
        public static void DoUnlock(this Role self, int unlockKind)
        {
            self.Player.DoUnlock(unlockKind).Coroutine();
        }

        /// <summary>
        /// Unlocks a feature once and runs its one-time setup. Missing or disabled configs stop
        /// early, and an already-unlocked kind does nothing. After the per-kind work, shop unlocks
        /// and the main building unlock run for every newly unlocked kind.
        /// </summary>
        public static async ETTask DoUnlock(this Player self, int unlockKind, bool isDebug = false)
        {
            UnlockConfig config = SingleComponent<UnlockHelper>.Instance.GetConfig(unlockKind);
            // An unknown kind is logged and ignored, and it is not marked unlocked.
            if (config == null)
            {
                Log.Error($"尝试解锁不存在配置的功能: {unlockKind}，请检查配置");
                return;
            }

            // A disabled feature returns without logging and without being marked, so it can still
            // be unlocked later if the config changes.
            if (config.Disable) 
                return;
            // This guard makes the method idempotent. Because SetUnlock runs before the side
            // effects, nested calls (36 into 75, or the main building recursion) see the kind as
            // unlocked and never repeat its setup.
            if (!self.IsUnlock(unlockKind))
            {
                self.SetUnlock(unlockKind, true);
                TA.LogUnlock(self, unlockKind, config.Name);
                switch (unlockKind)
                {
                    #region 奇遇
                    case 1:
                        {
                            self.Lodes.TryUnlockLode();
                            self.Profile.LodeBossType = 3;
                            // Adding 24*3600 seconds before taking the day start sets the boss
                            // time to the start of the next day.
                            self.Profile.LodeBossTime = DateMgr.Game.GetDayStartTime(DateMgr.Game.Now + 24 * 3600);
                        } break;
                    #endregion

                    #region 探索
                    case 5:
                        {
                            self.Role.Explore.Refresh(RoleSystem.CreateExploreDBase(), false);
                        } break;
                    #endregion

                    #region 神兽
                    case 6:
                        {
                            // Shape 100 is added before the attribute and fetter refreshes so that
                            // both include it.
                            self.Role.ShapeContainer.AddShape(100);
                            self.Role.CultivateData.RefreshShapesAttr();
                            self.Role.CultivateData.RefreshShapeFetter();
                            self.AddExtraMessage(48);
                        } break;
                    #endregion

                    #region 杯赛

                    // Kinds 11 and 12 share one rank unlock call, which receives unlockKind to
                    // tell them apart.
                    case 11:
                    case 12:
                        RankComponentSystem.TryUnlock(SingleComponent<RankComponent>.Instance, self.Role, unlockKind);
                        break;

                    #endregion

                    #region 天梯
                    case 16:
                        {
                            // PVE team 31 is copied before the ladder load. The await means the
                            // later shop and main building steps run only after the load
                            // completes.
                            self.Role.Teams.CopyFromPve(31, false);
                            await RoleSystem.LoadLadder(self);
                        }
                        break;
                    #endregion

                    #region 战功
                    case 13:
                        {
                            self.RewardBoard.GenerateTasks();
                        } break;
                    #endregion

                    #region 战术
                    case 23:
                        {
                            self.Role.Profile.SetTactics(0, true);
                            self.AddExtraMessage(48);
                        } break;

                    #endregion
                    #region 小兵崛起
                    case 36:
                        {
                            self.Role.RefreshResonateLevel(false);
                            // Sets unit slot flags for slots 0 and 1.
                            for (int i = 0; i < 2; i++)
                            {
                                self.Role.ResonanceInfo.SetUnitSlotFlag(i);
                            }

                            // Unlocking 36 can cascade into 75 when config 75 is enabled, 75 is
                            // not yet unlocked and the unit level has reached its UnlockValue. For
                            // example, with UnlockValue 20 and UnitLevel 25, kind 75 is unlocked
                            // here.
                            UnlockConfig unlockConfig = SingleComponent<UnlockHelper>.Instance.GetConfig(75);
                            if (!unlockConfig.Disable && !self.IsUnlockResonanceMax() && self.ResonanceInfo.UnitLevel >= unlockConfig.UnlockValue)
                            {
                                await self.DoUnlock(75);
                            }

                            // Runs after the possible unlock of 75, so the holy resonance refresh
                            // sees the max state.
                            self.Role.ResonanceInfo.RefreshHolyResonance();
                        }

                        break;
                    #endregion

                    #region 小兵崛起·极
                    case 75:
                        {
                            // The max is unlocked before the level limit refresh so that the new
                            // limit reflects it.
                            self.Role.ResonanceInfo.UnlockResonanceMax();
                            self.Role.ResonanceInfo.RefreshLevelLimit();
                        }

                        break;
                    #endregion

                    #region 邮轮（10-9）
                    case 38:
                        {
                            self.SetRecord(RecordType.LordCruise, true);
                        }
                        break;
                    #endregion

                    #region 世界首领（29-9）
                    case 51:
                        // Sets the race battle count once when the feature becomes available.
                        self.Profile.SetRaceBattleNum();
                        break;
                    #endregion
                    #region 钻石试炼
                    case 97:
                        {
                            self.DiamondAdventure.SetTaskValue(5, 1);
                            // Task 5 is set before UpdateDaily so the daily update sees it.
                            self.DiamondAdventure.UpdateDaily();
                        }

                        break;
                    #endregion
                    #region 虚空奇境第一次解锁
                    case 73:
                        {
                            self.GiveBonus(1043, 1, "解锁");
                        } break;
                    #endregion

                    #region 杯赛2.0
                    case 103:
                    {
                        // The join runs before Sync so that the sync includes the zone just
                        // joined.
                        CupMatchSystem.TryJoinZoneDan(SingleComponent<CupMatchComponent>.Instance, self.Role);
                        CupMatchSystem.Sync(SingleComponent<CupMatchComponent>.Instance, self.Role);
                        break;
                    }
                    #endregion
                    #region 英雄库
                    case 43:
                    {
                        // The rebate is awaited, so the common shop and building steps wait for
                        // it.
                        await ChargeComponentSystem.RebateAsync(SingleComponent<ChargeComponent>.Instance, self.Role);
                        break;
                    }
                    case 52:
                    {
                        // Sends the reservation bonus by mail rather than granting items directly.
                        GiveReservationBonus(self.Role);
                        break;
                    }
                    #endregion
                    #region 圣域碎片（活动）
                    case 132:
                        {
                            // Activity 37's balance time is reset to the day start only when the
                            // role has that activity; ResetTimes is set to 1 in every case.
                            var activity = self.Role.GetActivity(37);
                            if (activity != null)
                                activity.BalanceTime = DateMgr.Game.GetDayStartTime();
                            
                            self.GloryJourneyInfo.ResetTimes = 1;  
                        }
                        break;
                    #endregion

                    #region 碎片掉落

                    case 162:
                    {
                        // Node key (1, 11) is looked up in the map config and recorded as reached.
                        int mapNodeKey = OriginAltarMapConfigCategory.Instance.GetMapNodeKey(1, 11);
                        self.Role.OriginAltarInfo.SetNode(mapNodeKey);
                        break;
                    }

                    #endregion
                }
                
                // None of the kinds handled by these if blocks appears in the switch above, so
                // each newly unlocked kind gets at most one of the two kinds of handling.
                if (unlockKind == 157)
                {
                    // Shop 26 is refreshed only when the role already has it.
                    var shop = self.Role.GetShop(26);
                    if (shop != null)
                        ShopComponentSystem.SHOP_REFRESH(SingleComponent<ShopComponent>.Instance, self.Role, new DData("id", 26), true);
                }

                if (unlockKind == 159)
                {
                    var activity2 = self.Role.GetActivity(50);
                    if (activity2 != null)
                        activity2.BalanceTime = DateMgr.Game.GetDayStartTime();
                }

                if (unlockKind == 150)
                {
                    //创建圣域阵容
                    self.Role.Teams.CopyFromPve(45, true);
                    // The holy vault unlock time is stored as the start of the current day.
                    self.Role.HolyVaultInfo.UnlockTime = DateMgr.Game.GetDayStartTime();
                }

                if (unlockKind == 146)
                {
                    // 钓鱼解锁时
                    self.FishingInfo.BalanceTime = DateMgr.Game.Now;
                    self.GiveBonus(1282, 10, "解锁"); // 解锁送钓具
                    // Runs after BalanceTime is set so the push is based on the new fishing time.
                    self.UpdateFishingPush();
                }

                if (unlockKind == 147)
                {
                    self.Role.GiveBonus(1180, 200, "解锁"); // 解锁送试炼币
                    self.Role.GiveBonus(1181, 50, "解锁"); // 解锁送试炼卡
                    self.Role.GiveBonus(1182, 5, "解锁"); // 解锁送试炼卡抽卡
                }

                if (unlockKind == 144)
                {
                    // Recomputes which reinforcement slots are open now that the feature is
                    // unlocked.
                    self.RefreshReinforcementsSlotUnlock();
                }

                if (unlockKind == 155)
                {
                    // Shop 25 is looked up on the player's Shops, and its goods are refreshed only
                    // when the shop exists.
                    var shop = self.Shops.Get(25);
                    if (shop != null)
                    {
                        shop.RefreshShopGood();
                    }
                }

                if (unlockKind == 160)
                {
                    // The counters are cleared before QuickTeam and UpdateDaily so that both start
                    // from a fresh state.
                    self.JobTrialInfo.BattleCount = 0;
                    self.JobTrialInfo.RefreshTime = 0;
                    self.JobTrialInfo.QuickTeam();
                    self.JobTrialInfo.UpdateDaily();
                }

                if (unlockKind == 117)
                {
                    // 同步配置到当前角色
                    ICollection<HomeGuardHeroConfig> HomeGuardHerolist = HomeGuardHeroConfigCategory.Instance.Values;
                    // Only star home guard heroes are added. iid starts at 0 and is passed by ref,
                    // then used to look up the unit. The level is set to 1 only when that unit
                    // exists and has the HomeGuard type.
                    foreach (HomeGuardHeroConfig homeGuardHero in HomeGuardHerolist)
                    {
                        if (!homeGuardHero.IsStar)
                            continue;

                        long iid = 0L;
                        AddSpecialUnit(self, ref iid, homeGuardHero.Unit, "家园守卫", (int)UnitType.HomeGuard);

                        var unit = self.GetUnit(iid);
                        if (unit == null || unit.Type != (int)UnitType.HomeGuard) // 已有的英雄类型与原来不同，则不处理
                            continue;
                            
                        unit.Level = 1;
                    }
                }
                #region 骰子地图

                if (unlockKind == 116)
                {
                    // Kind 116 retries the lode unlock only when kind 1 is already unlocked, so
                    // the lode still opens when the two are unlocked in either order.
                    if (self.IsUnlock(1))
                        self.Lodes.TryUnlockLode();
                }

                if (unlockKind == 120)
                {
                    // Both tower levels start at 100. The TrialTower team is created only when the
                    // role has none.
                    self.TrialTowerInfo.AllLevel = 100;
                    self.TrialTowerInfo.SingleLevel = 100;
                    if (!self.Role.ExistTeam(TeamType.TrialTower))
                    {
                        self.Role.Teams.Create(TeamConfig.GetTeam(TeamType.TrialTower), false);
                    }
                }

                if (unlockKind == 119)
                {
                    DiceMapInfo diceMapInfo = self.DiceMapInfo;
                    int dValue = 20;
                    // Grants 20 of item 1139 when the dice map unlocks.
                    GiveBonus(self, 1139, dValue, "解锁");
                    int time = DateMgr.Game.GetDayStartTime();
                    int nextTime = time + 12 * 3600;
                    // Uses the midday mark when now has reached it, and the day start otherwise.
                    // Example: day start T and now T+50000 gives T+43200; now T+1000 gives T.
                    diceMapInfo.BalanceTime = DateMgr.Game.Now >= nextTime ? nextTime : time;
                    
                    // Level-up state is reset from the current level and guard count before the
                    // score is posted.
                    self.DiceMapNodeContainer.ResetLevelUp(diceMapInfo.Level, self.DiceMapNodeContainer.GuardenNum());
                    // Reports the dice map level to the default zone as the player's score.
                    Api.Zone.PostDefaultZone(16002, new DData("player", self.Guid, "score", self.DiceMapInfo.Level));
                }

                #endregion
                
                #region 深渊刷新

                if (unlockKind == 134)
                {
                    var now = DateMgr.Game.Now;
                    // The online reward start time becomes the moment of unlock.
                    self.Profile.OnlineRewardStartTime = now;
                }

                #endregion

                // Every newly unlocked kind is offered to the shop config, whatever was handled
                // above.
                ShopsConfigCategory.Instance.TryUnlock(self.Role, unlockKind);
                // A positive main place means this kind belongs to a building. That building is
                // unlocked by calling this method again, passing isDebug through; the IsUnlock
                // guard stops repeated unlocks.
                var mainBuildingKind = SubBuildingConfigCategory.Instance.GetMainPlace(unlockKind);
                if (mainBuildingKind > 0)
                {
                    await self.DoUnlock(mainBuildingKind, isDebug); 
                }
            }
        }

        /// <summary>
        /// Builds a personal mail with the welcome title, the content and the s_ReservationBonus
        /// attachment, and posts it to the role's Guid.
        /// </summary>
        private static void GiveReservationBonus(Role role)
        {
            var mail = Mail.Personal.Create(Mail_Welcome_Title, Mai_Welcome_Content)
                .SetAttach(s_ReservationBonus, "预约礼包");
            MailComponentSystem.Post(mail, role.Guid);
        }

        /// <summary>
        /// Sends a one-off bonus mail only to roles whose CreateTime lies strictly between the two
        /// bounds. Roles at or outside either bound return early. The mail carries s_AppStoreBonus,
        /// is marked important and uses a fixed send time.
        /// </summary>
        public static void GiveAppStoreBonus(this Role role)
        {
            if(role.CreateTime >= 1752854400 || role.CreateTime <= 1751613600) // 创角时间不在活动期间内
                return;
            var mail = Mail.Personal.Create("庆祝苹果AppStore免费榜登顶！", @"在这个激动人心的时刻，我们满怀喜悦地向大家宣布，经过团队不懈的努力与大家的殷切期待，《进击的堡垒》于今日正式上线AppStore，并一举夺得了免费榜Top1的成绩！真心感谢所有玩家们的陪伴和喜爱！是你们的热情参与、宝贵建议与不离不弃，让《进击的堡垒》得以不断成长，绽放出更加璀璨的光芒，在此向全体指挥官们致谢！我们也在快马加鞭的开发新的内容和玩法，敬请期待！
<color=#00000000>空格</color>同时，为了庆祝这历史性的时刻，我们决定给全体指挥官发放【招募令*10、钻石*888】福利！这是我们对大家支持与陪伴的一份小小心意，希望能为你们的冒险之旅增添一份助力，让游戏体验更加丰富多彩。祝大家玩得开心，耍得尽兴！")
                .SetAttach(s_AppStoreBonus, "创角").SetImportant().SetSendTime(1751613586);
            MailComponentSystem.Post(mail, role.Guid);
        }
        
        #endregion
        
        /// <summary>
        /// Random sources come from the Role, so the Player and Role versions share state.
        /// </summary>
        public static RandomX GetRandom(this Player self, long seed)
        {
            return self.Role.GetRandom(seed);
        }

        public static RandomX GetDailyRandom(this Player self, long seed = 0)
        {
            return self.Role.GetDailyRandom(seed);
        }

        #region 检查
        /// <summary>
        /// These checks forward to the Role, which holds the cost, currency and unlock data.
        /// </summary>
        public static bool CheckCost(this Player self, int itemId, int value)
        {
            return self.Role.CheckCost(itemId, value);
        }
        
        public static bool CheckGold(this Player self, int value)
        {
            return self.Role.CheckGold(value);
        }
        
        public static bool CheckUnitExp(this Player self, int value)
        {
            return self.Role.CheckUnitExp(value);
        }
        
        public static bool CheckDiamond(this Player self, int value)
        {
            return self.Role.CheckDiamond(value);
        }
        
        public static bool IsUnlock(this Player self, int id)
        {
            return self.Role.IsUnlock(id);
        }

        public static bool IsSlotUnlock(this Player self, int slot)
        {
            return self.Role.IsSlotUnlock(slot);
        }

        /// <summary>
        /// Counts the unlocked slots among 101–106 (six) and 201–202 (two), so the result is 0 to
        /// 8. Example: 101–104 and 201 unlocked gives 5.
        /// </summary>
        public static int GetHeroSlotCount(this Player self)
        {
            int cnt = 0;
            for (int slot = 101; slot <= 106; ++slot)
            {
                if (self.IsSlotUnlock(slot))
                    ++cnt;
            }

            for (int slot = 201; slot <= 202; ++slot)
            {
                if (self.IsSlotUnlock(slot))
                    ++cnt;
            }

            return cnt;
        }
            

        public static bool IsExercise(this Player self, int id)
        {
            return self.Role.IsExercise(id);
        }
        public static void GetExerciseReceive(this Player self, ExerciseRewardConfig config, ref int prog, ref int need)
        {
            self.Role.GetExerciseRecive(config, ref prog, ref need);
        }

        public static bool IsExerciseReward(this Player self, int id)
        {
            return self.Role.IsExerciseReward(id);
        }
        
        /// <summary>
        /// Resonance stages map to unlock kinds 36, 75 and 156, the same kinds that DoUnlock
        /// handles for resonance.
        /// </summary>
        public static bool IsUnlockResonance(this Player self)
        {
            return self.IsUnlock(36);
        }
        public static bool IsUnlockResonanceMax(this Player self)
        {
            return self.IsUnlock(75);
        }
        public static bool IsUnlockResonanceHoly(this Player self)
        {
            return self.IsUnlock(156);
        }

        public static bool IsInMonthCard(this Player self, long time = 0)
        {
            return self.Role.IsInMonthCard(time);
        }

        public static bool IsInSeasonCard(this Player self, long time = 0)
        {
            return self.Role.IsInSeasonCard(time);
        }
        /// <summary>
        /// A negative level means use the castle's current level.
        /// </summary>
        public static void RefreshNextExp(this Player self, int level = -1)
        {
            if (level < 0)
                level = self.Castle.Level;
            self.NextExp = SingleComponent<PlayerHelper>.Instance.GetPlayerExp(level);
        }

        public static int GetTotalDrawNum(this Role self)
        {
            // Ten-draws count as ten draws each. Example: 7 single draws and 3 ten-draws give 7 +
            // 30 = 37.
            return self.GetRecord(RecordType.DrawNum) + 10 * self.GetRecord(RecordType.Draw10Num);
        }

        /// <summary>
        /// 获取卡池
        /// </summary>
        /// <param name="isUnlockLeader">是否开启英雄抽卡1（英雄解锁抽卡2，如果是英雄解锁，两个都为true）</param>
        /// <param name="quality"></param>
        /// <param name="race"></param>
        /// <returns></returns>
        public static List<int> GetDrawPool(bool isUnlockLeader, int quality, UnitRace race = UnitRace.None)
        {
            // Returns null when there is no pool or the pool has no entry for the quality.
            var pool = GetDrawPool(isUnlockLeader, race);
            if (pool != null && pool.TryGetValue(quality, out List<int> ids))
                return ids;
            
            return null;
        }

        /// <summary>
        /// 获取卡池
        /// </summary>
        /// <param name="isUnlockLeader">是否开启英雄抽卡1（英雄解锁抽卡2，如果是英雄解锁，两个都为true）</param>
        /// <param name="race"></param>
        /// <returns></returns>
        public static Dictionary<int, List<int>> GetDrawPool(bool isUnlockLeader, UnitRace race = UnitRace.None)
        {
            // Without a race, the DrawHelper tables are returned as given: GuardConfigs when
            // isUnlockLeader is false, Configs otherwise. A race request builds a new dictionary.
            if (race == UnitRace.None)
            {
                var drawHelper = SingleComponent<DrawHelper>.Instance;
                if (isUnlockLeader == false)
                    return drawHelper.GuardConfigs;
                else
                    return drawHelper.Configs;
            }
            
            var pool1 = new Dictionary<int, List<int>>();
            var raceConfigs = isUnlockLeader ? SingleComponent<DrawHelper>.Instance.RaceConfigs : SingleComponent<DrawHelper>.Instance.RaceGuardConfigs;
            // The race enum value indexes the race tables directly.
            AddRaceDrawPool(pool1, raceConfigs[(int)race]);
            return pool1;
        }

        public static Dictionary<int, List<int>> GetDimmingDrawPool(bool isUnlockLeader)
        {
            var pool1 = new Dictionary<int, List<int>>();
            var raceConfigs = isUnlockLeader ? SingleComponent<DrawHelper>.Instance.RaceConfigs : SingleComponent<DrawHelper>.Instance.RaceGuardConfigs;
            // The Swordsman and Necromancer pools are merged per quality into one new dictionary.
            AddRaceDrawPool(pool1, raceConfigs[(int)UnitRace.Swordsman]);
            AddRaceDrawPool(pool1, raceConfigs[(int)UnitRace.Necromancer]);
            
            return pool1;
        }

        /// <summary>
        /// Appends each quality's ids from targetPool onto pool and keeps duplicates. Example:
        /// quality 3 holding [1,2] merged with [2,5] becomes [1,2,2,5].
        /// </summary>
        private static void AddRaceDrawPool(Dictionary<int, List<int>> pool, Dictionary<int, List<int>> targetPool)
        {
            foreach (var kv in targetPool)
            {
                if (!pool.ContainsKey(kv.Key))
                    pool[kv.Key] = new List<int>();
                
                pool[kv.Key].AddRange(kv.Value);
            }
        }

        /// <summary>
        /// Builds the list of hero ids that can drop as soul stones for one quality, from the whole
        /// catalogue (childType 0) or one race, and then filters it.
        /// </summary>
        public static List<int> GetSoulStonePool(bool unlockLeader, int quality, int childType, ExDrawType exDrawType = ExDrawType.None, Player player = null)
        {
            List<int> pool = null;
            List<int> result = new List<int>();

            //全部图鉴
            if (childType == 0)
            {
                // childType 0 reads Configs or GuardConfigs by quality. It then forces
                // unlockLeader to true, so the Charger filter below never applies in this branch.
                if (((unlockLeader) ? SingleComponent<DrawHelper>.Instance.Configs : SingleComponent<DrawHelper>.Instance.GuardConfigs).TryGetValue(quality, out List<int> ids))
                    pool = ids;

                unlockLeader = true;
            }else
            {
                UnitRace race = (UnitRace)childType;
                // Any nonzero childType is treated as a race, and the list comes from the unit
                // config for that race and quality.
                pool = UnitConfigCategory.Instance.GetUnitList(race, (Quality)quality);
            }
            
            if (pool != null)
            {
                var exclude = DrawUnitPropConfigCategory.Instance.GetExclude();
                // A unit is kept only when it is a configured hero, is not excluded, is not
                // draw-limited, is not disabled for the player, passes the Charger rule and
                // matches exDrawType.
                for (int i = 0; i < pool.Count; i++)
                {
                    int unitId = pool[i];
                    UnitConfig config = UnitConfigCategory.Instance.Get(unitId);
                    if (config == null || !config.IsHero)
                        continue;
                    
                    if (exclude != null && exclude.Contains(unitId)) // 排除不在掉落
                        continue;
                    if (config.IsLimitDraw)
                        continue;
                    if (UnitConfigCategory.Instance.IsUnitDisable(unitId, player)) // 屏蔽技能
                        continue;
                    if (!unlockLeader && config.UnitType == UnitType.Charger) // 未解锁抽卡2，调用轮回英雄免费掉落时，直接排除普通英雄
                        continue;
                    
                    if (config.IsMatchExDrawType(exDrawType))
                        result.Add(unitId);
                }
            }

            return result;
        }
        
        /// <summary>
        /// 构造卡池
        /// </summary>
        /// <param name="self"></param>
        /// <param name="race"></param>
        /// <returns></returns>
        public static Dictionary<int, List<int>> GetDrawPool(this Role self, int race)
        {
            // An unlocked slot 201 selects the full pool instead of the guard pool.
            return GetDrawPool(self.IsSlotUnlock(201), (UnitRace) race);
        }
        #endregion

        #region 通用数据
        /// <summary>
        /// Team numbers are converted to a TeamType, and the TeamType overload does the work.
        /// </summary>
        public static DData GetTeamDb(this Player self, int teamNo)
        {
            return self.GetTeamDb(TeamConfig.GetTeamType(teamNo));
        }

        public static DData GetTeamDb(this Role self, int teamNo)
        {
            return self.Player.GetTeamDb(TeamConfig.GetTeamType(teamNo));
        }

        public static DData GetTeamDb(this Role self, TeamType teamType = TeamType.Main)
        {
            return self.Player.GetTeamDb(teamType);
        }
        
        public static DData GetTeamDb(this Player self, TeamType teamType = TeamType.Main)
        {
            // Team data is written first and common data second, into the same DData.
            var data = new DData("ActorId", self.ActorId);
            
            self.BuildTeamData(data, teamType);
            self.BuildCommonData(data, teamType);
            
            return data;
        }

        /// <summary>
        /// 简单的数据，为PVE准备的
        /// </summary>
        /// <param name="self"></param>
        /// <param name="teamType"></param>
        /// <returns></returns>
        public static DData GetSimpleTeamDb(this Player self, TeamType teamType = TeamType.Main)
        {
            // Unlike GetTeamDb, this builds only the simple team data and adds no common data.
            var data = new DData("ActorId", self.ActorId);
            self.BuildSimpleTeamData(data, teamType);

            return data;
        }

        public static DData GetCompareTeamDb(this Player self, TeamType teamType = TeamType.Main)
        {
            // When kind 155 is unlocked, adds HeroSpirit_0 with the plan's total and
            // HeroSpirit_{chapter} for each positive chapter value. Example: chapters {1:5, 2:0}
            // add only HeroSpirit_1 = 5.
            DData data = self.GetTeamDb(teamType);
            //战役进度加成
            if (self.IsUnlock(155))
            {
                string name = "HeroSpirit";
                int plan = self.HeroSpiritInfo.Plan;
                data.SetInt($"{name}_{0}", self.HeroSpiritContainer.GetTotalAchieve(plan));
                foreach (var kv in self.HeroSpiritContainer.GetChapterAchieveDict(plan))
                {
                    if (kv.Value <= 0)
                        continue;
                    data.SetInt($"{name}_{kv.Key}", kv.Value);
                }
            }
            return data;
        }
        
        public static DData GetBattleTeamDb(this Player self, TeamType teamType, int battleType)
        {
            var data = self.GetTeamDb(teamType);
            self.FillBattleTeamDb(data, battleType);
            
            return data;
        }

        public static void FillBattleTeamDb(this Player self, DData teamData, int battleType)
        {
            // Null or empty team data is left unchanged.
            if (teamData == null || teamData.Count <= 0)
                return;
            Fix64 buff2 = self.Role.GetChargeBuff2(battleType);
            // Only a positive buff is written, under the key ChargeBuff2.
            if (buff2 > Fix64.zero)
            {
                teamData.SetFix64(nameof(ChargeContainer.ChargeBuff2), buff2);
            }
        }


        private static void BuildTeamData(this Player self, DData data, TeamType teamType)
        {
            // A linked team replaces the requested one as the data source, but TeamType below
            // records the requested type.
            var teamEnt = self.GetTeam(teamType);
            
            if (teamEnt.LinkTeam > 0)
                teamEnt = self.GetTeam(teamEnt.LinkTeam);
            
            var team = teamEnt.ExportInfos(); // 玩家队伍
            team.SetInt("TeamType", (int)teamType);

            // Lists the unlocked slot ids in the config's iteration order.
            List<int> slots = new List<int>();
            foreach (var slotConfig in UnitSlotConfigCategory.Instance.Values)
            {
                if (self.IsSlotUnlock(slotConfig.Id))
                    slots.Add(slotConfig.Id);
            }
            
            team.Set("slots", slots);
            // Keys and values come from the same dictionary, so they pair up by position.
            team.Set("AppointKeys", new List<int>(teamEnt.IID2Appoint.Keys));
            team.Set("AppointValues", new List<long>(teamEnt.IID2Appoint.Values));

            var reinforcementsSet = teamEnt.ExportReinforcementsSet(); // 后备镜像队伍
            // The reinforcement set is written only when it has entries.
            if (reinforcementsSet.Count > 0)
                team.Set("ReinforcementsSet", reinforcementsSet);


            if (teamType == TeamType.Trial)
            {
                // For the Trial team, each slot IID gets its stored HpP, SkillP and HolyP. A slot
                // without stored data gets HpP 100 and -1 for the other two.
                var slotDatas = team.QueryDataList("SlotInfos");
                var trialData = new DData();
                foreach (var item in slotDatas)
                {
                    var playerData = self.Trial.PlayerData.QueryData(item.QueryLong(nameof(TeamSlotInfo.IID)).ToString());
                    if (playerData != null)
                    {
                        trialData.Set(item.QueryLong(nameof(TeamSlotInfo.IID)).ToString(), 
                            new DData(nameof(TrialPlayerData.HpP), playerData.QueryInt(nameof(TrialPlayerData.HpP)),
                            "SkillP", playerData.QueryInt("SkillP"), "HolyP", playerData.QueryInt("HolyP")));
                    }
                    else
                        trialData.Set(item.QueryLong(nameof(TeamSlotInfo.IID)).ToString(), new DData(nameof(TrialPlayerData.HpP), 100, "SkillP", -1, "HolyP", -1));
                }
                team.Set("TrialData", trialData);
                var holyData = new DData();
                foreach (var item in slotDatas)
                {
                    // Only slots with a pub node get holy data. Each entry in EquipQulity is
                    // matched in order to equipment position 1, 2 and so on, and the resulting id
                    // goes into equipIds[position - 1].
                    if (self.TrialNodeContainer.GetPubNodeEns(item.QueryLong("IID")) != null)
                    {
                        int index = 1;
                        int[] equipIds = new int[4];
                        foreach (var equip in self.Trial.EquipQulity)
                        {
                            var id = ItemConfigCategory.Instance.GetHeroEquip(index, (Quality)equip);
                            equipIds[index - 1] = id;
                            index++;
                        }
                        holyData.Set(item.QueryLong("IID").ToString(), new DData("Eq", equipIds, "El", self.Trial.EquipLevel, "Hl", self.Trial.HolyItemLv));
                    }
                }
                team.Set("BuildEquipHoly", holyData);
                team.Set(nameof(Role.Trial.Remains), self.Trial.Remains);
                team.Set("RemainsWin", self.Trial.RemainsWinData);
            }
            else if (teamType == TeamType.CrystalPool)
            {
                // The holy item level of theme 15 is added only when it is above 0; a missing
                // theme counts as 0.
                var theme = self.Role.GetThemeByType(15);
                int lv = theme?.GetThemeHeroHolyItemLv() ?? 0;
                if (lv > 0)
                {
                    team.Set("ThemeHeroHolyItemLv", lv);
                }
            }else if (teamType == TeamType.BossRise)
            {
                // BossRise, the GodFall variants and MazeBattle each add their own slot, equipment
                // or maze data to the team.
                self.BuildBossRiseSlotInfos(team);
                self.BuildBossRiseEquipDates(team);
            }
            else if(teamType == TeamType.GodFall || teamType == TeamType.GodFall2 || teamType == TeamType.GodFall3 || teamType == TeamType.ThunderGodFall || teamType == TeamType.ThunderGodFall2)
            {
                self.BuildGodFallSlotInfos(team);
                self.BuildGodFallEquipDates(team);
            }
            else if(teamType == TeamType.MazeBattle)
            {
                self.BuildMazeBattleDate(team);
            }
            
            // The team block is stored before the equipment and emblems are collected.
            data.Set("team", team);
            
            // 设置装备
            var equips = new DData();
            // Sorting the IIDs makes equipment and emblems get added in ascending unit IID order.
            List<long> iids = new List<long>(teamEnt.IID2Slot.Keys);
            iids.Sort();
            foreach (var key in iids)
            {
                var unitEns = self.GetUnit(key);
                if (unitEns == null)
                    continue;

                var equipIIDs = unitEns.GetEquipIIDs();
                if (equipIIDs == null || equipIIDs.Count <= 0)
                    continue;
                    
                for (int i = 0; i < equipIIDs.Count; i++)
                {
                    long iid = equipIIDs[i];
                    // Non-positive IIDs are empty equipment slots. An IID the player does not own
                    // is logged and skipped.
                    if(iid <= 0)
                        continue;
                        
                    HeroEquipEns ens = self.GetHeroEquip(iid);
                    if (ens == null)
                    {
                        Log.Error($"[{SingleComponent<UnitHelper>.Instance.GetUnitTopName(unitEns.UnitId)}]尝试获取未拥有的装备：{iid}");
                        continue;
                    }

                    // Each equipment entry is stored as a copy, keyed by its Index.
                    equips.Add(ens.Index, ens.GetReadOnlyData().CopyData());
                }
            }
            data.Set("Equips", equips);

            var emblems = new DData();
            foreach (var key in iids)
            {
                var unitEns = self.GetUnit(key);
                if (unitEns == null)
                    continue;

                // Checks emblem positions 0–3 of each unit.
                for (int i = 0; i < 4; i++)
                {
                    var ens = unitEns.GetEmblemEns(i);
                    if (ens == null)
                        continue;

                    emblems.Add(ens.Index, ens.GetReadOnlyData().CopyData());
                }

                //尸体使用召唤物的纹章
                if(teamType == TeamType.MazeBattle && unitEns.Type == 12)
                {
                    // For MazeBattle units of type 12, copies emblems s0–s3 from each died unit
                    // with the same UnitId. Each copy gets "er" set to the current unit's IID and
                    // is keyed by its uid.
                    foreach(DData diedUnit in self.MazeInfo.UnitData.Values)
                    {
                        if (diedUnit.QueryInt("id") != unitEns.UnitId)
                            continue;
                            
                        for (int i = 0; i < 4; i++)
                        {
                            var ens = diedUnit.QueryData($"s{i}");
                            if (ens == null)
                                continue;
                                
                            var ensNew = ens.CopyData();
                            ensNew.Set("er", key); 
                            emblems.Add(ens.QueryString("uid"), ensNew);
                        }
                    }
                  
                }

            }
            // The emblems are stored after every unit has been processed.
            data.Set("Emblems", emblems);
        }
        #endregion
    }
}
