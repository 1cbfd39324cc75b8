/*
 * Holds one hero spirit configuration row and answers the game rules built on it. Every public
 * property calls Initialize lazily, and Initialize copies the row's fields (chapter, star cap,
 * achievement values, skill id, attribute tables, needs) into the m_ fields once. An entry with
 * Skill above zero is a skill entry: IsSatisfySkill reads its Needs as achievement thresholds.
 * Ordinary entries use Needs as item ids, which GetMaxUpdateStar and IsSatisfy check against the
 * player's remaining items for the plan. Both RefreshAttr overloads fold the base and per-star
 * attributes of an entry into a running total.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class HeroSpiritConfig : IConfig
    {
        protected int m_Chapter;
        protected int m_Star;
        protected int m_Achieve;
        protected int m_StarAchieve;
        protected int m_Skill;
        /// <summary>
        /// Flat attributes, applied once when the entry is active; values are read with QueryFix64.
        /// </summary>
        protected DData m_Attrs;
        /// <summary>
        /// Per-star attributes, multiplied by a star count in both RefreshAttr overloads.
        /// </summary>
        protected DData m_StarAttrs;
        /// <summary>
        /// Item ids for ordinary entries; for skill entries IsSatisfySkill reads it as achievement
        /// thresholds indexed by the current star.
        /// </summary>
        protected int[] m_Needs;
        protected bool m_Disable;

        public string GetName()
        {
            return $"HeroSpirit_{Id}";
        }

        public int GetSkillId()
        {
            return Skill;
        }

        public bool IsSkill()
        {
            return Skill > 0;
        }

        /// <summary>
        /// Total achievement an ordinary entry yields at full stars: Achieve for activation plus
        /// StarAchieve for each of the Star stars. For example, Achieve 10, StarAchieve 5 and Star
        /// 3 give 25. Skill entries give 0.
        /// </summary>
        public int GetMaxAchieve()
        {
            if (IsSkill())
            {
                return 0;
            }
            return Achieve + StarAchieve * Star;
        }

        /// <summary>
        /// Counts how many upgrade steps (activation plus star-ups) can be taken now, limited by
        /// remaining achievement, the star cap and the scarcest needed item. It returns 0 for a
        /// skill entry, a locked chapter, no achievement left, an entry already at its cap, or any
        /// needed item with nothing left.
        /// </summary>
        public int GetMaxUpdateStar(Player player, int plan, int remainAchieve)
        {
            if (IsSkill())
            {
                return 0;
            }
            if (remainAchieve <= 0)
            {
                return 0;
            }
            if (!player.HeroSpiritContainer.IsChapterUnlock(plan, Chapter))
            {
                return 0;
            }
            HeroSpiritEns heroSpiritEns = player.HeroSpiritContainer.GetEns(plan, Id);
            if (heroSpiritEns != null && heroSpiritEns.IsActive && heroSpiritEns.Star >= Star)
            {
                return 0;
            }
            // 可升级次数
            int times = 0;
            // A missing or inactive entry spends its first step on activation, which consumes
            // Achieve.
            if (heroSpiritEns == null || !heroSpiritEns.IsActive)
            {
                remainAchieve -= Achieve;
                times += 1;
            }
            // 有多少次机会
            int times1 = StarAchieve > 0 ? remainAchieve <= 0 ? 0 : UnityEngine.Mathf.CeilToInt(remainAchieve * 1.0f / StarAchieve) : int.MaxValue;
            // Stars still missing: with Star 3 and the same new entry this is 3, so times becomes
            // 1 + min(1, 3) = 2.
            int times2 = Star - (heroSpiritEns?.Star ?? 0);
            times += Math.Min(times1, times2);
            if (times <= 0)
            {
                return 0;
            }
            // 资源够多少次的
            int[] needItems = Needs;
            // Each needed item caps the count at its remaining amount, so an item with 1 left
            // makes the example above return 1. An empty Needs leaves times unchanged.
            long itemCount = times;
            for (int i = 0; i < needItems.Length; i++)
            {
                int item = needItems[i];
                long remainCount = player.HeroSpiritInfo.GetPlanItemRemain(plan, item);
                if (remainCount <= 0)
                {
                    return 0;
                }
                if (itemCount > remainCount)
                {
                    itemCount = remainCount;
                }
            }
            return (int)itemCount;
        }

        /// <summary>
        /// Tells whether this entry matches a filter key. A null or empty key never matches and All
        /// always matches. DrawWish and Actived read the player's entry for the plan, and any other
        /// key must be an Attrs or StarAttrs key.
        /// </summary>
        public bool IsSatisfyFilter(Player player, int plan, string attr)
        {
            if (string.IsNullOrEmpty(attr))
            {
                return false;
            }
            if (attr == "All")
            {
                return true;
            }
            if (attr == "DrawWish")
            {
                HeroSpiritEns ens = player.HeroSpiritContainer.GetEns(plan, Id);
                return ens != null && ens.IsWish;
            }
            if (attr == "Actived")
            {
                HeroSpiritEns ens = player.HeroSpiritContainer.GetEns(plan, Id);
                return ens != null && ens.IsActive;
            }
            // These two keys match by substring against Attrs keys only: any Attrs key containing
            // the filter text counts, and StarAttrs is not searched.
            if (attr == "FinalDamageEx" || attr == "FinalDamageReduceEx")
            {
                foreach (var item in Attrs.Keys)
                {
                    if (item.Contains(attr))
                    {
                        return true;
                    }
                }
                return false;
            }
            if (Attrs.ContainsKey(attr))
            {
                return true;
            }
            if (StarAttrs.ContainsKey(attr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when the upgrade can go ahead, otherwise a message key. With
        /// isQuick, items the plan has run out of may be bought from the hero spirit shop with
        /// gold. The result is then HeroSpirit_Need_Shop if every missing item can be covered, or
        /// NotEnough_Item if any cannot.
        /// </summary>
        public string IsSatisfy(Player player, int plan, bool isQuick, bool isComp)
        {
            if (IsSkill())
            {
                return "Data_Error";
            }
            HeroSpiritEns ens = player.HeroSpiritContainer.GetEns(plan, Id);
            if (ens != null && ens.IsActive && ens.Star >= Star)
            {
                return "HeroSpirit_Max_Star";
            }
            int[] needItems = Needs;
            bool isNeedComp = false;
            bool isNeedShop = false;
            // Gold is read only in quick mode and acts as a running balance shared by every
            // missing item. With 70 gold, purchases costing 30 and 50 fail on the second.
            long gold = isQuick ? player.GetItemNum(ItemClass.Gold) : 0;
            for (int i = 0; i < needItems.Length; i++)
            {
                int item = needItems[i];
                if (player.HeroSpiritInfo.GetPlanItemRemain(plan, item) <= 0)
                {
                    if (isQuick)
                    {
                        isNeedShop = true;
                        // 金币购买
                        PlayShop mall = player.Shops.Get(ShopsConfig.HeroSpirit);
                        bool isOk = false;
                        if (mall != null)
                        {
                            // Uses the first shop entry selling this item, skipping entries that
                            // have a purchase limit and are sold out. Its cost is charged once for
                            // each missing item id.
                            foreach (var goods in mall.ShopItems)
                            {
                                if (Convert.ToInt32((goods.Value as DData).QueryInt("item")) == item)
                                {
                                    int id = (int)RadixHelper.UID(goods.Key);
                                    PlayShopConfig goodsConfig = mall.GetGoodsConfig(id);
                                    if (goodsConfig != null)
                                    {
                                        if (goodsConfig.Limit > 0 && mall.IsSellout(id, 1))
                                        {
                                            continue;
                                        }
                                        gold = gold - goodsConfig.CostCount;
                                        isOk = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // Fails when no purchasable entry was found or when the running gold went
                        // negative.
                        if (!isOk || gold < 0)
                        {
                            return "NotEnough_Item";
                        }
                    }
                    else
                    {
                        return "NotEnough_Item";
                    }
                }
            }
            if (isNeedShop)
            {
                return "HeroSpirit_Need_Shop";
            }
            if (isNeedComp)
            {
                return "HeroSpirit_Need_Comp";
            }
            return string.Empty;
        }

        /// <summary>
        /// Yes-or-no form of the check. A plain success counts as satisfied, and so does a result
        /// that only needs a shop purchase or composition; any other message counts as not
        /// satisfied.
        /// </summary>
        public bool IsSatisfy(Player player, int plan, bool isQuick = false)
        {
            string msg = IsSatisfy(player, plan, isQuick, true);
            return string.IsNullOrEmpty(msg) || msg == "HeroSpirit_Need_Shop" || msg == "HeroSpirit_Need_Comp";
        }

        /// <summary>
        /// Checks whether a skill entry can rise one star. A non-skill entry, an entry already at
        /// Star, or a Needs array too short for the current star gives Data_Error. Example: at star
        /// 1 the chapter's achievement must reach Needs[1], and a missing entry counts as star 0
        /// and uses Needs[0].
        /// </summary>
        public string IsSatisfySkill(HeroSpiritContainer container, int plan)
        {
            if (!IsSkill())
            {
                return "Data_Error";
            }
            int crtStar = container.GetEns(plan, Id)?.Star ?? 0;
            if (crtStar >= Star)
            {
                return "Data_Error";
            }
            int[] needItem = Needs;
            if (needItem.Length <= crtStar)
            {
                return "Data_Error";
            }
            if (container.GetChapterAchieve(plan, Chapter) < needItem[crtStar])
            {
                return "HeroSpirit_Awake_NoEnough";
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds this entry's contribution into dict and returns it, creating a new dictionary when
        /// dict is null. A missing or inactive entry adds nothing. An active one adds Attrs once
        /// and StarAttrs times its star capped at Star; for example, StarAttrs Atk 5 with Star 3
        /// and entry star 5 adds 15.
        /// </summary>
        public Dictionary<string, Fix64> RefreshAttr(HeroSpiritContainer container, int plan, Dictionary<string, Fix64> dict)
        {
            if (dict == null)
            {
                dict = new Dictionary<string, Fix64>();
            }
            HeroSpiritEns ens = container.GetEns(plan, Id);
            if (ens == null || !ens.IsActive)
            {
                return dict;
            }
            foreach (var key in Attrs.Keys)
            {
                // Missing keys start at zero so that += works on first use.
                if (!dict.ContainsKey(key))
                {
                    dict[key] = Fix64.zero;
                }
                dict[key] += Attrs.QueryFix64(key);
            }
            if (ens.Star <= 0)
            {
                return dict;
            }
            int star = Math.Min(Star, ens.Star);
            foreach (var key in StarAttrs.Keys)
            {
                if (!dict.ContainsKey(key))
                {
                    dict[key] = Fix64.zero;
                }
                dict[key] += (star * StarAttrs.QueryFix64(key));
            }
            return dict;
        }

        /// <summary>
        /// Adds this entry's attributes for a given star into data, or subtracts them when isAdd is
        /// false, and creates data if it is null. A negative star changes nothing, star 0 applies
        /// only Attrs, and star is not capped at Star here. Calling again with the same star and
        /// isAdd false reverses an earlier add.
        /// </summary>
        public DData RefreshAttr(DData data, int star, bool isAdd = true)
        {
            if (data == null)
            {
                data = new DData();
            }
            if (star < 0)
            {
                return data;
            }
            int sign = isAdd ? 1 : -1;
            foreach (var key in Attrs.Keys)
            {
                data.AddFix64(key, Attrs.QueryFix64(key) * sign);
            }
            if (star <= 0)
            {
                return data;
            }
            foreach (var key in StarAttrs.Keys)
            {
                data.AddFix64(key, star * StarAttrs.QueryFix64(key) * sign);
            }
            return data;
        }

        /// <summary>
        /// Each getter runs Initialize first, so values exist on first read. The setters do not,
        /// which lets Initialize assign through them without re-entering itself.
        /// </summary>
        public int Chapter
        {
            get
            {
                Initialize();
                return m_Chapter;
            }
            protected set
            {
                m_Chapter = value;
            }
        }

        public int Star
        {
            get
            {
                Initialize();
                return m_Star;
            }
            protected set
            {
                m_Star = value;
            }
        }

        public int Achieve
        {
            get
            {
                Initialize();
                return m_Achieve;
            }
            protected set
            {
                m_Achieve = value;
            }
        }

        public int StarAchieve
        {
            get
            {
                Initialize();
                return m_StarAchieve;
            }
            protected set
            {
                m_StarAchieve = value;
            }
        }

        public int Skill
        {
            get
            {
                Initialize();
                return m_Skill;
            }
            protected set
            {
                m_Skill = value;
            }
        }

        public DData Attrs
        {
            get
            {
                Initialize();
                return m_Attrs;
            }
            protected set
            {
                m_Attrs = value;
            }
        }

        public DData StarAttrs
        {
            get
            {
                Initialize();
                return m_StarAttrs;
            }
            protected set
            {
                m_StarAttrs = value;
            }
        }

        public int[] Needs
        {
            get
            {
                Initialize();
                return m_Needs;
            }
            protected set
            {
                m_Needs = value;
            }
        }

        public bool Disable
        {
            get
            {
                Initialize();
                return m_Disable;
            }
            protected set
            {
                m_Disable = value;
            }
        }

        public HeroSpiritConfig() : base()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Loads every field from the row; once m_Initialized is true it returns false without
        /// reading again.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Chapter = QueryInt("Chapter");
            Star = QueryInt("Star");
            Achieve = QueryInt("Achieve");
            StarAchieve = QueryInt("StarAchieve");
            Skill = QueryInt("Skill");
            Attrs = QueryDataS("Attrs");
            StarAttrs = QueryDataS("StarAttrs");
            Needs = QueryIntArrayS("Needs");
            Disable = QueryBoolean("Disable");
            return base.Initialize();
        }
    }
}
