/*
 * Runs unit recruitment draws for a role: race-pool draws with layered probability bands and pity
 * counters, grimoire-shard draws with their own guarantee counters, and a part-synthesis routine.
 * Each race pull first goes through SpecialDraw for forced milestone cards. If nothing is forced,
 * it walks cumulative weight bands. The result is then granted, passed to AfterDraw when it is a
 * card, broadcast and logged. Pity counters live in the DrawParam passed by ref, while lifetime
 * milestones live in the role's records and DrawInfo, so the order of reads and writes on them
 * decides which guarantee fires. Shard draws route every grant through GiveShapeDrawBonus, which
 * applies the wish-shape substitution and collects exported rewards into the returned list.
 */
#define ENABLE_TDANALYTICS

using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        /// <summary>
        /// Tries to turn a draw of the given quality into one of the wished cards and returns its
        /// id, or 0 when there is no hit. quality2num gives how many wished ids share each quality,
        /// and id2quality maps each wished id to its quality. A null dictionary or a missing entry
        /// for this quality returns 0 without any roll. For quality 3 the odds grow with
        /// DrawWishPurpleProp, a stored bonus that rises on each purple miss and is cleared on a
        /// purple hit.
        /// </summary>
        private static int DrawWishCard(this Role self, DrawType drawType, ExDrawType exDrawType, int times, int index, int quality, Dictionary<int, int> quality2num, Dictionary<int, int> id2quality, RandomX random)
        {
            int res = 0;

            if (quality2num != null && quality2num.TryGetValue(quality, out var count))
            {
                int prop;
                if (quality == 3)
                {
                    prop = 30 + self.DrawInfo.DrawWishPurpleProp;
                }
                else
                {
                    prop = 75;
                }

                // Scales the base chance by count/4 in integer math. Quality 3 with a bonus of 10
                // and two wished ids gives 40 * 2 / 4 = 20. Any other quality with one wished id
                // gives 75 * 1 / 4 = 18.
                prop = prop * count / 4;
                if (random.Next(100) < prop)
                {
                    // Picks the wished id by position. nextIndex counts down once per entry of
                    // this quality in dictionary enumeration order, and the entry that takes it
                    // below zero wins, so nextIndex 1 selects the second matching id.
                    int nextIndex = random.Next(count);
                    foreach (var pair in id2quality)
                    {
                        if (pair.Value == quality)
                        {
                            nextIndex--;
                            if (nextIndex < 0)
                            {
                                res = pair.Key;
                                break;
                            }
                        }
                    }

                    // A purple hit clears the accumulated bonus, so the next purple wish chance
                    // starts again from the base of 30.
                    if (quality == 3)
                    {
                        self.DrawInfo.DrawWishPurpleProp = 0;
                    }
                }
                else if (quality == 3)
                {
                    // Each purple miss adds 10 to the stored bonus, so after two misses the base
                    // becomes 50 before the count scaling.
                    self.DrawInfo.DrawWishPurpleProp += 10;
                }
            }

            return res;
        }

        /// <summary>
        /// Applies milestone guarantees before the random bands and returns a forced card id, or 0
        /// to let the caller roll normally. exDrawType and quality are passed by ref, so a
        /// guarantee can steer the caller's later selection even without returning a card. The
        /// first-draw branch does exactly that: it sets quality 1 and returns 0. Each milestone
        /// writes its record when it fires, and that record keeps it from firing again.
        /// </summary>
        private static int SpecialDraw(Role self, DrawType drawType, ref ExDrawType exDrawType, ref int quality, int times, int index, RandomX random, UnitRace race = UnitRace.None)
        {
            int res = 0;
            // 首次必得第一张卡片
            if (drawType == DrawType.Normal && times == 1 && !self.HasRecord(RecordType.DrawFirst))
            {
                // Only a single normal draw qualifies, so a multi-draw never uses up this
                // milestone. Race draws never reach it because drawType must be Normal.
                exDrawType = ExDrawType.None;
                quality = 1;
                self.SetRecord(RecordType.DrawFirst, true);
            }
            else
            {
                // 首次必出橙卡
                if (drawType == DrawType.Normal && quality == 3)
                {
                    // firstForced starts true while this exDrawType has no FirstOrange record. For
                    // SSS with fewer than 500 lifetime normal draws, a role that already has the
                    // record gets one more forced orange. FirstOrangeF is read before it is
                    // incremented, so only the visit where it is still 0 passes the < 1 test.
                    bool firstForced = !self.HasRecord(RecordTypeKR.FirstOrange, (int)exDrawType);
                    if (!firstForced && exDrawType == ExDrawType.SSS && self.DrawInfo.TotalNormalTimes < 500)
                    {
                        firstForced = self.GetRecord(RecordTypeKR.FirstOrangeF, (int)exDrawType) < 1;
                        self.AddRecord(RecordTypeKR.FirstOrangeF, (int)exDrawType);
                    }

                    if (firstForced)
                    {
                        int[] drawSet;
                        // Each exDrawType has its own configured pool for the forced orange. Any
                        // type other than SS, SSS or Dimming falls back to DrawFirstOrange.
                        switch (exDrawType)
                        {
                            case ExDrawType.SS:
                                drawSet = CommonConfig.DrawFirstOrangeSS;
                                break;
                            case ExDrawType.SSS:
                                drawSet = CommonConfig.DrawFirstOrangeSSS;
                                break;
                            case ExDrawType.Dimming:
                                drawSet = CommonConfig.DrawFirstOrangeDimming;
                                break;
                            default:
                                drawSet = CommonConfig.DrawFirstOrange;
                                break;
                        }

                        res = random.SelectItem(drawSet);

                        // The record is keyed by exDrawType, so each draw type gets its own first
                        // forced orange. Returning here skips the race checks below.
                        self.SetRecord(RecordTypeKR.FirstOrange, (int)exDrawType, true);
                        return res;
                    }
                }

                // The first race milestone fires once lifetime race draws plus this pull's 1-based
                // position in the batch reach 5. With TotalRaceTimes 2, the third pull of a batch
                // gives 2 + 3 = 5 and forces a Dimming card from RaceDrawFirstCard.
                if (drawType == DrawType.Race && self.DrawInfo.TotalRaceTimes + index >= 5
                        && !self.HasRecord(RecordType.RaceDrawFirst))
                {
                    exDrawType = ExDrawType.Dimming;
                    quality = 3;
                    self.SetRecord(RecordType.RaceDrawFirst, true);
                    res = random.SelectItem(CommonConfig.RaceDrawFirstCard);
                }
                else if (drawType == DrawType.Race && !self.HasRecord(RecordType.RaceDrawSecond)
                                                   && SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
                {
                    // The second race milestone applies only to dimming races. It waits until
                    // GuardDimmingRaceTimes reaches a threshold drawn between the two
                    // RaceDrawSecondCount values, using a generator from RandomX.Get with the
                    // actor id that is disposed right after.
                    int randTimes = 0;
                    using (RandomX r = RandomX.Get(self.ActorId))
                    {
                        randTimes = r.Select(CommonConfig.RaceDrawSecondCount[0], CommonConfig.RaceDrawSecondCount[1]);
                    }

                    // Below the threshold nothing is forced and res stays 0, leaving exDrawType
                    // and quality as the caller set them.
                    if (self.DrawInfo.GuardDimmingRaceTimes >= randTimes)
                    {
                        exDrawType = ExDrawType.Dimming;
                        quality = 3;
                        self.SetRecord(RecordType.RaceDrawSecond, true);
                        res = random.SelectItem(CommonConfig.RaceDrawSecondCard);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Credits race milestones for every dimming-force card that the race draws grant, so
        /// SpecialDraw and the config 2 guard treat those milestones as done. At most one record is
        /// set per call, in the order First, Second, Third. The second and third also require a
        /// dimming race. A card id with no UnitConfig is logged as an error and otherwise ignored.
        /// </summary>
        private static void AfterDraw(this Role self, DrawType drawType, ExDrawType exDrawType, int card, UnitRace race = UnitRace.None)
        {
            UnitConfig cfg = UnitConfigCategory.Instance.Get(card);
            if (cfg == null)
            {
                Log.Error($"招募到了错误的卡片：{card}");
                return;
            }

            if (drawType == DrawType.Race)
            {
                if (!self.HasRecord(RecordType.RaceDrawFirst) && cfg.GetUnitForce() == UnitForce.Dimming)
                {
                    self.SetRecord(RecordType.RaceDrawFirst, true);
                }
                else if (!self.HasRecord(RecordType.RaceDrawSecond) && cfg.GetUnitForce() == UnitForce.Dimming
                                                                    && SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
                {
                    self.SetRecord(RecordType.RaceDrawSecond, true);
                }
                else if (!self.HasRecord(RecordType.RaceDrawThird) && cfg.GetUnitForce() == UnitForce.Dimming
                                                                   && SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
                {
                    self.SetRecord(RecordType.RaceDrawThird, true);
                }
            }
        }

        /// <summary>
        /// Performs times race-pool pulls and returns a DData holding parallel items and num arrays
        /// with one slot per pull; a slot stays 0 when its pull grants nothing. Demigod and Darkin
        /// use prop config 2 and the dimming pool, and every other race uses config 1 and its own
        /// race pool. param carries the normal and special pity counters and is updated in place,
        /// so its changes outlive the call.
        /// </summary>
        public static DData TryDrawRace(this Role self, int times, ref DrawParam param, string logFrom, UnitRace race)
        {
            // One log id is shared by every pull in the batch, so the analytics entries of a
            // multi-draw can be grouped together.
            string logUid = RadixHelper.UID(IdGenerater.GenerateId());
            DData ret = new DData();
            int[] items = new int[times];
            int[] num = new int[times];

            ExDrawType exDrawType;
            RandomX random = RandomX.I;
            Dictionary<int, List<int>> drawPool;
            Dictionary<int, List<int>> dimmingDrawPool = GetDimmingDrawPool(self.IsSlotUnlock(SlotType.DarkForce));
            // Weights are looked up from the lifetime normal draw count, not the race count. They
            // feed every orange selection below, while the purple selection passes null instead.
            var drawWeights = DrawUnitPropConfigCategory.Instance.GetDrawWeights(self.DrawInfo.TotalNormalTimes,
                    3, DrawType.Race);

            DrawRacePropConfig cfg;
            // Config 2 is chosen only together with the dimming pool, so every later cfg.Id == 2
            // test marks the demigod path and its drawPool lookups hit dimming cards.
            if (race == UnitRace.Demigod || race == UnitRace.Darkin)
            {
                cfg = DrawRacePropConfigCategory.Instance.Get(2);
                drawPool = dimmingDrawPool;
            }
            else
            {
                cfg = DrawRacePropConfigCategory.Instance.Get(1);
                drawPool = GetDrawPool(self.IsSlotUnlock(SlotType.DarkForce), race);
            }

            var dimmingProp = cfg.DimmingProp;

            // Running tally of ids picked in this batch. It is created only for multi-pulls and
            // passed to each DrawHelper.Select call.
            Dictionary<int, int> ssrPicks = null;
            for (int i = 0; i < times; i++)
            {
                // curNormalTimes keeps the pre-increment count for the log line. Both counters
                // advance before any branch runs, so a NormalGuard of 50 fires on the pull where
                // NormalTimes becomes 50.
                int curNormalTimes = param.NormalTimes++;
                param.SpecialTimes++;
                int chosen = 0;
                int itemId = 0;
                int itemCount = 0;
                int quality = 0;
                exDrawType = ExDrawType.None;
                // Passing the 1-based position i + 1 lets the first-race milestone fire mid-batch.
                // A non-zero result skips every probability band and is logged as a guard.
                chosen = SpecialDraw(self, DrawType.Race, ref exDrawType, ref quality, times, i + 1, random, race);
                bool hasGuard = chosen != 0;
                int sssHero = cfg.SSSOrangeHeroProp;
                // Ramps the SSS chance while NormalTimes is below DynamicTimes. The division
                // happens first, so SSSOrangeHeroProp 100, DynamicTimes 40 and NormalTimes 10 give
                // 100 / 40 * 10 = 20.
                if (param.NormalTimes < cfg.DynamicTimes)
                {
                    sssHero = cfg.SSSOrangeHeroProp / Math.Max(1, cfg.DynamicTimes) * param.NormalTimes;
                }

                // next is a single roll against the total weight. The branches below add each
                // band's weight to index in a fixed order, and the first band whose running total
                // exceeds next wins; zero-weight bands are skipped. With DimmingProp 5, sssHero 20
                // and SSOrangeHeroProp 30, and the guard not due, a roll of 3 is dimming, 10 is
                // SSS (below 25) and 40 is SS (below 55).
                int sum = cfg.GetTotalProp();
                int next = random.Next(sum);
                bool purpleReset = false;
                if (chosen == 0)
                {
                    int index = dimmingProp;
                    // This band also catches a pull where SpecialDraw set exDrawType to Dimming
                    // without returning a card. It draws from the dimming pool and resets the
                    // normal pity.
                    if (dimmingProp != 0 && next < index || exDrawType == ExDrawType.Dimming)
                    {
                        quality = (int)Quality.Orange;
                        chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, dimmingDrawPool[quality],
                                ssrPicks,
                                drawWeights, ExDrawType.Dimming, random);
                        param.NormalTimes = 0;
                    }
                    else if (param.NormalGuard > 0 && param.NormalTimes >= param.NormalGuard)
                    {
                        hasGuard = true;
                        // 我是半神
                        if (cfg.Id == 2)
                        {
                            // On config 2 a guard pays either a dimming orange card or one dimming
                            // orange quality item. The card is forced when GuardDimmingRaceMat
                            // shows that the previous guard paid the item, and also while
                            // RaceDrawThird is unrecorded.
                            param.SpecialTimes = 0;
                            // kr 半神触发保底后必出暗光橙卡（没歪之前再触发保底还是暗光橙卡）
                            if (random.Select(cfg.GuardProp, -1) == 0
                                || self.DrawInfo.GuardDimmingRaceMat
                                || !self.HasRecord(RecordType.RaceDrawThird))
                            {
                                // Paying the card clears GuardDimmingRaceMat, so the next guard
                                // goes back to depending on the GuardProp roll.
                                quality = (int)Quality.Orange;
                                exDrawType = ExDrawType.Dimming;
                                chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                        ssrPicks,
                                        drawWeights, exDrawType, random);
                                param.NormalTimes = 0;
                                self.DrawInfo.GuardDimmingRaceMat = false;
                            }
                            else // 本次保底是否为暗光碎片（ProbaOffset随机值成立），本次出暗光碎片后，下一个触发周期歪到暗光橙卡！
                            {
                                // Paying the item sets GuardDimmingRaceMat. chosen and quality
                                // stay 0, so the reward is granted through the itemId branch and
                                // AfterDraw credits no milestone.
                                itemCount = 1;
                                itemId = ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(
                                        UnitRace.Dimming,
                                        Quality.Orange);
                                param.NormalTimes = 0;
                                self.DrawInfo.GuardDimmingRaceMat = true;
                            }
                        }
                        else
                        {
                            // On config 1 every guard pays an SSS orange from the race pool.
                            quality = (int)Quality.Orange;
                            exDrawType = ExDrawType.SSS;
                            chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                    ssrPicks,
                                    drawWeights, exDrawType, random);
                            param.NormalTimes = 0;
                        }
                    }
                    else
                    {
                        // The SSS band uses the ramped sssHero value. On config 2 it counts as a
                        // dimming hit and resets the special counter and the material flag, the
                        // same resets the guard's card payout makes.
                        index += sssHero;
                        if (sssHero != 0 && next < index)
                        {
                            quality = (int)Quality.Orange;
                            exDrawType = cfg.Id == 2 ? ExDrawType.Dimming : ExDrawType.SSS;
                            chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                    ssrPicks,
                                    drawWeights, exDrawType, random);
                            param.NormalTimes = 0;
                            if (cfg.Id == 2)
                            {
                                self.DrawInfo.GuardDimmingRaceMat = false;
                                param.SpecialTimes = 0;
                            }
                        }
                        else
                        {
                            // The SS and plain orange bands grant orange cards without resetting
                            // NormalTimes, so the normal guard keeps counting through them.
                            index += cfg.SSOrangeHeroProp;
                            if (cfg.SSOrangeHeroProp != 0 && next < index)
                            {
                                quality = (int)Quality.Orange;
                                chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                        ssrPicks,
                                        drawWeights, ExDrawType.SS, random);
                            }
                            else
                            {
                                index += cfg.OrangeHeroProp;
                                if (cfg.OrangeHeroProp != 0 && next < index)
                                {
                                    quality = (int)Quality.Orange;
                                    chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                            ssrPicks,
                                            drawWeights, ExDrawType.None, random);
                                }
                                else
                                {
                                    // Quality items come one at a time. Config 2 gives the dimming
                                    // orange item and resets the special counter, while config 1
                                    // gives the drawn race's orange item.
                                    index += cfg.QualityItemProp;
                                    if (cfg.QualityItemProp != 0 && next < index)
                                    {
                                        itemCount = 1;
                                        if (cfg.Id == 2)
                                        {
                                            itemId = ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(
                                                    UnitRace.Dimming,
                                                    Quality.Orange);
                                            param.SpecialTimes = 0;
                                        }
                                        else
                                        {
                                            itemId = ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(
                                                    race,
                                                    Quality.Orange);
                                        }
                                    }
                                    else
                                    {
                                        // If no earlier band won, this band also fires whenever
                                        // SpecialTimes has reached a non-zero SpecialGuard,
                                        // whatever next is. With SpecialGuard 10, it fires on the
                                        // tenth pull since the last reset.
                                        index += cfg.OrangeChipProp;
                                        if (cfg.OrangeChipProp != 0 && next < index
                                            || param.SpecialGuard != 0 && param.SpecialTimes >= param.SpecialGuard)
                                        {
                                            itemCount = cfg.OrangeChipCount;
                                            // Only config 2 resets SpecialTimes here and marks a
                                            // guard-triggered stone for the log. Config 1 lets
                                            // SpecialTimes keep growing.
                                            if (cfg.Id == 2)
                                            {
                                                itemId = ItemConfigCategory.Instance.GetRandomDimmingSoulStone(random);
                                                if (param.SpecialGuard != 0 && param.SpecialTimes >= param.SpecialGuard)
                                                {
                                                    hasGuard = true;
                                                }

                                                param.SpecialTimes = 0;
                                            }
                                            else
                                            {
                                                itemId = ItemConfigCategory.Instance.GetRaceSoulStone(race,
                                                        Quality.Orange);
                                            }
                                        }
                                        else
                                        {
                                            index += cfg.PurpleHeroProp;
                                            if (cfg.PurpleHeroProp != 0 && next < index)
                                            {
                                                // The purple card selection passes null weights,
                                                // unlike every orange selection.
                                                quality = (int)Quality.Purple;
                                                chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player,
                                                        drawPool[quality], ssrPicks, null,
                                                        ExDrawType.None, random);
                                            }
                                            else
                                            {
                                                index += cfg.PurpleChipProp;
                                                // This last band compares next with sum rather than
                                                // index, so when PurpleChipProp is non-zero it takes
                                                // any roll up to sum that no band above claimed.
                                                if (cfg.PurpleChipProp != 0 && next <= sum)
                                                {
                                                    itemCount = cfg.PurpleChipCount;
                                                    itemId = ItemConfigCategory.Instance.GetRaceSoulStone(race,
                                                            Quality.Purple);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A forced SpecialDraw card resets the normal pity and sets SpecialGuard to 0
                    // on the shared param. That turns off the soul stone guard test for the rest
                    // of this batch and for any later use of the same param.
                    purpleReset = true;
                    param.NormalTimes = 0;
                    param.SpecialGuard = 0;
                }

                if (times > 1)
                {
                    // Item pulls add chosen 0 to the tally too. A single pull never creates the
                    // tally.
                    ssrPicks ??= Pools.GetDict<int, int>();
                    ssrPicks.AddValue(chosen, 1);
                }

                // Cards go through AfterDraw so the milestone records stay in step, while items
                // skip it. A pull that yields neither leaves both of its slots at 0.
                if (chosen > 0)
                {
                    self.GiveBonus(chosen, 1, logFrom, 1);
                    items[i] = chosen;
                    num[i] = 1;
                    AfterDraw(self, DrawType.Race, exDrawType, chosen, race);
                }
                else if (itemId > 0)
                {
                    self.GiveBonus(itemId, itemCount, logFrom, 1);
                    items[i] = itemId;
                    num[i] = itemCount;
                }

                // Every pull is broadcast and logged, including empty ones. The log receives the
                // normal counter both before and after this pull.
                HornDraw(self.Player, param.HornType, self.Name, 1, chosen, quality, purpleReset);
                TA.LogDraw(self.Player, logUid, param.LogCamp, times, null, i + 1, chosen > 0 ? chosen : itemId,
                        hasGuard, curNormalTimes, param.NormalTimes, param.IsFree);
            }

            // Returns the pooled tally once the batch ends; after a single pull ssrPicks is still
            // null.
            Pools.Release<int, int>(ssrPicks);

            ret.Set("items", items);
            ret.Set("num", num);
            // Counts every requested pull toward the draw-unit global attribute, including pulls
            // that granted nothing.
            self.Player.AddGlobalAttrRecord(GlobalAttrRequire.DrawUnit, times);
            return ret;
        }
        
        // based on TryDrawRace
        public static DData TryDrawRaceKR(this Role self, int times, ref DrawParam param, string logFrom, UnitRace race)
        {
            string logUid = RadixHelper.UID(IdGenerater.GenerateId());
            DData ret = new DData();
            int[] items = new int[times];
            int[] num = new int[times];

            ExDrawType exDrawType;
            RandomX random = RandomX.I;
            Dictionary<int, List<int>> drawPool;
            Dictionary<int, List<int>> dimmingDrawPool = GetDimmingDrawPool(self.IsSlotUnlock(SlotType.DarkForce));
            var drawWeights = DrawUnitPropConfigCategory.Instance.GetDrawWeights(self.DrawInfo.TotalNormalTimes,
                    3, DrawType.Race);

            DrawRacePropConfig cfg;
            if (race == UnitRace.Demigod || race == UnitRace.Darkin)
            {
                cfg = DrawRacePropConfigCategory.Instance.Get(2);
                drawPool = dimmingDrawPool;
            }
            else
            {
                cfg = DrawRacePropConfigCategory.Instance.Get(1);
                drawPool = GetDrawPool(self.IsSlotUnlock(SlotType.DarkForce), race);
            }

            var dimmingProp = cfg.DimmingProp;

            Dictionary<int, int> ssrPicks = null;
            for (int i = 0; i < times; i++)
            {
                int curNormalTimes = param.NormalTimes++;
                param.SpecialTimes++;
                int chosen = 0;
                int itemId = 0;
                int itemCount = 0;
                int quality = 0;
                exDrawType = ExDrawType.None;
                chosen = SpecialDraw(self, DrawType.Race, ref exDrawType, ref quality, times, i + 1, random, race);
                bool hasGuard = chosen != 0;
                // sssHero keeps its full configured value from the first pull onward.
                int sssHero = cfg.SSSOrangeHeroProp;

                int sum = cfg.GetTotalProp();
                int next = random.Next(sum);
                bool purpleReset = false;
                if (chosen == 0)
                {
                    int index = dimmingProp;
                    if (dimmingProp != 0 && next < index || exDrawType == ExDrawType.Dimming)
                    {
                        quality = (int)Quality.Orange;
                        chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, dimmingDrawPool[quality],
                                ssrPicks,
                                drawWeights, ExDrawType.Dimming, random);
                        param.NormalTimes = 0;
                    }
                    else if (param.NormalGuard > 0 && param.NormalTimes >= param.NormalGuard)
                    {
                        hasGuard = true;
                        // 我是半神
                        if (cfg.Id == 2)
                        {
                            param.SpecialTimes = 0;
                            // kr 半神触发保底后必出暗光橙卡（没歪之前再触发保底还是暗光橙卡）
                            if (random.Select(cfg.GuardProp, -1) == 0
                                || !self.HasRecord(RecordType.RaceDrawThird))
                            {
                                // Unlike TryDrawRace, paying the card here does not clear
                                // GuardDimmingRaceMat, and the item payout in the else branch does
                                // not set it.
                                quality = (int)Quality.Orange;
                                exDrawType = ExDrawType.Dimming;
                                chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                        ssrPicks,
                                        drawWeights, exDrawType, random);
                                param.NormalTimes = 0;
                            }
                            else
                            {
                                // The item payout leaves chosen at 0, so the reward is granted
                                // through the itemId branch below.
                                itemCount = 1;
                                itemId = ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(
                                        UnitRace.Dimming,
                                        Quality.Orange);
                                param.NormalTimes = 0;
                            }
                        }
                        else
                        {
                            quality = (int)Quality.Orange;
                            exDrawType = ExDrawType.SSS;
                            chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                    ssrPicks,
                                    drawWeights, exDrawType, random);
                            param.NormalTimes = 0;
                        }
                    }
                    else
                    {
                        index += sssHero;
                        if (sssHero != 0 && next < index)
                        {
                            quality = (int)Quality.Orange;
                            exDrawType = cfg.Id == 2 ? ExDrawType.Dimming : ExDrawType.SSS;
                            chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                    ssrPicks,
                                    drawWeights, exDrawType, random);
                            param.NormalTimes = 0;
                            // On config 2 the SSS band resets only SpecialTimes here; the material
                            // flag is left untouched.
                            if (cfg.Id == 2)
                            {
                                param.SpecialTimes = 0;
                            }
                        }
                        else
                        {
                            index += cfg.SSOrangeHeroProp;
                            if (cfg.SSOrangeHeroProp != 0 && next < index)
                            {
                                quality = (int)Quality.Orange;
                                chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                        ssrPicks,
                                        drawWeights, ExDrawType.SS, random);
                            }
                            else
                            {
                                index += cfg.OrangeHeroProp;
                                if (cfg.OrangeHeroProp != 0 && next < index)
                                {
                                    quality = (int)Quality.Orange;
                                    chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player, drawPool[quality],
                                            ssrPicks,
                                            drawWeights, ExDrawType.None, random);
                                }
                                else
                                {
                                    index += cfg.QualityItemProp;
                                    if (cfg.QualityItemProp != 0 && next < index)
                                    {
                                        itemCount = 1;
                                        if (cfg.Id == 2)
                                        {
                                            itemId = ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(
                                                    UnitRace.Dimming,
                                                    Quality.Orange);
                                            param.SpecialTimes = 0;
                                        }
                                        else
                                        {
                                            itemId = ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(
                                                    race,
                                                    Quality.Orange);
                                        }
                                    }
                                    else
                                    {
                                        index += cfg.OrangeChipProp;
                                        // As in TryDrawRace, a due special guard takes this band
                                        // whatever next is, provided no earlier band won.
                                        if (cfg.OrangeChipProp != 0 && next < index
                                            || param.SpecialGuard != 0 && param.SpecialTimes >= param.SpecialGuard)
                                        {
                                            itemCount = cfg.OrangeChipCount;
                                            if (cfg.Id == 2)
                                            {
                                                itemId = ItemConfigCategory.Instance.GetRandomDimmingSoulStone(random);
                                                if (param.SpecialGuard != 0 && param.SpecialTimes >= param.SpecialGuard)
                                                {
                                                    hasGuard = true;
                                                }

                                                param.SpecialTimes = 0;
                                            }
                                            else
                                            {
                                                itemId = ItemConfigCategory.Instance.GetRaceSoulStone(race,
                                                        Quality.Orange);
                                            }
                                        }
                                        else
                                        {
                                            index += cfg.PurpleHeroProp;
                                            if (cfg.PurpleHeroProp != 0 && next < index)
                                            {
                                                quality = (int)Quality.Purple;
                                                chosen = SingleComponent<DrawHelper>.Instance.Select(self.Player,
                                                        drawPool[quality], ssrPicks, null,
                                                        ExDrawType.None, random);
                                            }
                                            else
                                            {
                                                index += cfg.PurpleChipProp;
                                                if (cfg.PurpleChipProp != 0 && next <= sum)
                                                {
                                                    itemCount = cfg.PurpleChipCount;
                                                    itemId = ItemConfigCategory.Instance.GetRaceSoulStone(race,
                                                            Quality.Purple);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // As in TryDrawRace, a forced card sets SpecialGuard to 0 on the shared param,
                    // switching off the soul stone guard for later pulls.
                    purpleReset = true;
                    param.NormalTimes = 0;
                    param.SpecialGuard = 0;
                }

                if (times > 1)
                {
                    ssrPicks ??= Pools.GetDict<int, int>();
                    ssrPicks.AddValue(chosen, 1);
                }

                if (chosen > 0)
                {
                    self.GiveBonus(chosen, 1, logFrom, 1);
                    items[i] = chosen;
                    num[i] = 1;
                    AfterDraw(self, DrawType.Race, exDrawType, chosen, race);
                }
                else if (itemId > 0)
                {
                    self.GiveBonus(itemId, itemCount, logFrom, 1);
                    items[i] = itemId;
                    num[i] = itemCount;
                }

                HornDraw(self.Player, param.HornType, self.Name, 1, chosen, quality, purpleReset);
                TA.LogDraw(self.Player, logUid, param.LogCamp, times, null, i + 1, chosen > 0 ? chosen : itemId,
                        hasGuard, curNormalTimes, param.NormalTimes, param.IsFree);
            }

            Pools.Release<int, int>(ssrPicks);

            ret.Set("items", items);
            ret.Set("num", num);
            self.Player.AddGlobalAttrRecord(GlobalAttrRequire.DrawUnit, times);
            return ret;
        }

        /// <summary>
        /// 碎片招募
        /// </summary>
        public static List<DData> TryDrawShape(this Role self, int times, bool isTutorial, bool isDiamond,
                string logFrom)
        {
            // Runs times grimoire-shard draws and returns one exported reward DData per grant. Two
            // counters drive the guarantees. minPurpleCount, loaded from MinPurpleCount, pays a
            // full purple shard at 40. specialTimes, loaded from ShapeSpecial, pays a special
            // orange shard at exactly 50. firstRed only tells analytics whether the purple
            // guarantee fired inside a multi-draw.
            bool firstRed = false;
            int minPurpleCount = self.GetRecord(RecordType.MinPurpleCount);
            List<DData> result = new List<DData>();
            // Box group 2500 supplies the regular weights. A multi-draw copies them into a pooled
            // dictionary, so entries can be zeroed for the rest of the batch without touching the
            // config.
            var purpleSupperGroup = BoxConfigCategory.Instance.GetConfig(2500);
            int specialTimes = self.GetRecord(RecordTypeKR.ShapeSpecial);
            if (times > 1)
            {
                Dictionary<BoxConfig, int> draw = Pools.GetDict<BoxConfig, int>();
                foreach (var cfg in purpleSupperGroup.GetItems())
                {
                    draw.Add(cfg, cfg.Weight);
                }

                // A multi-draw rolls times - 1 regular pulls here and keeps the last one for the
                // box group 2501 pull after the loop, unless a high reward extends the loop.
                int leftTimes = times - 1;
                bool fullRedReset = false;
                int purpleCount = 0;
                int redCount = 0;
                for (int i = 0; i < leftTimes; i++)
                {
                    // 有保底必须先出
                    if (TryBonusMin2Shape(self, ++specialTimes, result, logFrom))
                    {
                        minPurpleCount++;
                        continue;
                    }

                    // Reaching 40 pays a full purple shard and restarts the purple count. It is
                    // tried only when the special guarantee did not pay.
                    if (TryBonusMinShape(self, ++minPurpleCount, result, logFrom))
                    {
                        minPurpleCount = 0;
                        purpleCount++;
                        firstRed = true;
                        continue;
                    }

                    var drew = GetShapeDrawConfig(draw);
                    var quality = ItemConfigCategory.Instance.GetItemQuality(drew.Item1);
                    // The first red or full-shard result in the batch raises leftTimes to times.
                    // The loop then runs one extra regular pull and the 2501 pull is skipped, so
                    // with times 10 the loop grows from 9 pulls to 10. It also zeroes summon-only
                    // and gold entries for the remaining pulls, and it adds a Red record only when
                    // the triggering item is purple.
                    if (!fullRedReset && CheckHigherShapeReward(drew.Item1, drew.Item2))
                    {
                        if (ItemConfigCategory.Instance.GetItemQuality(drew.Item1) == Quality.Purple)
                        {
                            self.AddRecord(RecordType.Red, 1);
                        }

                        fullRedReset = true;
                        leftTimes = times;
                        ClearShapeDrawWeight(draw);
                    }

                    // Full purple shards are counted, and the purple full-shard entries are zeroed
                    // after the second one, so weighted rolls yield at most two per batch. One
                    // full orange shard zeroes the orange full-shard entries at once.
                    if (ShapeChipConfigCategory.CheckFullShape(drew.Item2, quality))
                    {
                        if (quality == Quality.Purple)
                        {
                            purpleCount++;
                            minPurpleCount = 0;
                            if (purpleCount >= 2)
                            {
                                ClearShapeDrawWeightByQuality(draw, quality);
                            }
                        }
                        else if (quality == Quality.Orange)
                        {
                            redCount++;
                            minPurpleCount = 0;
                            if (redCount >= 1)
                            {
                                ClearShapeDrawWeightByQuality(draw, quality);
                            }

                            // The role's first full orange shard is swapped for a piece of a
                            // random ShapeMinDrawItems2 card at chip config 3's compose count. The
                            // ShapeOrange record this sets also switches off the 50-count
                            // guarantee in TryBonusMin2Shape.
                            if (!self.HasRecord(RecordType.ShapeOrange))
                            {
                                int specialCard = CommonConfig.ShapeMinDrawItems2[
                                        RandomX.I.Next(CommonConfig.ShapeMinDrawItems2.Length)];
                                drew.Item2 = ShapeChipConfigCategory.Instance.Get(3).GetComposeNum();
                                drew.Item1 = ItemHelper.GetPieceId(specialCard);
                                self.SetRecord(RecordType.ShapeOrange, true);
                            }
                        }
                    }

                    GiveShapeDrawBonus(self, drew.Item1, drew.Item2, result, logFrom);
                }

                // The closing pull tries the special guarantee once more and otherwise rolls box
                // group 2501. The result list is shuffled only in that case, so a batch that ends
                // on the guarantee keeps its draw order.
                if (!fullRedReset)
                {
                    if (!TryBonusMin2Shape(self, ++specialTimes, result, logFrom))
                    {
                        var drew = GetShapeDrawConfig(BoxConfigCategory.Instance.GetConfig(2501));
                        GiveShapeDrawBonus(self, drew.Item1, drew.Item2, result, logFrom);
                        RandomX.I.Disorder(result);
                    }
                }
            }
            else if (isTutorial)
            {
                // The tutorial single pull grants a fixed item and adds a Red record, without
                // consulting either guarantee.
                GiveShapeDrawBonus(self, 1351, 1, result, logFrom);
                self.AddRecord(RecordType.Red, 1);
            }
            else if (!TryBonusMinShape(self, ++minPurpleCount, result, logFrom)
                     && !TryBonusMin2Shape(self, ++specialTimes, result, logFrom))
            {
                // A single pull tries the purple guarantee, then the special one, and only rolls
                // box group 2500 if neither pays. Because && short-circuits, the special check is
                // skipped when the purple guarantee pays.
                var res = GetShapeDrawConfig(purpleSupperGroup);
                GiveShapeDrawBonus(self, res.Item1, res.Item2, result, logFrom);
            }
            else
            {
                // Either guarantee paying resets minPurpleCount, including the special one.
                minPurpleCount = 0;
            }

            // The local specialTimes is not written back. The stored ShapeSpecial count grows by
            // times instead, one step per pull.
            self.DrawInfo.ShapeScore += times;
            self.AddRecord(RecordTypeKR.ShapeSpecial, times);
            // minPurpleCount is saved so the 40-pull purple guarantee carries across calls.
            self.SetRecord(RecordType.MinPurpleCount, minPurpleCount);
            TA.LogShapeDraw(self, times, isDiamond, firstRed);
            return result;
        }

        /// <summary>
        /// 给予魔导书获得奖励
        /// </summary>
        private static void GiveShapeDrawBonus(this Role self, int item, int amount, List<DData> rewards,
                string logFrom)
        {
            // Grants one shard reward and appends the exported reward data to rewards. WishShape
            // from the profile is used only while activity 9 is open and IsInFeatureCard passes
            // for feature card 3's deadline. Otherwise it stays 0 and the item is granted
            // unchanged.
            int wishShape = 0;
            Activity activity = self.GetActivity(9);

            // 心愿魔导书活动开启中
            if (activity is { } && activity.IsOpening(true))
            {
                FeatureCardConfig card = FeatureCardConfigCategory.Instance.Get(3);
                if (self.IsInFeatureCard(card.DeadLine, DateMgr.Game.Now))
                {
                    wishShape = self.Profile.WishShape;
                }
            }

            var itemQuality = ItemConfigCategory.Instance.GetItemQuality(item);
            // 心愿魔导书期间的红卡概率出碎片替换成选择魔导书
            if (wishShape > 0 && itemQuality.IsGreaterOrEqual(Quality.Red))
            {
                var shapeCfg = ShapesConfigCategory.Instance.Get(wishShape);
                var chip = ItemHelper.GetPieceId(shapeCfg.Item);
                var ids = ItemConfigCategory.Instance.GetShapeChipList(itemQuality, false);
                var id = RandomX.I.Select(ids, (v, w) => v == chip ? 9 : 1);
                self.GiveBonus(id, amount, logFrom, 0);
            }
            else
            {
                self.GiveBonus(item, amount, logFrom, 0);
            }

            // Each exported entry's ID is broadcast with the requested amount, then the whole
            // export is appended to the result list as one entry.
            var tmp = self.Rewards.Export(true);

            foreach (var pair in tmp)
            {
                int id = (pair.Value as DData).QueryInt("ID");
                HornShapeDraw(self.Player, id, amount);
            }

            rewards.Add(tmp);
        }

        /// <summary>
        /// 获得紫卡保底
        /// </summary>
        private static bool TryBonusMinShape(this Role self, int curCount, List<DData> rewards, string logFrom)
        {
            // Pays the purple guarantee once curCount reaches 40: a piece of a random quality-2
            // shape in chip config 2's compose amount. Below 40 it returns false. Resetting the
            // counter is left to the caller.
            if (curCount > 0 && curCount >= 40)
            {
                List<int> list = ShapesConfigCategory.Instance.GetShapesByQuality(2, false);
                var amount = ShapeChipConfigCategory.Instance.Get(2).GetComposeNum();
                var chip = ItemHelper.GetPieceId(list[RandomX.I.Next(list.Count)]);
                GiveShapeDrawBonus(self, chip, amount, rewards, logFrom);
                return true;
            }

            return false;
        }

        private static bool TryBonusMin2Shape(this Role self, int totleCount, List<DData> rewards, string logFrom)
        {
            // Fires only at a count of exactly 50, and only while the role lacks ShapeOrange. It
            // pays a random ShapeMinDrawItems2 piece in chip config 3's compose amount. Because
            // the test is equality and the stored count only grows by positive times here, this
            // guarantee gets a single chance, at the 50th counted pull.
            if (totleCount > 0 && totleCount == 50)
            {
                if (self.HasRecord(RecordType.ShapeOrange))
                {
                    return false;
                }

                var specialCard = CommonConfig.ShapeMinDrawItems2[RandomX.I.Next(CommonConfig.ShapeMinDrawItems2.Length)];
                var amount = ShapeChipConfigCategory.Instance.Get(3).GetComposeNum();
                var chip = ItemHelper.GetPieceId(specialCard);
                GiveShapeDrawBonus(self, chip, amount, rewards, logFrom);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查是否达到较高稀有度碎片奖励
        /// </summary>
        private static bool CheckHigherShapeReward(int item, int amount)
        {
            // Red items count as a high reward whatever the amount. Other qualities count only
            // when CheckFullShape says the amount makes a full shard.
            var quality = ItemConfigCategory.Instance.GetItemQuality(item);
            if (quality == Quality.Red)
            {
                return true;
            }

            return ShapeChipConfigCategory.CheckFullShape(amount, quality);
        }

        /// <summary>
        /// 清空重抽权重 召唤系列、金色碎片在下一次抽卡中不可出现
        /// </summary>
        /// <param name="dict"></param>
        private static void ClearShapeDrawWeight(Dictionary<BoxConfig, int> dict)
        {
            // Zeroes weights instead of removing entries, so the keys stay and later weighted
            // selections see weight 0 for summon-only and gold entries.
            foreach (var cfg in dict)
            {
                if (ItemConfigCategory.Instance.GetItemType(cfg.Key.ClassId) == ItemType.SummonOnly
                    || ItemConfigCategory.Instance.GetItemQuality(cfg.Key.ClassId) == Quality.Gold)
                {
                    dict[cfg.Key] = 0;
                }
            }
        }

        /// <summary>
        /// 清空重抽权重 紫色（或粉色）碎片（和其相同奖励）在下一次抽卡中不可出现
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="quality"></param>
        private static void ClearShapeDrawWeightByQuality(Dictionary<BoxConfig, int> dict, Quality quality)
        {
            foreach (var cfg in dict)
            {
                // Only entries that are both a full shard and of the given quality are zeroed;
                // partial shards of that quality keep their weight.
                if (ShapeChipConfigCategory.CheckFullShape(cfg.Key.Amount, quality)
                    && ItemConfigCategory.Instance.GetItemQuality(cfg.Key.ClassId) == quality)
                {
                    dict[cfg.Key] = 0;
                }
            }
        }

        /// <summary>
        /// 取魔导书抽卡配置
        /// </summary>
        /// <param name="cfg"></param>
        /// <returns></returns>
        private static (int, int) GetShapeDrawConfig(BoxGroupConfig cfg)
        {
            // Copies the group's item weights into a pooled dictionary and hands it to the
            // dictionary overload.
            var dict = Pools.GetDict<BoxConfig, int>();

            foreach (var item in cfg.GetItems())
            {
                dict.Add(item, item.Weight);
            }

            var res = GetShapeDrawConfig(dict);
            return res;
        }

        /// <summary>
        /// 取魔导书抽卡配置
        /// </summary>
        /// <param name="weights"></param>
        /// <returns></returns>
        private static (int, int) GetShapeDrawConfig(Dictionary<BoxConfig, int> weights)
        {
            // Returns the picked entry's ClassId and Amount. A null pick returns the dictionary to
            // the pool and yields (0, 0).
            var cfg = RandomX.I.Select(weights);
            if (cfg == null)
            {
                Pools.Release(weights);
                return (0, 0);
            }

            return (cfg.ClassId, cfg.Amount);
        }

        public static void RefreshRecordPowerChip(this Player self, string attrType,
                GlobalAttrRequire gaRequire)
        {
        }

        /// <summary>
        /// 配件合成通用
        /// </summary>
        /// <param name="self"></param>
        public static void PartSyntgesis(this Player self, PartSyntgesisConfig config, int num, long unitIId,
                TeamEns mainTeam)
        {
            // Creates num parts from config and, for each part created, consumes NeedPart copies
            // of the main unit, swaps the part into teams and pays the cost. Nothing happens when
            // the unit id is unknown. A failed AddPart skips that part's consumption and cost.
            UnitEns main = self.GetUnit(unitIId);

            if (main != null)
            {
                int partsNum = 0;
                long tmpPartIID = 0;
                for (int i = 0; i < num; i++)
                {
                    tmpPartIID = self.AddPart(config.UnitId, "组件", config.NewQulaty, 1, 1);
                    if (tmpPartIID != 0)
                    {
                        partsNum++;
                        UnitEns part = self.GetUnit(tmpPartIID);
                        // j runs NeedPart times per part. With NeedPart 3, part 0 covers 0..2 and
                        // part 1 covers 3..5, so two created parts take six from main.Num.
                        for (int j = i * config.NeedPart; j < (i + 1) * config.NeedPart; j++)
                        {
                            // For each consumed copy, every team that lists the main unit's
                            // instance id gets the new part placed into the slot it finds by the
                            // main unit's UnitId.
                            foreach (TeamEns team in self.TeamContainer.Values)
                            {
                                if (team.HasUnit(unitIId))
                                {
                                    var removeSlot = team.GetSlotByUnitId(main.UnitId);
                                    team.UnitUp(removeSlot, part);
                                }
                            }

                            main.Num--;
                            if (main.Num == 0)
                            {
                                self.RemoveUnit(main.IID, "组件");
                            }
                        }

                        // 扣道具
                        // 扣金币（两种）
                        if (config.NeedItemValue > 0)
                        {
                            // Gold and diamond have their own spend calls, and any other NeedItem
                            // is charged through CostItem. The cost is paid once per created part.
                            switch (config.NeedItem)
                            {
                                case CurrencyType.Gold:
                                    self.UseGold(config.NeedItemValue, "组件");
                                    break;
                                case CurrencyType.Diamond:
                                    self.UseDiamond(config.NeedItemValue, "组件");
                                    break;
                                default:
                                    self.CostItem(config.NeedItem, config.NeedItemValue, "组件", true);
                                    break;
                            }
                        }
                    }
                }

                // Logging depends only on the last AddPart result: if the last one failed, nothing
                // is logged even when earlier parts were created.
                if (tmpPartIID != 0)
                {
                    UnitEns part = self.GetUnit(tmpPartIID);
                    // Maps the part's unit type to the analytics code 1, 2 or 3; any other type
                    // keeps 1.
                    int unit_type = 1;
                    switch (part.Config().UnitType)
                    {
                        case UnitType.Army:
                            unit_type = 1;
                            break;
                        case UnitType.Turret:
                            unit_type = 2;
                            break;
                        case UnitType.Armor:
                            unit_type = 3;
                            break;
                    }

                    TA.LogPart(self.Role, 2, unit_type, config.UnitId, tmpPartIID.ToString(), num);
                }

                // Task progress counts the parts actually created, which can be below num when
                // AddPart fails.
                self.Role.AddTaskRecord(TaskType.PartSyntgesis, partsNum);
            }
        }
    }
}
