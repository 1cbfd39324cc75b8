/*
 * Sorts playable hero configs into pools by race, quality and guard type when the component wakes,
 * and holds the draw logic built on those pools. PreDraw fills a batch of cards with qualities and
 * ExDrawType tags, driven by the guarantee counters in a DrawParam. AfterPreDrawType resets those
 * counters after each orange-or-higher result, and Select then picks a concrete unit id from a
 * quality pool by weight. Wish draws, race accumulation draws and the castle train camp draw have
 * their own helpers: DrawThemeShape, RaceDrawAccu and GetDynamicProp. Most methods are debug
 * simulations that call these helpers many times, carry the counters from one batch to the next
 * through locals or ref parameters, and print frequency tables with Log.Warning or Log.Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
 
namespace ETHotfix
{
    /// <summary>
    /// The singleton is reached through SingleComponent&lt;DrawHelper&gt;.Instance, or
    /// DrawHelper.Instance in RaceDrawAccu. The pool properties have no initializer, so they stay
    /// null until Awake has run.
    /// </summary>
    [HideInHierarchy]
    public class DrawHelper : SingleComponent<DrawHelper>
    {
        /// <summary>
        /// Maps quality to the unit ids of every hero that passes the filter in Awake, whatever its
        /// race or type. Per quality it is the union of DimmingConfigs and CommonConfigs.
        /// </summary>
        public Dictionary<int, List<int>> Configs { get; private set; }
        /// <summary>
        /// The same quality-to-ids map as Configs, narrowed to units whose UnitType is Guard.
        /// </summary>
        public Dictionary<int, List<int>> GuardConfigs { get; private set; }
        
        /// <summary>
        /// Maps quality to the ids of accepted heroes whose race is Darkin or Demigod.
        /// </summary>
        public Dictionary<int, List<int>> DimmingConfigs { get; private set; }
        /// <summary>
        /// Guard-type subset of DimmingConfigs, keyed the same way.
        /// </summary>
        public Dictionary<int, List<int>> GuardDimmingConfigs { get; private set; }
 
        /// <summary>
        /// Maps quality to the ids of accepted heroes of every other race. Because Awake skips
        /// OtherWorld, each accepted hero sits in exactly one of this map and DimmingConfigs.
        /// </summary>
        public Dictionary<int, List<int>> CommonConfigs { get; private set; }
        /// <summary>
        /// Guard-type subset of CommonConfigs.
        /// </summary>
        public Dictionary<int, List<int>> GuardCommonConfigs { get; private set; }
 
        /// <summary>
        /// A two-level map. The outer key is the UnitRace cast to int, and the inner map goes from
        /// quality to ids for that race only. A race gets an entry only once its first accepted
        /// hero is seen.
        /// </summary>
        public Dictionary<int, Dictionary<int, List<int>>> RaceConfigs { get; private set; }
        /// <summary>
        /// Guard-type counterpart of RaceConfigs. A race entry is created only when a guard hero of
        /// that race appears.
        /// </summary>
        public Dictionary<int, Dictionary<int, List<int>>> RaceGuardConfigs { get; private set; }
 
 
        /// <summary>
        /// Rebuilds every map from UnitConfigCategory in one pass. New dictionaries are assigned
        /// first, so a second call to Awake starts from empty maps instead of appending duplicate
        /// ids to the old lists.
        /// </summary>
        public void Awake()
        { 
            Configs = new Dictionary<int, List<int>>();
            GuardConfigs = new Dictionary<int, List<int>>();
            
            DimmingConfigs = new Dictionary<int, List<int>>();
            GuardDimmingConfigs = new Dictionary<int, List<int>>();
            
            CommonConfigs = new Dictionary<int, List<int>>();
            GuardCommonConfigs = new Dictionary<int, List<int>>();
            
            RaceConfigs = new Dictionary<int, Dictionary<int, List<int>>>();
            RaceGuardConfigs = new Dictionary<int, Dictionary<int, List<int>>>();

            // Ids inside each list follow the enumeration order of
            // UnitConfigCategory.Instance.Values. Each config is visited once, so a hero appears
            // at most once per list.
            foreach (var config in UnitConfigCategory.Instance.Values)
            {
                // Disabled units, summons, OtherWorld units and non-heroes are left out of every
                // map. No draw that reads these maps can return them.
                if (config.Disable == true || config.IsSummon == true || config.UnitRace == UnitRace.OtherWorld || !config.IsHero)
                {
                    continue;
                }
                // The race is stored as an int key, so RaceConfigs and RaceGuardConfigs can be
                // indexed directly with integer race values.
                var race = (int)config.UnitRace;
                int quality = config.Quality;
                // CollectionHelper.Add files config.Id under the quality key of the given map. The
                // same call fills every map below.
                CollectionHelper.Add(Configs, quality, config.Id);

                // The inner dictionary for a race is created and stored on first use, before any
                // id is added. Later heroes of the same race reuse it.
                if (!RaceConfigs.TryGetValue(race, out var raceData))
                {
                    raceData = new Dictionary<int, List<int>>();
                    RaceConfigs[race] = raceData;
                }
                CollectionHelper.Add(raceData, quality, config.Id);
                
                // Darkin and Demigod form the dimming group. OtherWorld is already filtered out
                // above, so the else-if condition holds for every other accepted hero.
                if (config.UnitRace == UnitRace.Darkin || config.UnitRace == UnitRace.Demigod)
                {
                    CollectionHelper.Add(DimmingConfigs, quality, config.Id);
                }else  if (config.UnitRace != UnitRace.OtherWorld)
                {
                    CollectionHelper.Add(CommonConfigs, quality, config.Id);
                }
                // Guard heroes are recorded twice: once in the general maps above, and again in
                // the guard-only maps, split by the same race rule.
                if (config.UnitType == UnitType.Guard)
                {
                    CollectionHelper.Add(GuardConfigs, quality, config.Id);
                    // Created lazily, as for RaceConfigs, but only races that own at least one
                    // guard hero get an entry here.
                    if (!RaceGuardConfigs.TryGetValue(race, out var gardRaceData))
                    {
                        gardRaceData = new Dictionary<int, List<int>>();
                        RaceGuardConfigs[race] = gardRaceData;
                    }
                    CollectionHelper.Add(gardRaceData, quality, config.Id);
                    
                    if (config.UnitRace == UnitRace.Darkin || config.UnitRace == UnitRace.Demigod)
                    {
                        CollectionHelper.Add(GuardDimmingConfigs, quality, config.Id);
                    }else  if (config.UnitRace != UnitRace.OtherWorld)
                    {
                        CollectionHelper.Add(GuardCommonConfigs, quality, config.Id);
                    }
                }
            }
        }

        #region 作弊代码
        
        /// <summary>
        /// Simulates times single pulls from a hero spirit group and logs how often each item and
        /// each box came up. The key can take two forms. Values below 1320 are group ids and become
        /// box keys by adding 1319; values of 1320 or more are box keys and give groupId = key -
        /// 1319. For example, key 5 gives group 5 and box key 1324, and key 1324 also gives group
        /// 5.
        /// </summary>
        public void Debug_DrawHeroSpirit(int key,int times)
        {
            // This is the group id for the box-key form; the branch below replaces it when key is
            // already a group id.
            var groupId = key - 1320+1;
            if (key < 1320)
            {
                groupId = key;
                key += 1319;
            }
            // These are the box weights for the resolved key. RandomX.I.Select below returns a
            // zero-based index into them.
            var boxProps = HeroSpiritDrawConfigCategory.Instance.GetBoxProp(key);
            //抽到得英雄
            Dictionary<int,int> itemIds = new Dictionary<int, int>();
            //概率
            Dictionary<int,int> quality = new Dictionary<int, int>();

            for (int i = 0; i < times; i++)
            {
                // The zero-based index is shifted by one, so box indexes start at 1. This matches
                // both GetItemList and the 1 to 4 loop that prints the box counts.
                var boxIndex = RandomX.I.Select(boxProps)+1;
                // Inside the chosen box every item is equally likely, because the next line picks
                // a uniform index into the list.
                var itemList = HeroSpiritDrawConfigCategory.Instance.GetItemList(groupId, boxIndex);
                var index = RandomX.I.Next(itemList.Count);
                var itemId = itemList[index];
                if (!itemIds.ContainsKey(itemId))
                {
                    itemIds[itemId] = 0;
                }

                itemIds[itemId]++;
                
                if (!quality.ContainsKey(boxIndex))
                {
                    quality[boxIndex] = 0;
                }
                quality[boxIndex]++;
            }

            // Percentages in this report are counts divided by times. With times 200 and an item
            // hit 5 times, the line shows 2.5%.
            var tips = $"招募[{groupId}]共{times}次结果:\n";
            //英雄
            foreach (var item in itemIds)
            {
                tips += $"物品[{item.Key}]共{item.Value}次，几率为：{100f * item.Value / times}%\n";
            }

            tips += "---------------------------------------------\n";
            //品质
            for (int i = 1; i <=4 ; i++)
            {
                if (!quality.ContainsKey(i))
                {
                    quality[i] = 0;
                }
                // Boxes that were never drawn are filled with zero, so all four rows print. Box i
                // is labelled with Quality value i - 1, so box 1 shows as Quality 0.
                tips += $"品质[{(Quality)(i-1)}]共{quality[i]}次，几率为：{100f * quality[i] / times}%\n";
            }

            // The whole report goes out as one warning, so its lines stay together in the log.
            Log.Warning(tips);
        }
        
        /// <summary>
        /// Runs times ten-pulls of the theme draw type through TryDebugDraw and logs how often each
        /// quality, each specific hero and each ExDrawType appeared. One DrawParam is reused for
        /// every batch, so the counters PreDraw writes into it carry from one ten-pull to the next.
        /// </summary>
        public void Debug_DrawTheme(int times)
        {
            var param = new DrawParam(0,20, 0, 120, 66);
            // PreDraw fills this for each batch. Values below 66 are qualities and values of 66 or
            // more are specific unit ids, the same split TryDebugDraw uses.
            int[] cards = new int[10];
            ExDrawType[] drawTypes = new ExDrawType[10];
            string tips = string.Empty;
            // Qualities 0 to 3 are preseeded so their rows print even with no hits.
            Dictionary<int, int> dict = new Dictionary<int, int>
            {
                {0, 0},
                {1, 0},
                {2, 0},
                {3, 0},
            };
            // Counts orange-or-higher quality cards by the ExDrawType PreDraw gave them, summed
            // over all batches.
            Dictionary<ExDrawType, int> exDict = new Dictionary<ExDrawType, int>();
            for (int i = 0; i < times; i++)
            {
                // MaxQuality is restored before each batch because PreDraw and SelectQuality cap
                // qualities with it.
                param.MaxQuality = 3;
                // i * 10 is the number of pulls made before this batch. TryDebugDraw uses it for
                // the pull numbers in its text and for the unit weights.
                tips += TryDebugDraw(ref param, i * 10, cards, drawTypes, DrawType.Theme);
                for (int j = 0; j < cards.Length; j++)
                {
                    dict.AddValue(cards[j], 1);
                    // Unit ids (66 or more) are skipped here, so the ExDrawType breakdown covers
                    // only quality-coded cards.
                    if (cards[j] < 66)
                    {
                        if (cards[j].IsQualityGreaterOrEqual(Quality.Orange))
                        {
                            exDict.AddValue(drawTypes[j], 1);
                        }
                    }
                }
            }

            // Every batch has exactly ten cards, so the total is times * 10 and all percentages
            // below use it.
            int total = times * 10;
            Log.Warning(tips);
            Log.Warning($"{times * 10}次活动招募结果:");
            foreach (var kv in dict)
            {
                // Specific unit ids print as their own rows, without the quality label or the
                // ExDrawType breakdown.
                if (kv.Key >= 66)
                {
                    Log.Warning($"活动英雄[{kv.Key}]共{kv.Value}次，几率为：{100f * kv.Value / total}%");
                    continue;
                }
                // The percentage here is over all cards, while the ExDrawType shares appended
                // below are over this quality's count.
                string quality = $"{GetQalityTip((Quality) kv.Key)}共{kv.Value}次，几率为：{100f * kv.Value / total}%";
                if (kv.Key < 66)
                {
                    if (kv.Key.IsQualityGreaterOrEqual(Quality.Orange))
                    {
                        quality += "\t";
                        foreach (ExDrawType type in Enum.GetValues((typeof(ExDrawType))))
                        {
                            if (exDict.ContainsKey(type))
                            {
                                var exTips = exDict[type];
                                // exDict is not keyed by quality, so each share is that type's
                                // overall orange-or-higher count divided by this row's count. With
                                // 12 orange cards and 3 tagged SS, the SS share reads 25%.
                                quality += $"{GetExtDrawTypeTip(type)}:{exTips}次|{100f*exTips/kv.Value}%  ";
                            }
                        }
                    }
                }
                Log.Warning(quality);
            }
        }

        /// <summary>
        /// Simulates times ten-pulls of a wish draw for one group and wish hero, then logs each
        /// result with its configured weight. Results are keyed as Num * 100000 + ItemId, with 0
        /// reserved for the wish hero. The pity counters live in locals passed by ref to
        /// TryDebugThemeWish, so they carry across batches.
        /// </summary>
        public void Debug_DrawThemeWish(int times, int groupId, int hero, int channel, bool isAccu = true)
        {
            int total = 0;
            Dictionary<int, int> dict = new Dictionary<int, int>();
            // Slot 0 holds the wish guarantee progress: 0 starts counting, and -1 (isAccu false)
            // fails the heroAccu[0] >= 0 test that gates the guarantee in TryDebugThemeWish.
            Dictionary<int, int> heroAccu = new Dictionary<int, int> { { 0, isAccu ? 0 : -1 } };
            // Holds the tmpAccu value recorded at the last wish hit; TryDebugThemeWish derives its
            // lucky flag from it.
            int lastDrawTimes = 0;
            // A shortened guarantee threshold, set only by channel 2 after a slow hit. A value of
            // 0 means the configured GuradTimes applies.
            int nextGuardTimes = 0;
            for (int i = 0; i < times; ++i)
            {
                // total counts every pull made so far, and the default-channel HeroThreshold rule
                // reads it.
                TryDebugThemeWish(dict, groupId, hero, channel, ref total, ref heroAccu, ref lastDrawTimes, ref nextGuardTimes);
            }
            int totalTimes = times *10;
            var chanleName = string.Empty;
            // Only channels 0, 1 and 2 have a name. Any other value logs an empty name but is
            // still simulated, using the default-channel weights.
            switch (channel)
            {
                case 0: chanleName = "国服";break;
                case 1: chanleName = "韩服";break;
                case 2: chanleName = "港服";break;
            }
            Log.Warning($"{totalTimes}次主题招募[{groupId}-{hero}]结果:     渠道:{chanleName}");
            // The keys are copied into a list so they can be sorted before printing.
            var dictItemIds = new List<int>(dict.Keys);
            // This is the level 0 pool, the same one TryDebugThemeWish draws from. Here it is used
            // only to look up weights and broadcast flags.
            var props = WishDrawPropConfigCategory.Instance.GetPool(groupId, hero, 0);
            var poolDict = new Dictionary<int, WishDrawPropConfig>();
            for (int i = 0; i < props.Count; i++)
            {
                // Builds keys in the same shape as the results: Num 5 and ItemId 1234 give 501234.
                // The printing loop splits it back with % 100000 and / 100000, which only
                // round-trips while ItemId stays below 100000.
                var n = props[i].Num * 100000 + props[i].ItemId;
                poolDict[n] = props[i];
            }
            // A local sort key built from the pool weight and a flag for keys whose item part
            // equals hero. Keys missing from poolDict add no weight.
            ulong GetSortValue(int key)
            {
                ulong v = 0;
                // The item part of the key, which is 0 for the wish-hero entry.
                var c = key%100000;//配置Id
                if (poolDict.TryGetValue(key, out var tmp))
                {
                    SortHelper.SetSortValueBits(ref v, 0, 40, tmp.Weight, true);
                }
                SortHelper.SetSortValueBits(ref v, 50, c == hero);
                return v;
            }
            // The sort calls GetSortValue, which closes over poolDict and hero, so both must be
            // ready before this call.
            SortHelper.SortQ(dictItemIds, GetSortValue, false);
            for (int i = 0; i < dictItemIds.Count; i++)
            {
                var value = dictItemIds[i];
                var itemId1 = dictItemIds[i] % 100000;
                var num = dictItemIds[i] / 100000;
                var hitTimes = dict[value];
                // Keys absent from poolDict, such as the wish-hero key 0, print weight 0 and no
                // broadcast tag.
                var cfg = poolDict.ContainsKey(value) ? poolDict[value]: null;
                var weight = cfg?.Weight ?? 0;
                var broadcastTips = cfg != null ? (cfg.IsBroadcast ? "广播" : "") : "";
                // Item part 0 is the wish hero, printed with the hero id instead of an item id and
                // count.
                if (itemId1 == 0)
                {
                    Log.Warning($"指定英雄[{hero}]共{hitTimes}次，几率为：{100f * hitTimes / totalTimes}%, 权重：{weight/100f}%  {broadcastTips}");
                }
                else
                {
                    Log.Warning($"物品[{itemId1}]x{num}共{hitTimes}次，几率为：{100f * hitTimes / totalTimes}%, 权重：{weight/100f}%  {broadcastTips}");
                }
            }
        }

        /// <summary>
        /// 模拟主题活动招募
        /// </summary>
        /// <param name="groupId">主题活动Id</param>
        /// <param name="channel">渠道</param>
        /// <param name="heroAccu">心愿物品进度</param>
        /// <param name="lastDrawTimes">上一次命中心愿物品次数(当前连续未命中次数)</param>
        /// <param name="nextGuardTimes">下次保底命中次数</param>
        private void TryDebugThemeWish(Dictionary<int, int> dict, int groupId, int hero, int channel, ref int total,
            ref Dictionary<int, int> heroAccu, ref int lastDrawTimes, ref int nextGuardTimes)
        {
            // Every pull in this batch draws from the level 0 pool of the group and hero.
            var heroProp = WishDrawPropConfigCategory.Instance.GetPool(groupId, hero, 0);
            var num = 10;

            // Counts the pulls since each entry last hit. Keys are positions in heroProp, and only
            // entries with a Threshold or with Index 0 are tracked. The reset below looks entries
            // up by prop.Index, so each entry's Index is expected to equal its position.
            var drawTimes = new Dictionary<int, int>();
            for (int i = 0, count = heroProp.Count; i < count; i++)
            {
                var propCfg = heroProp[i];
                if (propCfg.Threshold > 0 || propCfg.Index == 0)
                {
                    // Counters from the previous batch are restored from heroAccu; entries with no
                    // saved value start at 0.
                    if (heroAccu.TryGetValue(i, out var drawTime))
                    {
                        drawTimes.Add(i, drawTime);
                    }
                    else
                    {
                        drawTimes.Add(i, 0);
                    }
                }
            }
            
            var wishCfg = WishDrawHeroConfigCategory.Instance.GetConfig(groupId, hero);
            var drawIndara = new int[num];
            // A working copy of the guarantee progress. It is only incremented while heroAccu[0]
            // is 0 or more.
            var tmpAccu = heroAccu[0];
            // The configured pity length, used both for the forced hit and inside the weight
            // formulas.
            var guardTiems = wishCfg.GuradTimes;
            for (int i = 0; i < num; i++)
            {
                WishDrawPropConfig prop = null;
                // A single-pass loop, so that break can skip the weighted selection once the
                // guarantee fires.
                for (int j = 0; j < 1; j++)
                {
                    // The guarantee runs only when the saved progress is not negative.
                    if (heroAccu[0]>=0)
                    {
                        tmpAccu++;
                        // When nextGuardTimes is set, the threshold is the smaller of it and
                        // GuradTimes. GuradTimes 120 with nextGuardTimes 90 forces the hit on the
                        // 90th pull, while nextGuardTimes 0 keeps the threshold at 120.
                        if (tmpAccu >= (nextGuardTimes > 0 ? Math.Min(nextGuardTimes, guardTiems) : guardTiems))
                        {
                            prop = heroProp[0];
                            break;
                        }       
                    }

                    // lucky is 0 or 1 and multiplies the wish-entry penalty terms below.
                    var lucky = 0;
                    if (channel == 2)
                    {
                        // Channel 2: lucky is 0 when lastDrawTimes is 0 or at least 50, and 1
                        // otherwise. A value of 1 cuts the early wish weight.
                        lucky = lastDrawTimes == 0 || lastDrawTimes >= 50 ? 0 : 1;
                    }
                    else
                    {
                        // Other channels reverse the sense: lucky is 1 when lastDrawTimes is 0 or
                        // at least 40, and 0 otherwise. A value of 0 zeroes the early wish weight
                        // in the default formula.
                        lucky = lastDrawTimes == 0 || lastDrawTimes >= 40 ? 1 : 0;
                    }
                    // C# does not let a lambda capture a ref parameter, so total is copied into a
                    // local for the weight function.
                    var totalTimes = total;
                    // The weight function receives idx, the position in heroProp. Branches read
                    // drawTimes[idx] only for tracked entries; for non-wish entries with no
                    // Threshold, short-circuit evaluation skips the lookup.
                    prop = RandomX.I.Select(heroProp, (p,idx)=>{
                        if (channel == 1)
                        {
                            // Channel 1 uses the configured weights unchanged.
                            return p.Weight;
                        }

                        if (channel == 2)
                        {
                            // Channel 2: non-wish entries with a Threshold ramp up linearly, so
                            // Weight 100, Threshold 10 and 4 pulls since the last hit give 40. The
                            // wish entry with Weight 110 and lucky 1 weighs 110 - 82 = 28 up to 30
                            // pulls, 110 - 55 = 55 up to 79 pulls, 110 up to GuradTimes - 20, and
                            // 330 after that. With lucky 0 the first two bands stay at 110.
                            return p.Index != 0
                                ? p.Threshold <= 0 || drawTimes[idx] >= p.Threshold
                                    ? p.Weight
                                    : drawTimes[idx] * p.Weight / p.Threshold
                                : drawTimes[idx] <= 30 ? p.Weight - (int)(p.Weight*0.75f)*lucky
                                : drawTimes[idx] < 80 ? p.Weight - (int)(p.Weight*0.5f)*lucky
                                : drawTimes[idx] <= guardTiems - 20 ? p.Weight : p.Weight*3;
                        }
                        
                        // Default channel: the wish entry weighs 0 while HeroThreshold is set, its
                        // counter is below it and total is past it. Otherwise, with GuradTimes
                        // 120, the cut-off 120 / 1.8 is about 66.7. From 67 pulls the wish weighs
                        // Weight, and from 101 pulls seven times Weight. Below 67 it weighs
                        // (int)(Weight / 3.5) when lucky, which is 31 for Weight 110, and 0 when
                        // not.
                        return p.Index != 0
                            ? p.Threshold <= 0 || drawTimes[idx] >= p.Threshold
                                ? p.Weight
                                : drawTimes[idx] * p.Weight / p.Threshold
                            : p.HeroThreshold <= 0 || drawTimes[idx] >= p.HeroThreshold || totalTimes <= p.HeroThreshold
                                ? drawTimes[idx] >= guardTiems / 1.8f ? drawTimes[idx] <= guardTiems - 20 ? p.Weight : p.Weight * 7 : (int)(p.Weight / 3.5f) * lucky
                                : 0;
                    });
                }

                // Every tracked entry ages by one pull, then the counter of the entry that hit is
                // set back to 0.
                foreach (var id in drawTimes.Keys)
                {
                    drawTimes[id] += 1;
                }

                if (drawTimes.ContainsKey(prop.Index))
                {
                    drawTimes[prop.Index] = 0;
                }
                // A wish hit stores tmpAccu in lastDrawTimes, then restarts both the guarantee
                // progress and the shortened threshold.
                if (prop.Index == 0)
                {
                    lastDrawTimes = tmpAccu;
                    nextGuardTimes = 0;
                    tmpAccu = 0;
                    
                    // Channel 2 only: a hit that took at least the full GuradTimes draws a new
                    // nextGuardTimes from the two bounds in CommonConfig.ThemeDrawNextGuard.
                    // Through the Math.Min above, it can only bring the next guarantee forward.
                    if (channel == 2 && lastDrawTimes >= wishCfg.GuradTimes)
                    {
                        nextGuardTimes = RandomX.I.Select(CommonConfig.ThemeDrawNextGuard[0],CommonConfig.ThemeDrawNextGuard[1]);
                    }
                }
                drawIndara[i]=prop.Index;
                // A wish hit is reported as the configured wish hero. For other entries, Num 0
                // counts as 1 in the key, so Num 0 with ItemId 1234 is stored as 101234.
                int itemId = prop.Index == 0 ? wishCfg.Hero : prop.ItemId;
                int count = prop.Num>0 ? prop.Num : 1;
                // Wish hits use key 0; other results use Num * 100000 + ItemId, as in
                // Debug_DrawThemeWish.
                int itemId1 = prop.Index == 0 ? 0 : (count * 100000 + itemId);
                dict.AddValue(itemId1, 1);
                total++;
                
                if (prop.IsBroadcast)
                {
                    if (itemId != wishCfg.Hero)
                    {
                        var dd1 = itemId.ToString();
                    }
                    else
                    {
                        var unitName = UnitHelper.Instance.GetUnitTopName(itemId);
                    }
                }
            }
            // Saves the counters for the next batch. While the progress is not negative, slot 0
            // receives tmpAccu; every other tracked entry receives its own counter.
            foreach (var kv in drawTimes)
            {
                if (kv.Key == 0&&heroAccu[0]>=0)
                {
                    heroAccu[0] = tmpAccu;
                }
                else
                {
                    heroAccu[kv.Key] = kv.Value;
                }
            }
        }

        /// <summary>
        /// The same run as Debug_Draw for the default draw type, with the accumulated guarantees
        /// switched off.
        /// </summary>
        public void Debug_DrawNoAccu(int times)
        {
            Debug_Draw(times, DrawType.None, UnitRace.None, false);
        }

        /// <summary>
        /// Simulates times ten-pulls of a draw type through TryDebugDraw and logs quality and
        /// ExDrawType frequencies. For DrawType.None with isAccu set, the dimming and SSS counters
        /// are kept in locals and handed to the shared DrawParam before each batch. In that mode an
        /// extra SSS chance and a task ten-pull are also switched on at fixed points.
        /// </summary>
        public void Debug_Draw(int times, DrawType drawType = DrawType.None, UnitRace race = UnitRace.None, bool isAccu = true)
        {
            // Chooses the second DrawParam constructor value: 20 for None, 30 for Race, and 0 for
            // Friend and every other type, which keep the initial 0.
            var max = 0;
            switch (drawType)
            {
                case DrawType.None:
                    max = 20;
                    break;
                case DrawType.Race:
                    max = 30;
                    break;
                case DrawType.Friend:
                    max = 0;
                    break;
            }
            var param = new DrawParam(0, max);
            int[] cards = new int[10];
            ExDrawType[] exDrawTypes = new ExDrawType[10];
            // AccuPurple enables PreDraw's last-card fallback to quality 2, for the default draw
            // type only.
            param.AccuPurple = drawType == DrawType.None;
            string tips = string.Empty;
            Dictionary<int, int> dict = new Dictionary<int, int>
            {
                {0, 0},
                {1, 0},
                {2, 0},
                {3, 0},
            };
            Dictionary<ExDrawType, int> exDict = new Dictionary<ExDrawType, int>();
            int dimmingTimes = 0;
            int sssTimes = 0;
            for (int i = 0; i < times; i++)
            {
                int curTimes = i * 10;
                // The guarantee counters are driven only in the accumulated default mode; other
                // modes keep whatever the constructor set.
                if (isAccu && drawType == DrawType.None)
                {
                    param.DimmingTimes = dimmingTimes;
                    // The dimming guarantee length read by PreDraw, which stays 400 for the whole
                    // run.
                    param.DimmingGuard = 400;
                    // The SSS guarantee is 130 while curTimes is at most 500, and 150 from the
                    // batch with curTimes 510 onward.
                    if (curTimes <= 500)
                    {
                        param.OrangeSSSTimes = sssTimes;
                        param.OrangeSSSGuard = 130;
                    }
                    else
                    {
                        param.OrangeSSSTimes = sssTimes;
                        param.OrangeSSSGuard = 150;
                    }
                    // sssTimes equals curTimes only while no SSS result has reset the counter
                    // since the start. From curTimes 100, such a run gains a per-card SSS chance
                    // of 20% for curTimes 100 and 110, and 30% for 120. From 130 on, no new value
                    // is set here.
                    if (sssTimes == curTimes && curTimes >= 100)
                    {
                        if (curTimes <= 110)
                        {
                            param.OrangeSSSProps = 20;
                        }
                        else if (curTimes <= 120)
                        {
                            param.OrangeSSSProps = 30;
                        }
                        else if (curTimes < 130)
                        {
                            param.OrangeSSSProps = 40;
                        }
                    }
                    // Only the batch with curTimes 1000 (pulls 1001 to 1010) is a task ten-pull.
                    // PreDraw forces its four random positions to orange.
                    if (curTimes == 1000)
                    {
                        param.TaskSpecialTenDraw = true;
                        // Picks four positions out of 0 to 9; PreDraw checks membership with
                        // Contains.
                        param.TaskSpecialIndexArr = RandomX.I.SelectItems(new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, 4).ToArray();
                    }
                    else
                    {
                        param.TaskSpecialTenDraw = false;
                    }
                }
                // Reset before each batch because PreDraw caps qualities with it.
                param.MaxQuality = 3;
                tips += TryDebugDraw(ref param, curTimes, cards, exDrawTypes, drawType, race);
                
                // The counters are read back so the next batch starts where PreDraw left them.
                dimmingTimes = param.DimmingTimes;
                sssTimes = param.OrangeSSSTimes;
                for (int j = 0; j < cards.Length; j++)
                {
                    dict.AddValue(cards[j], 1);
                    if (cards[j] < 66)
                    {
                        if (cards[j].IsQualityGreaterOrEqual(Quality.Orange))
                        {
                            exDict.AddValue(exDrawTypes[j], 1);
                        }
                    }
                }
            }
            int total = times * 10;
            Log.Warning(tips);
            // The header adds a marker when accumulation is off.
            Log.Warning($"{times * 10}次 {GetDrawTypeTip(drawType)}{(isAccu ? "" : "不带保底")} 结果:");
            foreach (var kv in dict)
            {
                // Rows cover the preseeded qualities 0 to 3 plus any other card values that
                // occurred, in dictionary order.
                string quality = $"{GetQalityTip((Quality) kv.Key)}共{kv.Value}次，几率为：{100f * kv.Value / total}%";
                if (kv.Key < 66)
                {
                    if (kv.Key.IsQualityGreaterOrEqual(Quality.Orange))
                    {
                        quality += "\t";
                        foreach (ExDrawType type in Enum.GetValues((typeof(ExDrawType))))
                        {
                            if (exDict.ContainsKey(type))
                            {
                                var exTips = exDict[type];
                                quality += $"{GetExtDrawTypeTip(type)}:{exTips}次|{100f*exTips/kv.Value}%  ";
                            }
                        }
                    }
                }
                Log.Warning(quality);
            }
        }

        /// <summary>
        /// The accumulation flag is true, but Debug_Draw drives the counters only for
        /// DrawType.None. A Normal run therefore gets only what the DrawParam constructor sets.
        /// </summary>
        public void Debug_DrawNormal(int times)
        {
            Debug_Draw(times, DrawType.Normal, UnitRace.None, true);
        }
        /// <summary>
        /// Same as Debug_DrawNormal with DrawType.Score, which PreDraw exempts from the
        /// three-orange cap.
        /// </summary>
        public void Debug_DrawScore(int times)
        {
            Debug_Draw(times, DrawType.Score, UnitRace.None, true);
        }

        /// <summary>
        /// Simulates times batches of drawCount race pulls through TryDrawDebugRace and logs how
        /// often each of the eleven result buckets came up. Dimming races use race prop config 2
        /// with a special counter whose guard is 7. Other races use config 1 and only the normal
        /// counter.
        /// </summary>
        public void Debug_DrawRace(int times, int drawCount, UnitRace race = UnitRace.Human)
        {
            var total = 0;
            int normalTimes = 0;
            int dimmingTime = 0;
            int total1 = 0;
            Dictionary<int, int> dict = new Dictionary<int, int>();
            // Set after a guarantee that gave material instead of a hero, so the next guarantee
            // gives a hero. It is passed by ref, so it survives between batches.
            var mat = false;
            for (int i = 0; i < times; i++)
            {
                var curTimes = 0;
                var guardTimes = 0;
                var special = 0;
                var gleam = 0;
                // IsDimmingRace decides which counters are restored. Dimming races carry
                // NormalTimes and SpecialTimes; other races carry only NormalTimes, through total.
                if (SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
                {
                    curTimes = normalTimes;
                    guardTimes = DrawRacePropConfigCategory.Instance.Get(2).GuardTimes;
                    special = dimmingTime;
                    gleam = 7;
                }
                else
                {
                    curTimes = total;
                    guardTimes = DrawRacePropConfigCategory.Instance.Get(1).GuardTimes;
                }
                // A new DrawParam is built for each batch and seeded from the saved counters.
                // Everything else on it starts from the constructor each batch.
                var param = new DrawParam(curTimes, guardTimes);
                param.SetExtra((int)race, HornType.DrawPurple, false);
                param.SpecialTimes = special;
                param.SpecialGuard = gleam;
                // total1 is the number of pulls made before this batch, and it chooses the unit
                // weights inside TryDrawDebugRace.
                TryDrawDebugRace(drawCount, ref param, "势力抽卡", race, total1, dict, ref mat);
                
                if (SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
                {
                    normalTimes = param.NormalTimes;
                    dimmingTime = param.SpecialTimes;
                }
                else
                {
                    total = param.NormalTimes;
                }

                total1 += drawCount;
            }
            int totalTimes = times * drawCount;
            Log.Warning($"debuf阵营招募测试 种族{race} 总抽数{totalTimes}");
            string tips = string.Empty;
            // Buckets 0 to 10 match the dict keys written by TryDrawDebugRace. Buckets with no
            // hits are skipped.
            for (int i = 0; i <= 10; i++)
            {
                if (!dict.TryGetValue(i, out var value))
                {
                    continue;
                }
                if (i == 0)
                {
                    tips += "四族光暗 ";
                }
                else if (i == 1)
                {
                    tips += "保底英雄 ";
                }
                else if (i == 2)
                {
                    tips += "保底升星材料 ";
                }
                else if (i == 3)
                {
                    tips += "神话 ";
                }
                else if (i == 4)
                {
                    tips += "传说 ";
                }
                else if (i == 5)
                {
                    tips += "史诗 ";
                }
                else if (i == 6)
                {
                    tips += "升星材料 ";
                }
                else if (i == 7)
                {
                    tips += "史诗碎片 ";
                }
                else if (i == 8)
                {
                    tips += "精英英雄 ";
                }
                else if (i == 9)
                {
                    tips += "精英碎片 ";
                }
                else if (i == 10)
                {
                    tips += "保底史诗碎片 ";
                }

                // Percentages are over times * drawCount; with 1000 pulls and 15 hits a row reads
                // 1.5%.
                tips += $"{value} 次 概率{value * 1f / totalTimes * 100f}%\n";
            }
            Log.Warning(tips);
        }

        /// <summary>
        /// Runs times race pulls and records which bucket each pull fell into. One random number in
        /// [0, totalProp) is compared against running sums of the config's props in this order:
        /// dimming, SSS, SS, orange hero, quality item, orange chip, purple hero, purple chip. The
        /// normal guarantee is checked after the dimming band and before the SSS band. With
        /// DimmingProp 10, SSS 20 and SS 30, rand 0 to 9 is dimming, 10 to 29 SSS and 30 to 59 SS.
        /// </summary>
        private static void TryDrawDebugRace(int times, ref DrawParam param, string logFrom, UnitRace race, int total, Dictionary<int, int> dict, ref bool mat)
        {
            var uid = IdGenerater.GenerateId().UID();
            var random = RandomX.I;
    
            Dictionary<int, List<int>> pools;
            // The dimming pool is built for every race, because a dimming-band hit draws from it
            // even for non-dimming races.
            Dictionary<int, List<int>> pools1 = PlayerExtension.GetDimmingDrawPool(true);
            // Unit weights depend on the pulls made before this call (total), not on the pulls
            // made inside it.
            Dictionary<int, int> weights = DrawUnitPropConfigCategory.Instance.GetDrawWeights(total, 3, DrawType.Race);
            DrawRacePropConfig racePropCfg;
            // Darkin and Demigod share config 2 and the dimming pool; every other race uses config
            // 1 and its own race pool.
            if (race == UnitRace.Demigod || race == UnitRace.Darkin)
            {
                racePropCfg = DrawRacePropConfigCategory.Instance.Get(2);
                pools = pools1;
            }
            else
            {
                racePropCfg = DrawRacePropConfigCategory.Instance.Get(1);
                pools = PlayerExtension.GetDrawPool(true, race);
            }
            
            var dimmingProp = racePropCfg.DimmingProp;
            
            Dictionary<int, int> debugDict = null;
            for (int i = 0; i < times; i++)
            {
                // NormalTimes advances before any check, so curTimes includes this pull.
                var curTimes = ++param.NormalTimes;
                param.SpecialTimes++;
                int result = 0;
                int tag = 0;
                ExDrawType exDrawType = ExDrawType.None;
                var orangeHeroProp = racePropCfg.SSSOrangeHeroProp;
                // Below DynamicTimes, the SSS band grows with the counter. Integer division runs
                // first: SSSOrangeHeroProp 100, DynamicTimes 30 and curTimes 10 give 100 / 30 * 10
                // = 30.
                if (curTimes < racePropCfg.DynamicTimes)
                {
                    orangeHeroProp = orangeHeroProp / Math.Max(1, racePropCfg.DynamicTimes) * curTimes;
                }

                {
                    // One random value is drawn per pull; each band below widens hit and tests
                    // that same value.
                    int totalProp = racePropCfg.GetTotalProp();
                    int rand = random.Next(totalProp);
                    int hit = racePropCfg.DimmingProp;
                    // A dimming hit draws from the dimming pool and restarts the normal counter,
                    // but leaves SpecialTimes running.
                    if (racePropCfg.DimmingProp != 0 && rand < hit || exDrawType == ExDrawType.Dimming)
                    {
                        tag = 3;
                        result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools1[tag], debugDict, weights, ExDrawType.Dimming, random);
                        param.NormalTimes = 0;
                        dict.AddValue(0, 1);
                    }
                    else if (param.NormalGuard > 0 && param.NormalTimes >= param.NormalGuard)
                    {
                        // Config 2 guarantee: the special counter restarts, and GuardProp chooses
                        // between a hero and material unless mat forces a hero.
                        if (racePropCfg.Id == 2)
                        {
                            param.SpecialTimes = 0;
                            // A zero index from GuardProp, or a pending mat flag, gives the hero
                            // (bucket 1).
                            if (random.Select(racePropCfg.GuardProp, -1) == 0||mat)
                            {
                                dict.AddValue(1, 1);
                                tag = 3;
                                exDrawType = ExDrawType.Dimming;
                                result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, exDrawType, random);
                                param.NormalTimes = 0;
                                mat = false;
                            }
                            else
                            {
                                dict.AddValue(2, 1);
                                ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(UnitRace.Dimming, Quality.Orange);
                                param.NormalTimes = 0;
                                // Material was given, so the next guarantee will give a hero.
                                mat = true;
                            }
                        }
                        else
                        {
                            // The config 1 guarantee gives an SSS-tagged unit from the orange
                            // pool.
                            dict.AddValue(1, 1);
                            tag = 3;
                            exDrawType = ExDrawType.SSS;
                            result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, exDrawType, random);
                            param.NormalTimes = 0;
                        }
                    }
                    else
                    {
                        // The SSS band starts where the dimming band ends.
                        hit += orangeHeroProp;
                        if (orangeHeroProp != 0 && rand < hit)
                        {
                            dict.AddValue(3, 1);
                            tag = 3;
                            // A config 2 hit is tagged SSS and a config 1 hit SS. Both restart the
                            // normal counter.
                            exDrawType = racePropCfg.Id == 2 ? ExDrawType.SSS : ExDrawType.SS;
                            result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, exDrawType, random);
                            param.NormalTimes = 0;
                            // A config 2 hit also clears mat and the special counter.
                            if (racePropCfg.Id == 2)
                            {
                                mat = false;
                                param.SpecialTimes = 0;
                            }
                        }
                        else
                        {
                            // Hits in the SS, orange-hero and purple-hero bands below draw a unit
                            // but leave the normal counter running.
                            hit += racePropCfg.SSOrangeHeroProp;
                            if (racePropCfg.SSOrangeHeroProp != 0 && rand < hit)
                            {
                                dict.AddValue(4, 1);
                                tag = 3;
                                result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, ExDrawType.SS, random);
                            }
                            else
                            {
                                hit += racePropCfg.OrangeHeroProp;
                                if (racePropCfg.OrangeHeroProp != 0 && rand < hit)
                                {
                                    dict.AddValue(5, 1);
                                    tag = 3;
                                    result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, ExDrawType.None, random);
                                }
                                else
                                {
                                    // Bucket 6. For config 2 this also restarts the special
                                    // counter.
                                    hit += racePropCfg.QualityItemProp;
                                    if (racePropCfg.QualityItemProp != 0 && rand < hit)
                                    {
                                        dict.AddValue(6, 1);
                                        if (racePropCfg.Id == 2)
                                        {
                                            ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(UnitRace.Dimming, Quality.Orange);
                                            param.SpecialTimes = 0;
                                        }
                                        else
                                        {
                                            ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(race, Quality.Orange);
                                        }
                                    }
                                    else
                                    {
                                        hit += racePropCfg.OrangeChipProp;
                                        // Bucket 7 when the random value falls in the chip band.
                                        // Bucket 10 when the pull gets here only because
                                        // SpecialTimes reached SpecialGuard. With SpecialGuard 7,
                                        // the seventh pull since a reset lands here if no earlier
                                        // band caught it.
                                        if (racePropCfg.OrangeChipProp != 0 && rand < hit 
                                                                            || (param.SpecialGuard != 0 && param.SpecialTimes >= param.SpecialGuard))
                                        {
                                            if (racePropCfg.OrangeChipProp != 0 && rand < hit)
                                            {
                                                dict.AddValue(7, 1);
                                            }
                                            else
                                            {
                                                dict.AddValue(10, 1);
                                            }
                                            int count = racePropCfg.OrangeChipCount;
                                            if (racePropCfg.Id == 2)
                                            {
                                                ItemConfigCategory.Instance.GetRandomDimmingSoulStone(random);
                                                if (param.SpecialGuard != 0)
                                                {
                                                    var t = param.SpecialTimes;
                                                }
                                                // Config 2 restarts the special counter on either
                                                // chip outcome.
                                                param.SpecialTimes = 0;
                                            }
                                            else
                                            {
                                                ItemConfigCategory.Instance.GetRaceSoulStone(race, Quality.Orange);
                                            }
                                        }
                                        else
                                        {
                                            hit += racePropCfg.PurpleHeroProp;
                                            // Purple heroes are chosen with null weights, so
                                            // Select gives every eligible unit weight 1000.
                                            if (racePropCfg.PurpleHeroProp != 0 && rand < hit)
                                            {
                                                dict.AddValue(8, 1);
                                                tag = 2;
                                                result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, null, ExDrawType.None, random);
                                            }
                                            else
                                            {
                                                hit += racePropCfg.PurpleChipProp;
                                                if (racePropCfg.PurpleChipProp != 0 && rand <= totalProp)
                                                {
                                                    dict.AddValue(9, 1);
                                                    int count = racePropCfg.PurpleChipCount;
                                                    ItemConfigCategory.Instance.GetRaceSoulStone(race, Quality.Purple);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                // In multi-pull calls each result is recorded, and later pulls in the same call
                // pass these counts to Select. Select cuts a unit's weight by 20% per earlier hit,
                // to at most 80%.
                if (times > 1)
                {
                    if (debugDict == null)
                    {
                        debugDict = Pools.GetDict<int, int>();
                    }
                    debugDict.AddValue(result, 1);    
                }
            }
            // The pooled dictionary is returned to Pools at the end of the call.
            Pools.Release(debugDict);
        }
        

        /// <summary>
        /// The same simulation as Debug_DrawRace, but through TryDrawDebugRaceKR. There is no mat
        /// flag, so only the counters carry between batches.
        /// </summary>
        public void Debug_DrawRaceKR(int times, int drawCount, UnitRace race = UnitRace.Human)
        {
            var total = 0;
            int normalTimes = 0;
            int dimmingTime = 0;
            int total1 = 0;
            Dictionary<int, int> dict = new Dictionary<int, int>();
            for (int i = 0; i < times; i++)
            {
                var curTimes = 0;
                var guardTimes = 0;
                var special = 0;
                var gleam = 0;
                if (SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
                {
                    curTimes = normalTimes;
                    guardTimes = DrawRacePropConfigCategory.Instance.Get(2).GuardTimes;
                    special = dimmingTime;
                    gleam = 7;
                }
                else
                {
                    curTimes = total;
                    guardTimes = DrawRacePropConfigCategory.Instance.Get(1).GuardTimes;
                }
                var param = new DrawParam(curTimes, guardTimes);
                param.SetExtra((int)race, HornType.DrawPurple, false);
                param.SpecialTimes = special;
                param.SpecialGuard = gleam;
                // Counters go in and out of TryDrawDebugRaceKR the same way as in Debug_DrawRace.
                TryDrawDebugRaceKR(drawCount, ref param, "势力抽卡", race, total1, dict);
                
                if (SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
                {
                    normalTimes = param.NormalTimes;
                    dimmingTime = param.SpecialTimes;
                }
                else
                {
                    total = param.NormalTimes;
                }

                total1 += drawCount;
            }
            
            int totalTimes = times * drawCount;
            Log.Warning($"debuf阵营招募测试 种族{race} 总抽数{totalTimes}");
            string tips = string.Empty;
            for (int i = 0; i <= 10; i++)
            {
                if (!dict.TryGetValue(i, out var value))
                {
                    continue;
                }
                if (i == 0)
                {
                    tips += "四族光暗 ";
                }
                else if (i == 1)
                {
                    tips += "保底英雄 ";
                }
                else if (i == 2)
                {
                    tips += "保底升星材料 ";
                }
                else if (i == 3)
                {
                    tips += "神话 ";
                }
                else if (i == 4)
                {
                    tips += "传说 ";
                }
                else if (i == 5)
                {
                    tips += "史诗 ";
                }
                else if (i == 6)
                {
                    tips += "升星材料 ";
                }
                else if (i == 7)
                {
                    tips += "史诗碎片 ";
                }
                else if (i == 8)
                {
                    tips += "精英英雄 ";
                }
                else if (i == 9)
                {
                    tips += "精英碎片 ";
                }
                else if (i == 10)
                {
                    tips += "保底史诗碎片 ";
                }

                tips += $"{value} 次 概率{value * 1f / totalTimes * 100f}%\n";
            }
            Log.Warning(tips);
        }
        
        

        /// <summary>
        /// A race pull simulation that matches TryDrawDebugRace with two differences. The SSS band
        /// keeps its full configured size from the first pull. The config 2 guarantee picks hero or
        /// material from GuardProp alone, with no carried flag forcing a hero.
        /// </summary>
        private static void TryDrawDebugRaceKR(int times, ref DrawParam param, string logFrom, UnitRace race, int total, Dictionary<int, int> dict)
        {
            var uid = IdGenerater.GenerateId().UID();
            var random = RandomX.I;
    
            Dictionary<int, List<int>> pools;
            Dictionary<int, List<int>> pools1 = PlayerExtension.GetDimmingDrawPool(true);
            Dictionary<int, int> weights = DrawUnitPropConfigCategory.Instance.GetDrawWeights(total, 3, DrawType.Race);
            DrawRacePropConfig racePropCfg;
            if (race == UnitRace.Demigod || race == UnitRace.Darkin)
            {
                racePropCfg = DrawRacePropConfigCategory.Instance.Get(2);
                pools = pools1;
            }
            else
            {
                racePropCfg = DrawRacePropConfigCategory.Instance.Get(1);
                pools = PlayerExtension.GetDrawPool(true, race);
            }
            
            var dimmingProp = racePropCfg.DimmingProp;
            
            Dictionary<int, int> debugDict = null;
            for (int i = 0; i < times; i++)
            {
                var curTimes = ++param.NormalTimes;
                param.SpecialTimes++;
                int result = 0;
                int tag = 0;
                ExDrawType exDrawType = ExDrawType.None;
                // There is no DynamicTimes ramp here: the full SSSOrangeHeroProp is used on every
                // pull.
                var orangeHeroProp = racePropCfg.SSSOrangeHeroProp;
                {
                    int totalProp = racePropCfg.GetTotalProp();
                    int rand = random.Next(totalProp);
                    int hit = racePropCfg.DimmingProp;
                    if (racePropCfg.DimmingProp != 0 && rand < hit || exDrawType == ExDrawType.Dimming)
                    {
                        tag = 3;
                        result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools1[tag], debugDict, weights, ExDrawType.Dimming, random);
                        param.NormalTimes = 0;
                        dict.AddValue(0, 1);
                    }
                    else if (param.NormalGuard > 0 && param.NormalTimes >= param.NormalGuard)
                    {
                        if (racePropCfg.Id == 2)
                        {
                            param.SpecialTimes = 0;
                            // Each config 2 guarantee is an independent roll, so two guarantees in
                            // a row can both give material.
                            if (random.Select(racePropCfg.GuardProp, -1) == 0)
                            {
                                dict.AddValue(1, 1);
                                tag = 3;
                                exDrawType = ExDrawType.Dimming;
                                result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, exDrawType, random);
                                param.NormalTimes = 0;
                            }
                            else
                            {
                                dict.AddValue(2, 1);
                                ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(UnitRace.Dimming, Quality.Orange);
                                param.NormalTimes = 0;
                            }
                        }
                        else
                        {
                            dict.AddValue(1, 1);
                            tag = 3;
                            exDrawType = ExDrawType.SSS;
                            result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, exDrawType, random);
                            param.NormalTimes = 0;
                        }
                    }
                    else
                    {
                        hit += orangeHeroProp;
                        if (orangeHeroProp != 0 && rand < hit)
                        {
                            dict.AddValue(3, 1);
                            tag = 3;
                            exDrawType = racePropCfg.Id == 2 ? ExDrawType.SSS : ExDrawType.SS;
                            result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, exDrawType, random);
                            param.NormalTimes = 0;
                            if (racePropCfg.Id == 2)
                            {
                                param.SpecialTimes = 0;
                            }
                        }
                        else
                        {
                            hit += racePropCfg.SSOrangeHeroProp;
                            if (racePropCfg.SSOrangeHeroProp != 0 && rand < hit)
                            {
                                dict.AddValue(4, 1);
                                tag = 3;
                                result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, ExDrawType.SS, random);
                            }
                            else
                            {
                                hit += racePropCfg.OrangeHeroProp;
                                if (racePropCfg.OrangeHeroProp != 0 && rand < hit)
                                {
                                    dict.AddValue(5, 1);
                                    tag = 3;
                                    result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, weights, ExDrawType.None, random);
                                }
                                else
                                {
                                    hit += racePropCfg.QualityItemProp;
                                    if (racePropCfg.QualityItemProp != 0 && rand < hit)
                                    {
                                        dict.AddValue(6, 1);
                                        if (racePropCfg.Id == 2)
                                        {
                                            ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(UnitRace.Dimming, Quality.Orange);
                                            param.SpecialTimes = 0;
                                        }
                                        else
                                        {
                                            ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(race, Quality.Orange);
                                        }
                                    }
                                    else
                                    {
                                        hit += racePropCfg.OrangeChipProp;
                                        if (racePropCfg.OrangeChipProp != 0 && rand < hit 
                                                                            || (param.SpecialGuard != 0 && param.SpecialTimes >= param.SpecialGuard))
                                        {
                                            if (racePropCfg.OrangeChipProp != 0 && rand < hit)
                                            {
                                                dict.AddValue(7, 1);
                                            }
                                            else
                                            {
                                                dict.AddValue(10, 1);
                                            }
                                            int count = racePropCfg.OrangeChipCount;
                                            
                                            if (racePropCfg.Id == 2)
                                            {
                                                ItemConfigCategory.Instance.GetRandomDimmingSoulStone(random);
                                                if (param.SpecialGuard != 0)
                                                {
                                                    var t = param.SpecialTimes;
                                                }
                                                param.SpecialTimes = 0;
                                            }
                                            else
                                            {
                                                ItemConfigCategory.Instance.GetRaceSoulStone(race, Quality.Orange);
                                            }
                                        }
                                        else
                                        {
                                            hit += racePropCfg.PurpleHeroProp;
                                            if (racePropCfg.PurpleHeroProp != 0 && rand < hit)
                                            {
                                                dict.AddValue(8, 1);
                                                tag = 2;
                                                result = SingleComponent<DrawHelper>.Instance.Debug_Select(pools[tag], debugDict, null, ExDrawType.None, random);
                                            }
                                            else
                                            {
                                                hit += racePropCfg.PurpleChipProp;
                                                if (racePropCfg.PurpleChipProp != 0 && rand <= totalProp)
                                                {
                                                    dict.AddValue(9, 1);
                                                    int count = racePropCfg.PurpleChipCount;
                                                    ItemConfigCategory.Instance.GetRaceSoulStone(race, Quality.Purple);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                if (times > 1)
                {
                    if (debugDict == null)
                    {
                        debugDict = Pools.GetDict<int, int>();
                    }
                    debugDict.AddValue(result, 1);    
                }
            }
            Pools.Release(debugDict);
        }
        
        /// <summary>
        /// Simulates times friend ten-pulls through TryDebugDraw with a DrawParam of (0, 0). It
        /// logs the same quality and ExDrawType table as Debug_DrawTheme, without the specific-hero
        /// rows.
        /// </summary>
        public void Debug_DrawFriend(int times)
        {
            var param = new DrawParam(0, 0);
            int[] cards = new int[10];
            ExDrawType[] drawTypes = new ExDrawType[10];
            string tips = string.Empty;
            Dictionary<int, int> dict = new Dictionary<int, int>
            {
                {0, 0},
                {1, 0},
                {2, 0},
                {3, 0},
            };
            Dictionary<ExDrawType, int> exDict = new Dictionary<ExDrawType, int>();
            for (int i = 0; i < times; i++)
            {
                param.MaxQuality = 3;
                // Counters on the shared DrawParam carry between batches, as in Debug_DrawTheme.
                tips += TryDebugDraw(ref param, i * 10, cards, drawTypes, DrawType.Friend);
                for (int j = 0; j < cards.Length; j++)
                {
                    dict.AddValue(cards[j], 1);
                    if (cards[j] < 66)
                    {
                        if (cards[j].IsQualityGreaterOrEqual(Quality.Orange))
                        {
                            exDict.AddValue(drawTypes[j], 1);
                        }
                    }
                }
            }

            int total = times * 10;
            Log.Warning(tips);
            Log.Warning($"{times * 10}次友情招募结果:");
            foreach (var kv in dict)
            {
                string quality = $"{GetQalityTip((Quality) kv.Key)}共{kv.Value}次，几率为：{100f * kv.Value / total}%";
                if (kv.Key < 66)
                {
                    if (kv.Key.IsQualityGreaterOrEqual(Quality.Orange))
                    {
                        quality += "\t";
                        foreach (ExDrawType type in Enum.GetValues((typeof(ExDrawType))))
                        {
                            if (exDict.ContainsKey(type))
                            {
                                var exTips = exDict[type];
                                quality += $"{GetExtDrawTypeTip(type)}:{exTips}次|{100f*exTips/kv.Value}%  ";
                            }
                        }
                    }
                }
                Log.Warning(quality);
            }
        }

        /// <summary>
        /// The item id is 1810 plus the race value. Id 1810 is the one DoDebug_SoulStone treats as
        /// special.
        /// </summary>
        public void Debug_SoulStone(int times, UnitRace race = UnitRace.None)
        {
            DoDebug_SoulStone(times, 1810 + (int)race);
        }

        /// <summary>
        /// The item id is 1790 plus the race value.
        /// </summary>
        public void Debug_SpecialSoulStone(int times, UnitRace race = UnitRace.None)
        {
            DoDebug_SoulStone(times, 1790 + (int)race);
        }

        /// <summary>
        /// Simulates times uses of a soul stone item. Each use picks one of up to five unit pools
        /// by weight, then a unit inside that pool with Select, and the results are tallied by
        /// quality. Pool weights come from the item's Other fields, and whatever is left of 10000
        /// goes to the pool of the item's own quality.
        /// </summary>
        public void DoDebug_SoulStone(int times, int itemId)
        {
            var itemConfig = ItemConfigCategory.Instance.Get(itemId);
            // Unknown ids and items that are not soul stones stop the run with an error.
            if (itemConfig == null || itemConfig.ItemType != ItemType.SoulStone)
            {
                Log.Error($"调试了错误的物品ID: {itemId}");
                return;
            }
            int quality = itemConfig.Quality;
            // Only item 1810 gets the dimming streak rule below.
            bool isSpecial = itemConfig.Id == 1810;
            // The position of the dimming weight in weights, or -1 when the item has none. The
            // streak rule adjusts only that entry.
            int diammingProp = -1;
            // Counts the pulls since the last Darkin or Demigod result; it is tracked only for the
            // special item.
            int diammingTimes = 0;
            // 收集灵魂石池
            List<List<int>> pools = new List<List<int>>();
            // 卡池权重
            List<int> weights = new List<int>();
            List<int> poolIndexs = null;
            
            // 挨个收集灵魂石权池权重
            int blueProp = 10000;
            
            // Each optional pool is added only when its weight is positive and the pool is
            // non-empty, and only then is its weight taken from the 10000 budget. For example,
            // BlueProp 2000, SSProp 500, SSSProp 100 and DimmingProp 50 leave 7350 for the item's
            // own quality pool, giving weights 2000, 500, 100, 50 and 7350.
            var dynamicProp = itemConfig.Other.QueryInt("BlueProp", 0);
            if (dynamicProp>0)
            {
                // The quality 2 pool for the item's ChildType, with no ExDrawType filter.
                poolIndexs = PlayerExtension.GetSoulStonePool(true, 2, itemConfig.ChildType, ExDrawType.None, null);
                if (poolIndexs != null && poolIndexs.Count > 0)
                {
                    blueProp-=dynamicProp;
                    weights.Add(dynamicProp);
                    pools.Add(poolIndexs);
                }
            }
            
            var orangeProp = itemConfig.Other.QueryInt("SSProp", 0);
            
            if (orangeProp>0)
            {
                // The quality 3 pool filtered to SS units.
                poolIndexs = PlayerExtension.GetSoulStonePool(true, 3, itemConfig.ChildType, ExDrawType.SS, null);
                if (poolIndexs != null && poolIndexs.Count > 0)
                {
                    blueProp-=orangeProp;
                    weights.Add(orangeProp);
                    pools.Add(poolIndexs);
                }
            }
            
            orangeProp = itemConfig.Other.QueryInt("SSSProp", 0);
            if (orangeProp>0)
            {
                // The quality 3 pool filtered to SSS units.
                poolIndexs = PlayerExtension.GetSoulStonePool(true, 3, itemConfig.ChildType, ExDrawType.SSS, null);
                if (poolIndexs != null && poolIndexs.Count > 0)
                {
                    blueProp-=orangeProp;
                    weights.Add(orangeProp);
                    pools.Add(poolIndexs);
                }
            }
            
            orangeProp = itemConfig.Other.QueryInt("DimmingProp", 0);
            if (orangeProp>0)
            {
                poolIndexs = PlayerExtension.GetSoulStonePool(true, 3, itemConfig.ChildType, ExDrawType.Dimming, null);
                if (poolIndexs != null && poolIndexs.Count > 0)
                {
                    // The quality 3 dimming pool. Its slot index is remembered before its weight
                    // is appended.
                    diammingProp = weights.Count;
                    blueProp-=orangeProp;
                    weights.Add(orangeProp);
                    pools.Add(poolIndexs);
                }               
            }
            
            // If the optional weights use the whole budget or more, the pool of the item's own
            // quality is left out.
            if (blueProp > 0)
            {
                poolIndexs = PlayerExtension.GetSoulStonePool(true, quality, itemConfig.ChildType, ExDrawType.None, null);
                if (poolIndexs != null && poolIndexs.Count > 0)
                {
                    weights.Add(blueProp);
                    pools.Add(poolIndexs);
                }
            }

            // With no pool at all there is nothing to select from, so the run stops.
            if (weights.Count == 0)
            {
                Log.Error($"[{itemId}] 没有可以用的灵魂石卡池，请检查！");
                return;
            }
            
            Dictionary<int, int> dict = new Dictionary<int, int>();
            Dictionary<ExDrawType, int> exDict = new Dictionary<ExDrawType, int>();
            string tips = string.Empty;
            var num = times;
            // Unit weights are taken at the maximum draw count and reused for every pull.
            var weights2 = DrawUnitPropConfigCategory.Instance.GetDrawWeights(DrawUnitPropConfigCategory.Instance.MaxDrawCount, 3, DrawType.None);
            for (int i = 0; i < num; i++)
            {
                // For the special item, the dimming weight is 0 until more than 10 pulls in a row
                // gave neither Darkin nor Demigod. On the next pull after 11 such misses, the
                // configured weight returns.
                if (isSpecial && diammingProp>=0 && weights.Count>diammingProp)
                {
                    if (diammingTimes > 10)
                    {
                        weights[diammingProp] = itemConfig.Other.QueryInt("DimmingProp", 0);
                    }
                    else
                    {
                        weights[diammingProp] = 0;
                    }
                }
                // Picks a pool index by weight. weights and pools are appended together, so the
                // same index is valid for both.
                var prop = RandomX.I.Select(weights);
                var pool = pools[prop];
                // The chosen pool carries the SS, SSS or dimming filter. Select gets
                // ExDrawType.All and no repeat record.
                int index = SingleComponent<DrawHelper>.Instance.Debug_Select(pool,null, weights2, ExDrawType.All);
                var cfg = UnitConfigCategory.Instance.Get(index);
                int indexQuality = cfg.Quality;
                // Results are tallied by the unit's configured quality, not by the pool they came
                // from.
                dict.AddValue(indexQuality, 1);
                if (indexQuality.IsQualityGreaterOrEqual(Quality.Orange))
                {
                    var exDrawType = cfg.GetUnitExDrawType();
                    
                    // Dimming results are marked with a row of asterisks in the per-pull log.
                    tips+=$"\n[第{i+1}抽]获得 {GetExtDrawTypeTip(exDrawType)} 卡牌[{UnitHelper.Instance.GetUnitTopName(index)}] {(exDrawType==ExDrawType.Dimming?"***************":"")}";
                    exDict.AddValue(cfg.GetUnitExDrawType(), 1);
                }
                
                // The streak resets on a Darkin or Demigod result and grows by one on anything
                // else.
                if (isSpecial)
                {
                    var indexRace = UnitConfigCategory.Instance.GetUnitRace(index);
                    if (indexRace is UnitRace.Darkin or UnitRace.Demigod)
                    {
                        diammingTimes = 0;
                    }
                    else
                    {
                        diammingTimes++;
                    }
                }
            }
            Log.Warning(tips);
            Log.Warning($"{times}次 [{itemId}] 招募结果:");
            foreach (var kv in dict)
            {
                // Percentages are over the number of uses; the ExDrawType shares are over this
                // quality's count.
                string qualityTip = $"{GetQalityTip((Quality) kv.Key)}共{kv.Value}次，几率为：{100f * kv.Value / num}%";
                if (kv.Key < 66 && kv.Key.IsQualityGreaterOrEqual(Quality.Orange))
                {
                    qualityTip += "\t";
                    foreach (ExDrawType type in Enum.GetValues((typeof(ExDrawType))))
                    {
                        if (exDict.ContainsKey(type))
                        {
                            var exTips = exDict[type];
                            qualityTip += $"{GetExtDrawTypeTip(type)}:{exTips}次|{100f*exTips/kv.Value}%  ";
                        }
                    }
                }
                Log.Warning(qualityTip);
            }
        }

        /// <summary>
        /// Simulates times race accumulation draws and logs the results per unit and per
        /// ExDrawType. For dimming races, 70% of draws give the id 1520 directly; the rest, and
        /// every draw for other races, go through RaceDrawAccu.
        /// </summary>
        public void Debug_RaceDrawAccu(int times, UnitRace race = UnitRace.Human)
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            Dictionary<ExDrawType, int> drawTypes = new Dictionary<ExDrawType, int>();
            RandomX random = RandomX.I;
            for (int i = 0; i < times; i++)
            {
                // random.Next(100) < 70 holds for 70 of its 100 possible values.
                var isDimming = SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race) && random.Next(100) < 70;
                var unitId = 0;
                if (isDimming)
                {
                    unitId = 1520;
                }
                else
                {
                    // Called with a null player and isUnlockLeader true. Failures come back as -1
                    // and are counted like any other id.
                    unitId = SingleComponent<DrawHelper>.Instance.RaceDrawAccu(null, (int)race, true, random);
                }
                if (!dict.ContainsKey(unitId))
                {
                    dict[unitId] = 0;
                }

                dict[unitId]++;
            }

            Log.Warning($"{times}次 [{race}] 晶核招募结果:");
            var valid = 0;
            foreach (var it in dict)
            {
                // Ids without a unit config, -1 included, count as items rather than heroes.
                var cfg = UnitConfigCategory.Instance.Get(it.Key);
                if (cfg != null)
                {
                    valid += it.Value;
                    var exType = cfg.GetUnitExDrawType();
                    if (!drawTypes.ContainsKey(exType))
                    {
                        drawTypes[exType] = 0;
                    }

                    drawTypes[exType] += it.Value;
                }
            }

            // Every result that was not a hero is counted as an item.
            var invalid = times - valid;
            foreach (var it in dict)
            {
                var cfg = UnitConfigCategory.Instance.Get(it.Key);
                if (cfg != null)
                {
                    var extype = cfg.GetUnitExDrawType();
                    // valid is positive whenever this line runs, because the config lookup that
                    // reaches it also added to valid in the first loop.
                    Log.Warning($"{GetExtDrawTypeTip(extype)} [{UnitHelper.Instance.GetUnitTopName(it.Key)}]： {it.Value}次|{(Fix64.New(it.Value)*100/valid)}%");
                    continue;
                }
                Log.Warning($"道具 [{it.Key}]： {it.Value}次");
            }

            // Fix64 supplies the shares as fixed-point values in the log.
            Log.Warning($"英雄次数:{valid}|{(Fix64.New(valid) * 100 / times)}%  道具次数:{invalid}|{ (Fix64.New(invalid) * 100 / times)}%");
            // The ExDrawType line is skipped when no hero was drawn, which also avoids dividing by
            // zero.
            if (valid > 0)
            {
                var tips = string.Empty;
                foreach (ExDrawType type in Enum.GetValues((typeof(ExDrawType))))
                {
                    if (drawTypes.ContainsKey(type))
                    {
                        var exTips = drawTypes[type];
                        tips += $"{GetExtDrawTypeTip(type)}:{exTips}次|{100f*exTips/valid}%  ";
                    }
                }
                Log.Warning(tips);
            }
        }

        /// <summary>
        /// Forwards to the singleton's Select with a null player.
        /// </summary>
        public int Debug_Select(List<int> pool, Dictionary<int, int> cards, Dictionary<int, int> props, ExDrawType exDrawType =ExDrawType.None, RandomX random = null, HashSet< int> exclude = null,Dictionary<int,int> extProps = null)
        {
            return SingleComponent<DrawHelper>.Instance.Select(null, pool, cards, props, exDrawType, random, exclude, extProps);
        }

        /// <summary>
        /// Picks an ExDrawType by index, using the draw type's common prop weights. The callers
        /// here pass in a RandomX; PreDraw passes the one it resolved.
        /// </summary>
        public ExDrawType GetMaxExDrawType(DrawType drawType, RandomX random = null)
        {
            var commonProps = DrawPropConfigCategory.Instance.GetCommonProps((int)drawType);
            return (ExDrawType) random.Select(commonProps);
        }

        /// <summary>
        /// Maps the four known qualities to star labels. Any other value, including a unit id cast
        /// to Quality, prints as the enum's text.
        /// </summary>
        public string GetQalityTip(Quality quality)
        {
            string qua = string.Empty;
            switch (quality)
            {
                case Quality.Green:
                    qua = "2星";
                    break;
                case Quality.Blue:
                    qua = "3星";
                    break;
                case Quality.Purple:
                    qua = "4星";
                    break;
                case Quality.Orange:
                    qua = "5星";
                    break;
                default:
                    qua = quality.ToString();
                    break;
            }

            return qua;
        }

        public string GetExtDrawTypeTip(ExDrawType exDrawType)
        {
            string extra = string.Empty;
            switch (exDrawType)
            {
                case ExDrawType.SS:
                    extra = "<传说5星>";
                    break;
                case ExDrawType.SSS:
                    extra = "<**神话5星**>";
                    break;
                case ExDrawType.Dimming:
                    extra = "<光暗5星>";
                    break;
                case ExDrawType.Special:
                    extra = "<**特殊5星**>";
                    break;
                // Every ExDrawType without its own case, None included, gets this label.
                default:
                    extra = "<史诗5星>";
                    break;
            }

            return extra;
        }

        public string GetDrawTypeTip(DrawType drawType)
        {
            string drawTip = string.Empty;
            switch (drawType)
            {
                case DrawType.Normal:
                    drawTip = "普通招募";
                    break;
                case DrawType.Friend:
                    drawTip = "好友招募";
                    break;
                case DrawType.Score:
                    drawTip = "积分招募";
                    break;
                case DrawType.Theme:
                    drawTip = "主题招募";
                    break;
                // Every draw type without its own case, None and Race included, gets this label.
                default:
                    drawTip = "时光招募";
                    break;
            }
            return drawTip;
        }

        /// <summary>
        /// Runs one ten-pull. PreDraw fills cards and exDrawTypes, then each quality-coded card is
        /// turned into a unit from the pool for that quality. Returns one text line per
        /// orange-or-higher card, numbered from totalTimes + 1, for the caller to log.
        /// </summary>
        public string TryDebugDraw(ref DrawParam param, int totalTimes, int[] cards, ExDrawType[] exDrawTypes, DrawType drawType, UnitRace race = UnitRace.None)
        {
            string res = string.Empty;
            int num = 10;
            ExDrawType exDrawType;
            RandomX random = RandomX.I;
            // PreDraw updates param through the ref, so the caller's counters advance here.
            SingleComponent<DrawHelper>.Instance.PreDraw(ref param, cards, exDrawTypes, drawType, random);
            // 卡池字典
            Dictionary<int, List<int>> pools = PlayerExtension.GetDrawPool(true, race);
            // 基础概率字典
            Dictionary<int, int> weights = DrawUnitPropConfigCategory.Instance.GetDrawWeights(totalTimes, 3, drawType);

            // Records the results of this ten-pull and is passed to Select, so repeats within the
            // batch become less likely.
            Dictionary<int, int> debugDict = null;
            for (int i = 0; i < num; i++)
            {
                int index = i + 1;
                exDrawType = exDrawTypes[i];
                var card = 0;
                int quality = 0;
                // Values of 66 or more are already unit ids and are used as they are, with no pool
                // selection or repeat tracking.
                if (cards[i] >= 66)
                {
                    card = cards[i];
                }
                else
                {
                    quality = cards[i];
                    if (quality.IsQualityGreaterOrEqual(Quality.Orange))
                    {
                        if (card == 0)
                        {
                            card = Debug_Select(pools[quality], debugDict, weights, exDrawType, random);
                        }

                        // A zero from Select is taken to mean no orange pool for this ExDrawType.
                        // The error is logged and the card is redrawn from the quality 2 pool.
                        if (card == 0)
                        {
                            Log.Error($"***{drawType}没有{GetQalityTip((Quality) quality)}-{GetExtDrawTypeTip(exDrawType)}卡池***");
                            quality = 2;
                        }
                    }

                    // Below-orange cards, and orange cards that fell back to quality 2, are drawn
                    // here with the same ExDrawType.
                    if (card == 0)
                    {
                        card = Debug_Select(pools[quality], debugDict, weights, exDrawType, random);
                    }
                    if (num > 1)
                    {
                        if (debugDict == null)
                        {
                            debugDict = Pools.GetDict<int, int>();
                        }
                        debugDict.AddValue(card, 1);
                    }
                }
                // Unit-id cards keep quality 0 here, so they add no text line.
                if (quality.IsQualityGreaterOrEqual(Quality.Orange))
                {
                    res += $"\n[第{index + totalTimes}抽]获得{GetExtDrawTypeTip(exDrawType)}卡牌[{UnitHelper.Instance.GetUnitTopName(card)}]";
                    UnitConfig unit = UnitConfigCategory.Instance.Get(card);
                    // Adds a note when the selected unit's own ExDrawType differs from the one
                    // PreDraw asked for.
                    if (unit.GetUnitExDrawType() != exDrawType)
                    {
                        res += $"  不匹配招募类型[{GetExtDrawTypeTip(unit.GetUnitExDrawType())}]";
                    }
                }
            }
            Pools.Release(debugDict);
            return res;
        }

        /// <summary>
        /// Simulates times rounds of drawNum train camp draws with the dynamic grand-prize weight,
        /// and logs the hits per config index.
        /// </summary>
        public void Debug_CastleTrainCamp(int times, int drawNum, bool isLow)
        {
            // isLow chooses between the low and high config lists, and the matching total weight
            // below.
            var configs = CastleTrainCampDrawConfigCategory.Instance.GetConfig(isLow);
            // Counts the pulls since the start or since the last reset after 20 grand prizes; it
            // is passed to GetDynamicProp as total.
            int keepTime = 0;
            int grandPrizeIndex = 0;
            // Counts the pulls since the last grand prize; it is passed as turnDraw, so it drives
            // the forced and boosted grand-prize cases.
            int index = 0;
            int totalWeight = isLow ? CastleTrainCampDrawConfigCategory.Instance.LowTotalWight : CastleTrainCampDrawConfigCategory.Instance.HightTotalWight;
            Dictionary<int, int> result = new Dictionary<int, int>();
            // Counts the grand prizes since the last reset; it is passed as prizeNum.
            int grandPrizeCount = 0;
            // A reused buffer that GetDynamicCastleTrainCampDrawIndex clears and refills on each
            // pull.
            List<int> weights = new List<int>(configs.Count);
            for (int j = 0; j < times; j++)
            {
                for (int i = 0; i < drawNum; i++)
                {
                    keepTime++;
                    index++;
                    var resultIndex = DrawHelper.GetDynamicCastleTrainCampDrawIndex(configs, weights, totalWeight,
                        keepTime, grandPrizeCount, index);
                    var config = configs[resultIndex];
                    // Only configs with a first bonus are counted, and only those can reset the
                    // counters.
                    if (config.GetFirstBonus() != null)
                    {
                        result.AddValue(resultIndex, 1);
                        if (config.IsGrandPrize)
                        {
                            grandPrizeIndex = resultIndex;
                            index = 0;//保底次数
                            grandPrizeCount++;
                            // After more than 20 grand prizes, total and count restart together.
                            // On the 21st grand prize both go back to 0.
                            if (grandPrizeCount > 20)
                            {
                                keepTime = 0;
                                grandPrizeCount = 0;
                            }
                        }
                    }
                }
            }

            var totalTimes = times * drawNum;
            // Reads the count for the index of the most recent grand prize hit.
            result.TryGetValue(grandPrizeIndex, out var grandPrizeTimes);
            Log.Error($"堡垒训练营抽奖测试:总次数{totalTimes} {times}次{drawNum}抽");
            Log.Error($"大奖抽出{grandPrizeTimes}次 概率:{grandPrizeTimes*1f/totalTimes*100f}");
            foreach (var kv in result)
            {
                var config = configs[kv.Key];
                Log.Error($"道具:index:{kv.Key} id:{config.BonusId1} num:{config.BonusNum1} 抽出:{kv.Value}次 概率:{kv.Value*1f/totalTimes*100f}");
            }
        }

        /// <summary>
        /// Simulates opening amount boxes of the given box config for an online player, and logs
        /// per-item counts against the configured weights. It replaces
        /// role.DrawInfo.BoxRandomRecord with a new DData both before and after the run.
        /// </summary>
        public void Debug_UseBox(string guid, int id, int amount)
        {
            // The GUID string is converted with UID() and looked up in PlayerComponent; a missing
            // player ends the run.
            var player = PlayerComponent.Instance.Get(guid.UID());
            if (player == null)
            {
                Log.Error($"玩家不存在或不在线，该功能需要依托玩家账号进行测试");
                return;
            }
            var role = player.Role;
            var useBound = false;
            Dictionary<int, int> configs = new Dictionary<int, int>();
            var config = BoxConfigCategory.Instance.GetConfig(id);
            if (config == null)
            {
                Log.Error($"Can't find box config of {id}");
                return;
            }
            // Each box yields config.Count picks when that is positive, otherwise 1.
            int times = 1;
            if (config != null && config.Count > 0)
            {
                times = config.Count;
            }

            var rand = Pools.GetList<int>();
            var boxs = config.GetItems();
            var hasLimit = false;
            role.DrawInfo.BoxRandomRecord = new DData();
            // Fills rand with weights for the box items and sets hasLimit, sized for a first batch
            // of at most 10 boxes.
            RoleExtension.GetRandomBoxWeights(role, boxs, rand, ref hasLimit, true, Math.Min(amount, 10));
            int drawTimes = 0;
            int usedSpace = 0;
            int nextAmount = amount;
            // drawTimes counts boxes opened, and each loop opens nextAmount boxes.
            while (drawTimes < amount)
            {
                if (useBound)
                {
                    var curUsedSpace = RoleExtension.GetUsedSpace(role);
                    if (curUsedSpace >= 500)
                    {
                        break;
                    }
                    if (hasLimit)
                    {
                        nextAmount = Math.Min(amount - drawTimes, 10);
                        usedSpace = curUsedSpace;
                    }
                    if (usedSpace<curUsedSpace)
                    {
                        nextAmount = Math.Min(amount - drawTimes, (int)Math.Ceiling((500-curUsedSpace)/(float)times));
                        usedSpace = curUsedSpace;
                    }
                    else
                    {
                        nextAmount = Math.Min(amount - drawTimes, nextAmount*2);
                    }
                }
                else if (hasLimit)
                {
                    // Boxes with limits are opened in batches of at most 10, so weights can be
                    // rebuilt between batches. Without limits, nextAmount stays at amount and the
                    // loop runs once.
                    nextAmount = Math.Min(amount - drawTimes, 10);
                }
                
                // Picks nextAmount * times entries in one call and returns each picked index with
                // its count.
                var prop = RandomX.I.SelectMulti(rand, nextAmount*times);
                // A null result ends the run, after rand is returned to the pool.
                if (prop == null)
                {
                    role.LogError($"Can't random select box item of {id}");
                    Pools.Release(rand);
                    return;
                }

                foreach (var kv in prop)
                {
                    var cfg = boxs[kv.Key];
                    var classId = cfg.ClassId;
                    if (!configs.TryGetValue(cfg.Id, out var time))
                    {
                        time = 0;
                    }

                    // Counts are keyed by the box item's own Id, which the final report looks up.
                    configs[cfg.Id] = time += kv.Value;
                    if (cfg.RandomLimit != 0)
                    {
                        // A picked item with a RandomLimit writes that limit into the role's box
                        // record under its RandomRecordId.
                        role.DrawInfo.BoxRandomRecord.SetInt(cfg.RandomRecordId.ToString(), cfg.RandomLimit);
                    }
                }

                drawTimes += nextAmount;
                // Weights are rebuilt only while limits exist and boxes remain.
                if (hasLimit && drawTimes < amount)
                {
                    RoleExtension.GetRandomBoxWeights(role, boxs, rand, ref hasLimit, true, Math.Min(amount - drawTimes, 10));
                }
            }

            Pools.Release(rand);
            role.DrawInfo.BoxRandomRecord = new DData();
            var totalWeight = 0;
            foreach (var cfg in boxs)
            {
                totalWeight += cfg.Weight;
            }
            Log.Error($"宝箱抽奖测试:总次数{amount} 总权重{totalWeight} 该测试会重置玩家宝箱次数限制记录");
            foreach (var cfg in boxs)
            {
                configs.TryGetValue(cfg.Id, out var num);
                // Items with a RandomLimit get their own flagged line that includes the limit.
                if (cfg.RandomLimit > 0)
                {
                    Log.Error($"*** 大奖 物品:{cfg.ClassId} 数量:{cfg.Amount} 次数:{num} 概率:{num*1f/amount*100f}% 权重{cfg.Weight} 期望概率{cfg.Weight*1f/totalWeight*100f}% 限制数量{cfg.RandomLimit}***");
                }
                else
                {
                    Log.Error($"物品:{cfg.ClassId} 数量:{cfg.Amount} 次数:{num} 概率:{num*1f/amount*100f}% 权重{cfg.Weight} 期望概率{cfg.Weight*1f/totalWeight*100f}%");
                }
            }
        }

        #endregion

        /// <summary>
        /// 根据玩家信息、上次产出的物品等等，预先分配出每一次抽卡的天命职业 (面向PlayerRole)
        /// </summary>
        /// <param name="param">抽卡参数 屏蔽外部外部无用参数影响</param>
        public DrawResult PreDraw(ref DrawParam param, int[] cards, ExDrawType[] exDrawTypes, DrawType type, RandomX random = null)
        {
            // The result records, for each guarantee kind, the 1-based position that triggered it.
            DrawResult result = new DrawResult { };
            // Counts the cards that ended at quality 2; the AccuPurple fallback requires it to be
            // 0.
            int orangeTimes = 0;
            // Counts the orange-or-higher cards in this batch, guaranteed or rolled. Once it
            // reaches 3, the guarantee checks stop, and further orange rolls are cut to quality 2
            // except for the Score type.
            int guardTimes = 0;
            if (random == null)
            {
                random = RandomX.I;
            }
            // The batch size comes from the array, which every caller in this class creates with
            // 10 slots.
            int num = cards.Length;

            // A task ten-pull reserves four slots up front. Orange rolls outside its forced
            // positions then hit the cap, on top of the explicit checks that skip guarantees for
            // task ten-pulls.
            if (param.TaskSpecialTenDraw)
            {
                
                guardTimes += 4;
            }
            
            // The special-card guarantee below does not add to guardTimes itself. When it will
            // fire within this batch, its slot is counted here in advance.
            if (param.SpecialCard > 0 && param.SpecialTimes + num >= param.SpecialGuard)
            {
                guardTimes++;
            }
            
            for (int i = 0; i < num; i++)
            {
                // Every counter advances once per card before any check, so a guarantee of N fires
                // on the Nth card since the last reset.
                exDrawTypes[i] = ExDrawType.None;
                param.SpecialTimes++;
                param.NormalTimes++;
                param.OrangeSSSTimes++;
                param.OrangeSSTimes++;
                param.DimmingTimes++;
                //**任务组**
                if (param.TaskSpecialTenDraw)
                {
                    // Listed positions get a forced orange with an ExDrawType from
                    // GetMaxExDrawType. Other positions fall through to SelectQuality, because
                    // every guarantee check below excludes task ten-pulls.
                    var specIndex = param.TaskSpecialIndexArr.Contains(i);
                    if (specIndex)
                    {
                        exDrawTypes[i] = GetMaxExDrawType(type, random);
                        // Each forced position overwrites GuardNormal, so it ends on the last one.
                        result.GuardNormal = i+1;
                        cards[i] = (int)Quality.Orange;
                        AfterPreDrawType(ref param, param.MaxQuality, exDrawTypes[i]);
                        continue;
                    }
                }
                // 三10保底出神话 可以指定
                if (!param.TaskSpecialTenDraw
                    && param.SpecialCard > 0
                    && param.SpecialTimes >= param.SpecialGuard
                    && result.GuardSpecial == 0)
                {
                    // At most one special-card guarantee fires per batch, because GuardSpecial is
                    // set on the first.
                    result.GuardSpecial = i + 1;
                    param.SpecialTimes = 0;
                    // The card slot holds the special unit id rather than a quality.
                    cards[i] = param.SpecialCard;
                    UnitConfig unitConfig = UnitConfigCategory.Instance.Get(param.SpecialCard);
                    // Without a unit config, the card keeps the id and ExDrawType None, and no
                    // counters are reset.
                    if (unitConfig == null)
                    {
                        continue;
                    }
                    exDrawTypes[i] = unitConfig.GetUnitExDrawType();
                    AfterPreDrawType(ref param, unitConfig.Quality, exDrawTypes[i]);
                    continue;
                }

                int quality;
                ExDrawType exDrawType;
                // At most one guarantee fires per card, checked in this order: normal, dimming,
                // SSS counter, SSS chance, SS counter. They need MaxQuality of at least 3 and
                // fewer than three orange-or-higher cards so far in the batch.
                if (!param.TaskSpecialTenDraw && guardTimes < 3 && param.MaxQuality.IsQualityGreaterOrEqual(3))
                { 
                    if (param.NormalGuard > 0 && param.NormalTimes >= param.NormalGuard)
                    {
                        guardTimes++;
                        exDrawTypes[i] = GetMaxExDrawType(type, random);
                        result.GuardNormal = i + 1;
                        cards[i] = param.MaxQuality;
                        AfterPreDrawType(ref param, param.MaxQuality, exDrawTypes[i]);
                        continue;
                    }
                    else if (param.DimmingGuard > 0 && param.DimmingTimes >= param.DimmingGuard)
                    {
                        // Dimming guarantee; AfterPreDrawType then also resets the SSS and SS
                        // counters.
                        guardTimes++;
                        exDrawTypes[i] = ExDrawType.Dimming;
                        result.Dimming = i + 1;
                        cards[i] = param.MaxQuality;
                        AfterPreDrawType(ref param, param.MaxQuality, exDrawTypes[i]);
                        continue;
                    }
                    else if (param.OrangeSSSGuard > 0 && param.OrangeSSSTimes >= param.OrangeSSSGuard)
                    {
                        guardTimes++;
                        exDrawTypes[i] = ExDrawType.SSS;
                        result.OrangeSSS = i + 1;
                    
                        cards[i] = param.MaxQuality;
                        AfterPreDrawType(ref param, param.MaxQuality, exDrawTypes[i]);
                        continue;
                    }
                    else if (param.OrangeSSSProps > 0 && random.Next(100) < param.OrangeSSSProps)
                    {
                        // The SSS chance is a percentage: OrangeSSSProps 30 fires when Next(100)
                        // returns 0 to 29.
                        guardTimes++;
                        exDrawTypes[i] = ExDrawType.SSS;
                        result.OrangeSSS = i + 1;
                    
                        cards[i] = param.MaxQuality;
                        AfterPreDrawType(ref param, param.MaxQuality, exDrawTypes[i]);
                        continue;
                    }
                    else if (param.OrangeSSGuard > 0 && param.OrangeSSTimes >= param.OrangeSSGuard)
                    {
                        guardTimes++;
                        exDrawTypes[i] = ExDrawType.SS;
                        result.OrangeSS = i + 1;
                    
                        cards[i] = param.MaxQuality;
                        AfterPreDrawType(ref param, param.MaxQuality, exDrawTypes[i]);
                        continue;
                    }
                }

                (quality, exDrawType) = SelectQuality(ref param, random, type, param.NormalTimes);

                // When SelectQuality rolls the special tag, it returns the special card id as the
                // quality, so that case is handled apart from ordinary qualities.
                if (param.SpecialCard > 0 && quality == param.SpecialCard)
                {
                    // With three orange-or-higher cards already in the batch, a special roll
                    // becomes quality 2, except for Score draws.
                    if (guardTimes >= 3 && type != DrawType.Score)
                    {
                        quality = 2;
                        exDrawType = ExDrawType.None;
                        orangeTimes += 1;
                        AfterPreDrawType(ref param, quality, exDrawType);
                    }
                    else
                    {
                        // The special card id stays as the card value, and the special counter
                        // restarts.
                        guardTimes += 1;
                        param.SpecialTimes = 0;
                        UnitConfig config = UnitConfigCategory.Instance.Get(param.SpecialCard);
                        if (config != null)
                        {
                            AfterPreDrawType(ref param, config.Quality, config.GetUnitExDrawType());
                        }
                    }
                }
                else
                {
                    // Rolled qualities above MaxQuality are lowered to it.
                    if (quality.IsQualityGreater(param.MaxQuality))
                    {
                        quality = param.MaxQuality;
                    }
                    if (quality.IsQualityGreaterOrEqual(Quality.Orange))
                    {
                        // The same three-per-batch cap as for the special card, with Score draws
                        // exempt.
                        if (guardTimes >= 3 && type != DrawType.Score)
                        {
                            quality = 2;
                            exDrawType = ExDrawType.None;
                        }
                        else
                        {
                            guardTimes += 1;
                        }
                    }

                    if (quality == 2)
                    {
                        orangeTimes += 1;
                    }
            
                    // 免费抽保底
                    if (param.AccuPurple && i == num - 1 && guardTimes == 0 && orangeTimes == 0 && param.MaxQuality.IsQualityGreaterOrEqual(Quality.Purple))
                    {
                        // AccuPurple: when the last card is reached with no orange-or-higher and
                        // no quality 2 card in the batch, it is forced to quality 2, provided
                        // MaxQuality allows purple.
                        quality = 2;
                        exDrawType = ExDrawType.None;
                        orangeTimes += 1;
                    }
                    
                    // Counters are reset from the final quality, after the cap and the fallback
                    // have applied.
                    AfterPreDrawType(ref param, quality, exDrawType);
                }

                cards[i] = quality;
                exDrawTypes[i] = exDrawType;
            }
            
            // cards, exDrawTypes and param hold the batch; the result only adds the positions
            // where guarantees fired.
            return result;
        }

        /// <summary>
        /// Resets guarantee counters after an orange-or-higher card. Each counter is touched only
        /// while its guarantee is active, meaning its guard is above 0. An SSS result resets the
        /// SSS and SS counters and clears the SSS chance. A dimming result resets the dimming, SSS
        /// and SS counters and the SSS chance. Any orange-or-higher result resets the normal
        /// counter.
        /// </summary>
        private void AfterPreDrawType(ref DrawParam param, int quality, ExDrawType exDrawType)
        {
            // Results below orange leave every counter running.
            if (quality.IsQualitySmaller(Quality.Orange))
            {
                return;
            }
            if (param.OrangeSSSGuard > 0)
            {
                if (exDrawType == ExDrawType.SSS)
                {
                    param.OrangeSSSTimes = 0;
                    param.OrangeSSSProps = 0;
                    param.OrangeSSTimes = 0;
                }
            }
            if (param.OrangeSSGuard > 0)
            {
                if (exDrawType == ExDrawType.SS)
                {
                    param.OrangeSSTimes = 0;
                }
            }

            if (param.DimmingGuard > 0)
            {
                if (exDrawType == ExDrawType.Dimming)
                {
                    param.DimmingTimes = 0;
                    param.OrangeSSSTimes = 0;
                    param.OrangeSSSProps = 0;
                    param.OrangeSSTimes = 0;
                }
            }

            // Resets for every orange-or-higher result, whatever its ExDrawType.
            if (param.NormalGuard > 0)
            {
                param.NormalTimes = 0;
            }
        }

        /// <summary>
        /// 根据玩家角色信息、卡池等，选择本次抽卡的英雄 (面向Player)
        /// </summary>
        public int Select(Player player, List<int> pool, Dictionary<int, int> cards, Dictionary<int, int> props, ExDrawType exDrawType = ExDrawType.None, RandomX random = null, HashSet<int> exclude = null, Dictionary<int, int> extProps = null)
        {
            // When no set is given, the exclusion list from DrawUnitPropConfigCategory applies.
            if (exclude == null)
            {
                // 规定本次抽卡需要排除不能抽到的英雄
                exclude = DrawUnitPropConfigCategory.Instance.GetExclude();
            }
            // A pooled table of unit id to weight, returned to Pools after the pick.
            var dict = Pools.GetDict<int, int>();
            foreach (int classId in pool)
            {
                if (exclude.Contains(classId))
                {
                    continue;
                }

                UnitConfig unitConfig = UnitConfigCategory.Instance.Get(classId);
                // Skips units that have no config, are limited from draws, or are disabled for
                // this player.
                if (unitConfig == null || unitConfig.IsLimitDraw || UnitConfigCategory.Instance.IsUnitDisable(classId, player))
                {
                    continue;
                }

                // 橙色以下不限制是哪种橙色卡
                if (unitConfig.Quality.IsQualityGreaterOrEqual(Quality.Orange))
                {
                    // Orange-or-higher units must match the requested ExDrawType.
                    if (!unitConfig.IsMatchExDrawType(exDrawType))
                    {
                        continue;
                    }

                    if (props != null)
                    {
                        // 是否增加概率
                        if (props.TryGetValue(classId, out var prop))
                        {
                            // The configured weight is used as it is. A unit missing from props
                            // gets weight 0.
                            dict[classId] = prop;
                            // 本来出现的概率不为0的才生效专属概率
                            if (prop > 0 && extProps != null && extProps.TryGetValue(classId, out var inc))
                            {
                                // Extra weight is added only on top of a positive base: base 500
                                // with extra 200 gives 700, while base 0 stays 0.
                                dict[classId] += inc;
                            }
                        }
                        else
                        {
                            dict[classId] = 0;
                        }
                    }
                }

                // Units below orange, and orange units when props is null, weigh 1000.
                if (!dict.ContainsKey(classId))
                {
                    dict[classId] = 1000;
                }
            }

            // 通过抽取记录减少概率
            if (cards != null)
            {
                // Each unit's earlier hits lower its weight before the roll.
                foreach (var kv in cards)
                {
                    if (dict.TryGetValue(kv.Key, out var prop))
                    {
                        // Each earlier hit removes 20%, up to 80% in total. Weight 1000 seen twice
                        // becomes 600; seen five times it becomes 200.
                        var propReduce = 20 * kv.Value; // 20% * n
                        if (propReduce > 80)
                        {
                            // 只降低到20%概率
                            propReduce = 80;
                        }

                        // Integer arithmetic rounds down: 333 with a 20% cut becomes 333 - 66 =
                        // 267.
                        dict[kv.Key] = prop - prop * propReduce / 100;
                    }
                }
            }

            // Uses the RandomX passed in, or RandomX.I when none was given.
            int res = (random ?? RandomX.I).Select(dict);
            Pools.Release(dict);
            return res;
        }

        /// <summary>
        /// 获取种族晶核招募物品
        /// </summary>
        /// <param name="player"></param>
        /// <param name="isUnlockLeader">是否解锁都了先锋</param>
        /// <returns>物品id或者英雄Id</returns>
        public int RaceDrawAccu(Player player, int race, bool isUnlockLeader, RandomX random)
        {
            // Outcome weights for the race. A roll of index 1 is an item result, which has no
            // configured item.
            var prop = DrawHelper.Instance.GetRaceDrawAccuProp(race);
            int sel = random.Select(prop);
            // 抽到道具
            int result = 0;
            // An item result logs an error and returns -1.
            if (sel == 1)
            {
                Log.Error($"晶核招募[{(UnitRace)race}] 招募到未配置的道具！");
                return -1;
            }

            // 必定出史诗 史诗池 ExDrawType 默认 3
            int quality = 3;
            // The hero comes from the quality 3 pool, with ExDrawType.All and weights taken at the
            // maximum draw count.
            ExDrawType exDrawType = ExDrawType.All;
            Dictionary<int, List<int>> dicCards = PlayerExtension.GetDrawPool(isUnlockLeader, (UnitRace)race);
            // A missing pool, or a pool with no quality 3 entry, also returns -1.
            if (dicCards == null || !dicCards.ContainsKey(quality))
            {
                Log.Error($"晶核招募[{(UnitRace)race}] 不存在对应的史诗池, 解锁先锋|{isUnlockLeader}");
                return -1;
            }

            Dictionary<int, int> props =
                DrawUnitPropConfigCategory.Instance.GetDrawWeights(
                    DrawUnitPropConfigCategory.Instance.MaxDrawCount,
                    quality, DrawType.None);
            // No repeat record is passed, so each call is independent of earlier results.
            result = SingleComponent<DrawHelper>.Instance.Select(player, dicCards[quality], null, props, exDrawType, random);
            return result;
        }
        
        /// <summary>
        /// 计算主题活动 激活转盘 三和转盘 的抽奖结果
        /// </summary>
        /// <param name="times">抽奖次数</param>
        /// <param name="themeId">主题 group Id</param>
        public void Debug_DrawThemeThrone(int times, int themeId = 0)
        {
            // Without a theme id, the first theme with ThemeId 196 is used. If none matches, 0 is
            // passed on, and Debug_DrawThemeShape then looks for ThemeId 181.
            if (themeId == 0)
            {
                foreach (var themeConfig in ThemesConfigCategory.Instance.Values)
                {
                    if (themeConfig.ThemeId == 196)
                    {
                        themeId = themeConfig.Id;
                        break;
                    }
                }
            }
            Debug_DrawThemeShape(times, themeId);
        }
        
        /// <summary>
        /// 计算主题活动 激活转盘 三和转盘 的抽奖结果
        /// </summary>
        /// <param name="times">抽奖次数</param>
        /// <param name="themeId">主题 group Id</param>
        public void Debug_DrawThemeShape(int times, int themeId = 0)
        {
            // Collects the entries flagged IsTenGuard, which are used for the forced pick on every
            // tenth pull.
            List<WishDrawPropConfig> tenGuards = new List<WishDrawPropConfig>();
            if (themeId == 0)
            {
                foreach (var themeConfig in ThemesConfigCategory.Instance.Values)
                {
                    if (themeConfig.ThemeId == 181)
                    {
                        themeId = themeConfig.Id;
                        break;
                    }
                }
            }

            // A missing theme, hero config or pool ends the run with an error.
            var themesConfig = ThemesConfigCategory.Instance.Get(themeId);
            if (themesConfig == null)
            {
                Log.Error($"未配置主题活动{themeId}");
                return;
            }

            var heroCfg = WishDrawHeroConfigCategory.Instance.GetFirst(themeId);
            if (heroCfg == null)
            {
                Log.Error($"{nameof(WishDrawHeroConfig)}不存在关联主题活动({themesConfig.Name}/{themeId})的分组配置");
                return;
            }

            var heroProp = WishDrawPropConfigCategory.Instance.GetPool(themeId, heroCfg.Hero, 0);
            if (heroProp == null)
            {
                Log.Error($"{nameof(WishDrawPropConfig)}不存在关联主题活动({themesConfig.Name}/{themeId})的分组配置");
                return;
            }

            // Keyed by pool position and tracked for Threshold entries and Index 0, as in
            // TryDebugThemeWish. DrawThemeShape resets entries by prop.Index.
            var drawTimes = new Dictionary<int, int>();
            for (int i = 0, count = heroProp.Count; i < count; i++)
            {
                var propCfg = heroProp[i];
                if (propCfg.Threshold > 0 || propCfg.Index == 0)
                {
                    drawTimes.Add(i, 0);
                }
                if (propCfg.IsTenGuard)
                {
                    tenGuards.Add(propCfg);
                }
            }

            // Counts the pulls since the last wish hit; DrawThemeShape forces the wish once it
            // reaches guaranteeTimes.
            var heroTimes = 0;
            var totalTimes = 0;
            // Nonzero once a ten-guard item has come up in the current block of ten; it is cleared
            // at each multiple of 10.
            var tenGuardProp = 0;
            var guaranteeTimes = heroCfg.GuradTimes;
            
            Log.Warning($"**开始主题活动({themesConfig.Name}/{themeId})抽奖：总次数({times})，心愿物品({heroCfg.Hero})，保底次数({guaranteeTimes})" );

            var guaranteeNum = 0;
            Dictionary<int, int> typeNum = new Dictionary<int, int>();
            Dictionary<int, int> typeNum10 = new Dictionary<int, int>();
            for (int i = 0; i < times; i++)
            {
                // Every pull reuses the same state through the ref arguments, with the diamond
                // guarantee off.
                var prop = DrawThemeShape(themeId, heroCfg.Hero, guaranteeTimes, drawTimes, tenGuards, ref heroTimes, ref totalTimes, ref tenGuardProp, out var guarantee, RandomX.I, false);
                typeNum.AddValue(prop.Index, 1);
                if (guarantee)
                {
                    guaranteeNum++;
                }
                // A ten-guard item on a multiple-of-ten pull is counted as a forced one, even
                // though it may also have come from the ordinary roll on that pull.
                if (prop.IsTenGuard && totalTimes%10==0)
                {
                    typeNum10.AddValue(prop.Index, 1);
                }
                
                if (prop.IsBroadcast)
                {
                    if (prop.Index == 0)
                    {
                        if (guarantee)
                        {
                            Log.Warning($"**[第{i+1}/{times}抽]保底触发：获得心愿物品[{heroCfg.Hero}]x1");
                        }
                        else
                        {
                            Log.Warning($"**[第{i+1}/{times}抽]幸运触发：获得心愿物品[{heroCfg.Hero}]x1");
                        }
                    }
                    else
                    {
                        Log.Warning($"**[第{i+1}/{times}抽]：获得[{prop.ItemId}]x{prop.Num}");
                    }
                }
            }
            for (int i = 0; i < heroProp.Count; i++)
            {
                var prop = heroProp[i];
                var index = prop.Index;
                var value = typeNum.GetValue(index);
                
                if (index == 0)
                {
                    // Shares are over times. Subtracting the guarantee hits leaves the share that
                    // came from the weighted roll.
                    Log.Warning($"心愿物品[{heroCfg.Hero}]x{prop.Num}抽中 {value} 次(保底{guaranteeNum}次)，权重为：{prop.Prop*100f}%，统计概率为：{100f*value/times}%，扣除保底统计概率为：{100f*(value-guaranteeNum)/times}%");
                }
                else
                {
                    // The same split for ten-guard items, subtracting their hits on multiples of
                    // ten.
                    if (prop.IsTenGuard)
                    {
                        var value10 = typeNum10.GetValue(index);
                        Log.Warning($"第{i}个整十保底物品[{prop.ItemId}]x{prop.Num}抽中 {value} 次(保底{value10}次)，权重为：{prop.Prop*100f}%，统计概率为：{100f*value/times}%，扣除保底统计概率为：{100f*(value-value10)/times}%");
                    }
                    else
                    {
                        Log.Warning($"第{i}个普通奖池物品[{prop.ItemId}]x{prop.Num}抽中 {value} 次，权重为：{prop.Prop*100f}%，统计概率为：{100f*value/times}%");
                    }
                }
            }
        }

        /// <summary>
        /// Makes one wish pull and updates the shared counters. Checks run in this order: the wish
        /// at pool[0] once heroTimes reaches guardTimes; a uniform pick from tenGuards on every
        /// tenth pull, if no ten-guard item came earlier in that block; the diamond entry when
        /// diamondGuard is set; otherwise a weighted roll. With guardTimes 80, the wish is forced
        /// on the 80th pull since the last wish hit.
        /// </summary>
        public static WishDrawPropConfig DrawThemeShape(int themeId, int wish, int guardTimes, Dictionary<int, int> drawTimes, List<WishDrawPropConfig> tenGuards, ref int heroTimes, ref int totalTimes, ref int tenGuardProp,
            out bool guarantee, RandomX random, bool diamondGuard)
        {
            // Set only when the pity forces the wish.
            guarantee = false;
            WishDrawPropConfig prop = null;
            {
                int heroThresholdTimes;
                // Both counters advance before the checks, so they include the pull being made.
                heroTimes++; 
                totalTimes++;
                // 获取奖池
                var pool = WishDrawPropConfigCategory.Instance.GetPool(themeId, wish, heroTimes);
                // The forced wish is taken from position 0 of the pool fetched for this heroTimes.
                if (heroTimes >= guardTimes)
                { 
                    guarantee = true;
                    prop = pool[0];
                }
                //整十
                else if (totalTimes % 10 == 0 && tenGuardProp == 0 && tenGuards.Count>0)
                {
                    // Every ten-guard item is equally likely in this pick.
                    prop = random.SelectItem(tenGuards);
                }
                else
                {
                    // 钻石保底在不命中所有物品时触发保底
                    if (diamondGuard)
                    {
                        // With diamondGuard set, the first entry with ItemId 1002 and Num 20000 is
                        // returned without a roll.
                        for (int i = 0; i < pool.Count; i++)
                        {
                            var propCfg = pool[i];
                            if (propCfg.ItemId == 1002 && propCfg.Num == 20000)
                            {
                                prop = propCfg;
                                break;
                            }
                        }
                    }
                    // Reached when diamondGuard is off or no matching diamond entry was found.
                    if (prop == null)
                    {
                        // totalTimes is a ref parameter and cannot be used inside the lambda, so
                        // it is copied first.
                        heroThresholdTimes = totalTimes;
                        // 非保底时随机
                        prop = random.Select(pool, (p, i) =>
                        {
                            // Threshold entries ramp linearly up to full weight: Weight 60,
                            // Threshold 20 and 5 pulls since the last hit give 15.
                            if (p.Index != 0)
                                return p.Threshold <= 0 || drawTimes[i] >= p.Threshold
                                    ? p.Weight
                                    : drawTimes[i] * p.Weight / p.Threshold;
                            // The wish weighs 0 only while HeroThreshold is set, its counter is
                            // below it and the total pull count is past it; otherwise it keeps its
                            // configured weight.
                            return p.HeroThreshold <= 0 || drawTimes[i] >= p.HeroThreshold || heroThresholdTimes <= p.HeroThreshold
                                ? p.Weight
                                : 0;
                        });
                    }
                }
            }
            // 增加全部奖池的抽卡次数
            foreach (var id in drawTimes.Keys)
            {
                // Every tracked entry ages one pull, then the entry that hit is set back to 0.
                drawTimes[id] += 1;
            }

            // 重置命中奖池的抽卡次数
            if (drawTimes.ContainsKey(prop.Index))
            {
                drawTimes[prop.Index] = 0;
            }

            // 重置抽中主角的抽卡次数(保底)
            if (prop.Index == 0)
            {
                // A wish hit restarts the pity count, whether it was forced or rolled.
                heroTimes = 0;
            }
            if (prop.IsTenGuard)
            {
                // Blocks further forced ten-guard picks until the next multiple of ten.
                tenGuardProp = prop.Index;
            }
            if (totalTimes % 10 == 0)
            {
                // On each tenth pull the block closes and the flag clears, after the pick above
                // has already read it.
                tenGuardProp = 0;
            }

            return prop;
        }

        /// <summary>
        /// Works out a grand-prize weight from draw history. Both weights are scaled by 10, the
        /// same factor GetDynamicCastleTrainCampDrawIndex applies to other entries. With
        /// totalWeight 1000 and weight 10: average is 100, upper 150 and lower 50. turnDraw of 150
        /// or more returns -1 (forced). No prize yet gives 100. turnDraw up to 50 with total 300
        /// and prizeNum 3 gives 30. turnDraw above 100 gives 400, and 51 to 100 gives 100.
        /// </summary>
        public static int GetDynamicProp(int totalWeight, int weight, int total, int prizeNum, int turnDraw)
        {
            totalWeight *= 10;
            weight *= 10;
            // Integer division: totalWeight 1000 and weight 30 give 10000 / 300 = 33.
            int average = totalWeight / weight;
            float upper = average * 1.5f;
            float lower = average * 0.5f;
            int prop;
            // -1 tells the caller to award the grand prize without a roll.
            if (turnDraw >= upper)
            {
                prop = -1;
            }
            else if (prizeNum == 0)
            {
                prop = weight;
            }
            else if (turnDraw <= lower)
            {
                // total / prizeNum is the observed pulls per prize relative to average. Early in a
                // turn the weight is scaled by 0.3; the branch for turnDraw above average
                // multiplies it by 4.
                prop = (int)(weight * (total * 1f / prizeNum) / average * 0.3f);
            }
            else if (turnDraw > average)
            {
                prop = (int)(weight * (total * 1f / prizeNum / average) * 4f);
            }
            else
            {
                prop = (int)(weight * (total * 1f / prizeNum / average));
            }
            return prop;
        }

        /// <summary>
        /// Builds one weight per entry, from GetDynamicProp for grand-prize entries, then rolls an
        /// index. If a grand-prize entry returns -1, its index is returned at once, before later
        /// entries are weighed.
        /// </summary>
        public static int GetDynamicCastleTrainCampDrawIndex(List<CastleTrainCampDrawConfig> configs, List<int> weights, int totalWeight, int total, int prizeNum, int turnDraw)
        {
            // The caller's list is reused, so it is emptied first and ends up aligned with
            // configs.
            weights.Clear();
            for (int i = 0; i < configs.Count; i++)
            {
                var config = configs[i];
                if (config.IsGrandPrize)
                {
                    int prop = GetDynamicProp(totalWeight, config.Weight, total, prizeNum, turnDraw);
                    if (prop == -1)
                    {
                        return i;
                    }
                    weights.Add(prop);
                }
                else
                {
                    // Other entries use Weight * 10, the same scale GetDynamicProp applies.
                    weights.Add(config.Weight * 10);
                }
            }
            return RandomX.I.Select(weights);
        }

        /// <summary>
        /// The token item id spent per draw type; every type without its own case uses 1201.
        /// </summary>
        public int GetTokenId(DrawType type)
        {
            switch (type)
            {
                case DrawType.Normal:
                    return 1071;
                case DrawType.Race:
                    return 1203;
                case DrawType.Friend:
                    return 1038;
                default:
                    return 1201;
            }
        }

        /// <summary>
        /// Friend draws cost 100 tokens per pull; other types cost 1 per pull.
        /// </summary>
        public int GetNeedToken(DrawType type, int times)
        {
            if (type == DrawType.Friend)
            {
                return times * 100;
            }
            else
            {
                return times;
            }
        }

        /// <summary>
        /// Returns null when the draw may go ahead. Otherwise it returns an error key for the first
        /// failed check, in this order: pull count, hero bag space, then tokens.
        /// </summary>
        public string CheckDraw(Role role, int num, DrawType drawType)
        {
            
            // Allowed counts are 1 or 10, or 1 or 5 for race draws.
            if (num != 1 && num != (drawType == DrawType.Race ? 5 : 10))
            {
                return "Data_Error";
            }

            // A full hero bag blocks the draw, even for a single pull.
            if (role.UnitContainer.GetHerosCount() >= role.GetHeroBagLimit())
            {
                return "Unit_HeroBagFull";
            }

            int tokenId = GetTokenId(drawType);
            if (role.GetItemNum(tokenId) < GetNeedToken(drawType, num))
            {
                return "NotEnough_Item";
            }
            return null;
        }

        /// <summary>
        /// Dimming races cost 2000 and others 1000.
        /// </summary>
        public int GetRaceDrawAccuCost(int race)
        {
            if (SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
            {
                return 2000;
            }
            return 1000;
        }

        /// <summary>
        /// Dimming races use their own outcome weights. RaceDrawAccu treats index 1 of either array
        /// as an item result.
        /// </summary>
        public int[] GetRaceDrawAccuProp(int race)
        {
            if (SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
            {
                return CommonConfig.RaceDrawAccuDimmingProp;
            }

            return CommonConfig.RaceDrawAccuProp;
        }

        /// <summary>
        /// Rolls a quality for one pull from the weights for this draw type and index. Indexes up
        /// to 3 are plain qualities. Higher indexes mean quality 3 with ExDrawType (index - 3), so
        /// index 5 gives quality 3 and ExDrawType value 2. A Special tag becomes the special card
        /// id when one is set, and a plain quality 3 otherwise.
        /// </summary>
        internal static (int, ExDrawType) SelectQuality(ref DrawParam param, RandomX random, DrawType type, int index)
        {
            // PreDraw passes its NormalTimes counter as index, so the weights can change with pity
            // progress.
            int[] weights = DrawPropConfigCategory.Instance.GetWeights((int) type, index);
            ExDrawType exDrawType = ExDrawType.None;
            int quality = random.Select(weights);
            int baseNum = 3;
            if (quality > baseNum)
            {
                exDrawType = (ExDrawType) (quality - baseNum);
                quality = baseNum;

                if (exDrawType == ExDrawType.Special)
                {
                    if (param.SpecialCard > 0)
                    {
                        // The returned "quality" is then a unit id, which PreDraw compares against
                        // SpecialCard.
                        quality = param.SpecialCard;
                    }
                    else
                    {
                        exDrawType = ExDrawType.None;
                    }
                }
            }

            return (quality, exDrawType);
        }

        /// <summary>
        /// Simulates times single pulls with a hard pity of 120 and a variable hit weight, then
        /// logs the hit rate and the pity progress left at the end.
        /// </summary>
        public void TestDraw(int times)
        {
            // Holds the pull count of the previous hit, and also grows by one on each miss.
            int keepTime = 0;
            var curTimes = keepTime;
            var random = RandomX.I;
            var everyTimes = times;
            var hitTime = 0;
            for (int j = 1; j <= everyTimes; j++)
            {
                curTimes++;
                var guard = false;
                // The 120th pull since the last hit hits regardless of the roll.
                if (curTimes >= 120)
                {
                    guard = true;
                }
                // tag is 0 when keepTime is 0 or at least 50, and 1 otherwise; 1 lowers the early
                // weight.
                var tag = keepTime == 0 || keepTime >= 50 ? 0 : 1;
                var prop = 0;
                if (curTimes <= 30)
                {
                    // Up to 30 pulls the weight is 110 with tag 0, and 28 with tag 1.
                    prop = 110 - 82 * tag;
                }
                else if (curTimes > 30 && curTimes < 80)
                {
                    // From 31 to 79 pulls the weight is 110 or 55.
                    prop = 110 - 55 * tag;
                }
                else if (curTimes > 100)
                {
                    // From 101 pulls the weight triples to 330; 80 to 100 pulls use 110.
                    prop = 330;
                }
                else
                {
                    prop = 110;
                }
                if (prop < 0)
                {
                    prop = 0;
                }
                // The range shifts with prop, so the miss outcomes always cover 9890 values. prop
                // 110 hits 110 in 10000 (1.1%), prop 330 hits 330 in 10220 (about 3.2%), and prop
                // 28 hits 28 in 9918.
                var rd = random.Next(10000+prop-110);
                if (!guard)
                {
                    guard = rd < prop;
                }
                if (guard)
                {
                    hitTime++;
                    // A hit stores how many pulls it took and restarts the pity count.
                    keepTime = curTimes;
                    curTimes = 0;
                }
                else
                {
                    keepTime++;
                }
            }
            // curTimes at the end is the pity progress since the last hit.
            Log.Warning($"测试抽卡统计：总次数:{everyTimes} 命中:{hitTime} 次，命中率:{hitTime*100f/everyTimes}% 当前保底进度:{curTimes}");
        }
    }
}
