/*
 * Holds static equipment rules. It derives quality and star from item configs, builds attribute
 * dictionaries, validates compose, refine, star-up, awake and strengthen requests, and turns an
 * upgraded item back into refunded rewards. Attribute building starts from base stats, adds flat
 * level, refine and star values, then scales every non-percent attribute by one factor made from
 * the star and awake BaseAttr. Each validator returns a string key for the first failed condition,
 * or null when the request passes. The awake and strengthen checks turn material counts into exp
 * through EquipExpConfig and walk the level tables while carrying leftover exp. BuildMulti reads
 * numbered Attr/AttrValue field pairs from any config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    [HideInHierarchy]
    public static class EquipHelper
    {
        public const string AttrSymbol = ":";
        public const string AttrGroupSymbol = "+";
        /// <summary>
        /// GetEquipDecompose walks these last to first when refunding level exp, and uses the first
        /// one for any remainder.
        /// </summary>
        public static int[] s_Mats = new[] { 1302, 1303, 1304, 1305 };

        /// <summary>
        /// Needs at least 3 copies, matching the 3 per compose that the Player overload checks.
        /// </summary>
        public static bool CheckEquipCompose(EquipEns equip)
        {
            return CheckComposeMatQuality(equip.GetQuality()) && equip.Amount >= 3;
        }

        /// <summary>
        /// Range runs from Green inclusive to Red4 exclusive. The material check below stops at
        /// Red3 instead.
        /// </summary>
        public static bool CheckComposeQuality(int quality)
        {
            return quality.IsQualityGreaterOrEqual(Quality.Green) && quality.IsQualitySmaller(Quality.Red4);
        }

        public static bool CheckComposeMatQuality(int quality)
        {
            return quality.IsQualityGreaterOrEqual(Quality.Green) && quality.IsQualitySmaller(Quality.Red3);
        }

        /// <summary>
        /// Two-digit values keep only the tens digit, so 35 gives 3. Values up to 10, including 10
        /// itself, are returned unchanged.
        /// </summary>
        public static int GetQuality(int id)
        {
            var itemConfig = ItemConfigCategory.Instance.Get(id);

            //20->2 && 21->2
            return itemConfig.Quality <= 10 ? itemConfig.Quality : itemConfig.Quality / 10;
        }

        /// <summary>
        /// Gold and higher qualities take the star from the caller. Below that, the units digit of
        /// a two-digit quality plus 1 is the star, so 21 gives 2 and 20 gives 1, and single-digit
        /// qualities give 1.
        /// </summary>
        public static int GetStar(int id, int star = 0)
        {
            var itemConfig = ItemConfigCategory.Instance.Get(id);
            if (itemConfig.Quality.IsQualityGreaterOrEqual(Quality.Gold))
            {
                return star;
            }

            return itemConfig.Quality > 10 ? (itemConfig.Quality % 10) + 1 : 1;
        }

        /// <summary>
        /// Level and refine values only, with no base stats, star bonus or scaling factor. A zero
        /// level or sLevel skips that part.
        /// </summary>
        public static Dictionary<string, Fix64> GetEquipLevelEquip(int classId, int level, int sLevel)
        {
            var equipType = ItemConfigCategory.Instance.GetEquipType(classId);
            var attrs = new Dictionary<string, Fix64>();
            if (level > 0)
            {
                foreach (var kv in EquipLevelConfigCategory.Instance.GetEquipLevelAttr(equipType, level))
                {
                    attrs.AddValue(kv.Key, kv.Value);
                }
            }

            if (sLevel > 0)
            {
                var refineConfig = EquipRefineConfigCategory.Instance.GetConfig(equipType, sLevel);
                foreach (var kv in BuildMulti(refineConfig))
                {
                    attrs.AddValue(kv.Key, kv.Value);
                }
            }

            return attrs;
        }

        public static Dictionary<string, Fix64> GetEquipAttrs(EquipEns equip)
        {
            return GetEquipAttrs(equip.ClassId, equip.Level, equip.Star, equip.Awake, equip.SLevel);
        }

        /// <summary>
        /// 局内武器属性
        /// </summary>
        public static Dictionary<string, Fix64> GetEquipAttrs(int classId, int level = 0, int star = 0, int awake = 0, int sLevel = 0)
        {
            var itemConfig = ItemConfigCategory.Instance.Get(classId);
            var equipType = ItemConfigCategory.Instance.GetEquipType(classId);
            // Base stats come in as a fresh dictionary per call, so adding into it leaves no
            // shared state.
            var baseAttrs = GetEquipBaseAttrs(classId);
            if (level > 0)
            {
                foreach (var kv in EquipLevelConfigCategory.Instance.GetEquipLevelAttr(equipType, level))
                {
                    baseAttrs.AddValue(kv.Key, kv.Value);
                }
            }

            if (sLevel > 0)
            {
                var refineConfig = EquipRefineConfigCategory.Instance.GetConfig(equipType, sLevel);
                foreach (var kv in BuildMulti(refineConfig))
                {
                    baseAttrs.AddValue(kv.Key, kv.Value);
                }
            }

            // The factor starts at 1, and the star and awake configs each add their BaseAttr
            // divided by 100. A star BaseAttr of 100 with no awake gives 2, which doubles every
            // non-percent attribute.
            var wholeAttrFix = (Fix64)1;

            if (star > 0 || itemConfig.Quality == 5) //攻略星级0(低星武器或者武器碎片没有攻略星级)
            {
                var starConfig = EquipStarConfigCategory.Instance.GetConfig(equipType, star);
                wholeAttrFix += (starConfig.BaseAttr / 100);
                foreach (var kv in BuildMulti(starConfig))
                {
                    baseAttrs.AddValue(kv.Key, kv.Value);
                }
            }

            if (awake > 0)
            {
                var awakeConfig = EquipAwakeConfigCategory.Instance.Get(awake);
                wholeAttrFix += awakeConfig.BaseAttr / 100;
            }

            // Iterating over a copy of the keys lets each value be rewritten inside the loop
            // without enumerating the live key collection.
            var keys = new List<string>(baseAttrs.Keys);
            foreach (var key in keys)
            {
                // Percent attributes are left unscaled, so only flat stats grow with star and
                // awake.
                if (!AttrConfigCategory.Instance.GetIsPercent(key))
                {
                    baseAttrs.PlusValue(key, wholeAttrFix);
                }
            }

            return baseAttrs;
        }

        public static Dictionary<string, Fix64> GetEquipBaseAttrs(EquipEns equip)
        {
            return GetEquipBaseAttrs(equip.ClassId);
        }

        /// <summary>
        /// Only positive stats get an entry. Defence uses the key "Defend", not the "Def" the drone
        /// code uses.
        /// </summary>
        public static Dictionary<string, Fix64> GetEquipBaseAttrs(int classId)
        {
            var dict = new Dictionary<string, Fix64>();
            var baseConfig = EquipBaseAttrConfigCategory.Instance.Get(classId);
            if (baseConfig.Hp > 0)
            {
                dict.Add("Hp", (Fix64)baseConfig.Hp);
            }

            if (baseConfig.Atk > 0)
            {
                dict.Add("Atk", (Fix64)baseConfig.Atk);
            }

            if (baseConfig.Defend > 0)
            {
                dict.Add("Defend", (Fix64)baseConfig.Defend);
            }

            return dict;
        }

        /// <summary>
        /// Gold scales with amount, and each compose uses 3 copies of config.Item, so amount 2
        /// needs 6 copies.
        /// </summary>
        public static string CheckEquipCompose(Player player, int item, int amount)
        {
            //服务器配置
            var config = EquipComposeConfigCategory.Instance.Get(item);
            if (config == null)
            {
                return "Data_Error";
            }

            //金币不足
            var needGold = config.Gold * amount;
            if (!player.CheckGold(needGold))
            {
                return "NotEnough_Gold";
            }

            var needItems = 3 * amount;
            if ((player.GetEquip(config.Item)?.Amount ?? 0) < needItems)
            {
                return "NotEnough_Material";
            }

            return null;
        }

        /// <summary>
        /// Refining is only allowed below the top refine level, and only once Level equals the
        /// MaxLevel cap of the current refine tier.
        /// </summary>
        public static bool CheckEquipRefine(EquipEns equip)
        {
            if (equip.SLevel >= EquipRefineConfigCategory.Instance.MaxSLevel)
            {
                return false;
            }

            var equipType = ItemConfigCategory.Instance.GetEquipType(equip.ClassId);
            var currentConfig = EquipRefineConfigCategory.Instance.GetConfig(equipType, equip.SLevel);
            if (equip.Level != currentConfig.MaxLevel)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same gate as the bool overload, plus the current tier's cost items. Any slot whose item
        /// id is 0 or less is skipped.
        /// </summary>
        public static string CheckEquipRefine(Player player, EquipEns equip)
        {
            if (equip.SLevel >= EquipRefineConfigCategory.Instance.MaxSLevel)
            {
                return "Equip_Refine_Max";
            }

            var equipType = ItemConfigCategory.Instance.GetEquipType(equip.ClassId);
            var currentConfig = EquipRefineConfigCategory.Instance.GetConfig(equipType, equip.SLevel);
            if (equip.Level != currentConfig.MaxLevel)
            {
                return "Equip_Refine_Max";
            }

            if (currentConfig.Item1 > 0 && !player.CheckCost(currentConfig.Item1, currentConfig.ItemCount1))
            {
                return "NotEnough_Material";
            }

            if (currentConfig.Item2 > 0 && !player.CheckCost(currentConfig.Item2, currentConfig.ItemCount2))
            {
                return "NotEnough_Material";
            }

            if (currentConfig.Item3 > 0 && !player.CheckCost(currentConfig.Item3, currentConfig.ItemCount3))
            {
                return "NotEnough_Material";
            }

            return null;
        }

        /// <summary>
        /// The star-up cost is the Chip count from the current star's config, paid in the
        /// equipment's own piece item.
        /// </summary>
        public static string CheckEquipStarUp(Player player, EquipEns equip)
        {
            if (equip.Star >= EquipStarConfigCategory.Instance.MaxStar)
            {
                return "Equip_Star_Max";
            }

            var equipType = ItemConfigCategory.Instance.GetEquipType(equip.ClassId);
            var config = EquipStarConfigCategory.Instance.GetConfig(equipType, equip.Star);
            var item = ItemHelper.GetPieceId(equip.ClassId);
            //消耗
            if (!player.CheckCost(item, config.Chip))
            {
                return "NotEnough_Material";
            }

            return null;
        }

        /// <summary>
        /// 验证潜能提升及消耗计算
        /// </summary>
        /// <param name="player"></param>
        /// <param name="mats"></param>
        /// <param name="equip"></param>
        /// <returns></returns>
        public static (string, long) CheckEquipAwake(Player player, Dictionary<int, long> mats, EquipEns equip)
        {
            // The awake cap is the lower of the limit the current star allows and the table's
            // MaxAwake.
            var levelLimit = Math.Min(EquipStarConfigCategory.Instance.GetStarLimitLevel(ItemConfigCategory.Instance.GetEquipType(equip.ClassId), equip.Star), EquipAwakeConfigCategory.Instance.MaxAwake);
            if (equip.Awake >= levelLimit)
            {
                return ("Equip_Awake_Max", 0);
            }

            long addExp = 0;
            var awakeLevel = equip.Awake;
            // The first awake consumes whole equipment, with no exp. Each listed material must be
            // owned at least NeedEquip times, the counts in mats are not read, and the exp
            // returned is 0 unless the cap is already reached.
            if (equip.Awake > 0)
            {
                foreach (var kv in mats)
                {
                    if (player.GetItemOrEquipNumByIID(kv.Key) < kv.Value)
                    {
                        return ("NotEnough_Material", 0);
                    }

                    addExp += (EquipExpConfigCategory.Instance.Get(kv.Key).Exp * kv.Value);
                }

                if (addExp <= 0)
                {
                    return ("Equip_Awake_Empty", 0);
                }

                // Stored AwakeExp joins the new exp before levelling. With AwakeExp 30, new exp
                // 100 and 80 needed for the next level, the level rises by one and 50 is left. If
                // the following level needs 120, the loop stops there.
                addExp += equip.AwakeExp;
                //计算等级
                var nextAwakeExp = EquipAwakeConfigCategory.Instance.Get(awakeLevel + 1).Exp;
                while (addExp >= nextAwakeExp)
                {
                    if (awakeLevel >= levelLimit)
                    {
                        break;
                    }

                    awakeLevel++;
                    addExp -= nextAwakeExp;
                    if (awakeLevel >= levelLimit)
                    {
                        break;
                    }

                    nextAwakeExp = EquipAwakeConfigCategory.Instance.Get(awakeLevel + 1).Exp;
                }
            }
            else
            {
                var config = EquipAwakeConfigCategory.Instance.Get(equip.Awake + 1);
                foreach (var kv in mats)
                {
                    if (player.GetItemOrEquipNumByIID(kv.Key) < config.NeedEquip)
                    {
                        return ("Equip_Awake_Empty", 0);
                    }
                }
            }

            // The long carries the remaining exp only when the computed level has reached the cap.
            // Otherwise it is 0.
            return (null, awakeLevel >= levelLimit ? addExp : 0);
        }

        /// <summary>
        /// Returns the error key, whether levelling would pass the current refine tier's MaxLevel,
        /// and the exp left. Materials are checked before the empty selection, the level cap and
        /// then gold.
        /// </summary>
        public static (string, bool, long) CheckEquipStrength(Player player, Dictionary<int, long> mats, EquipEns equip)
        {
            long offerExp = 0;
            long cost = 0;
            foreach (var kv in mats)
            {
                if (player.GetItemNum(kv.Key) < kv.Value)
                {
                    return ("Item_NoExist", false, 0);
                }

                var config = EquipExpConfigCategory.Instance.Get(kv.Key);
                offerExp += (config.Exp * kv.Value);
                cost += (config.Gold * kv.Value);
            }

            if (offerExp <= 0)
            {
                return ("Item_NoSelect", false, 0);
            }

            if (equip.Level >= EquipLevelConfigCategory.Instance.MaxLevel)
            {
                return ("Equip_MaxLevel", false, 0);
            }

            //金币不足
            if (!player.CheckGold(Convert.ToInt32(cost)))
            {
                return ("NotEnough_Gold", false, 0);
            }

            var equipType = ItemConfigCategory.Instance.GetEquipType(equip.ClassId);
            var maxLevel = EquipRefineConfigCategory.Instance.GetConfig(equipType, equip.SLevel).MaxLevel;
            offerExp += equip.Exp;
            // level is the next target and levelExp is the cost to reach it. Starting at Level 5
            // with 250 exp, where 6 costs 100 and 7 costs 200, one step is taken and the loop
            // stops with 150 left and 7 as the target.
            var level = equip.Level + 1;
            var levelExp = EquipLevelConfigCategory.Instance.GetLevelExp(equipType, level);
            while (offerExp >= levelExp)
            {
                // The loop breaks once the target passes the refine cap, which makes the returned
                // flag true.
                if (level > maxLevel)
                {
                    break;
                }

                level++;
                offerExp -= levelExp;
                levelExp = EquipLevelConfigCategory.Instance.GetLevelExp(equipType, level);
            }

            //满级，溢出经验保留
            return (null, level > maxLevel, offerExp);
        }

        /// <summary>
        /// item config build multi
        /// </summary>
        public static Dictionary<string, Fix64> BuildMulti(IConfig data, string kType = "Attr", string kValue = "AttrValue")
        {
            // Reads AttrValue1 with Attr1, then AttrValue2 with Attr2, and so on, stopping at the
            // first value of 0 or less. A gap therefore ends the list, and repeated attribute
            // names go through AddValue on the same key.
            var dict = new Dictionary<string, Fix64>();
            var i = 0;
            while (true)
            {
                i++;
                var value = kValue + i;
                if (data.QueryFix64(value) <= 0)
                {
                    break;
                }

                dict.AddValue(data.QueryString(kType + i), data.QueryFix64(value));
            }

            return dict;
        }

        /// <summary>
        /// Returns in turn awake exp, star chips, level exp, refine items and, optionally, the
        /// item's own pieces.
        /// </summary>
        public static RewardInfos GetEquipDecompose(EquipEns equip, EquipType equipType, bool hasEquipChip = true)
        {
            var dict = new RewardInfos();
            if (equip.Awake > 0 || equip.AwakeExp > 0)
            {
                // Stored AwakeExp plus the exp of awake levels 2..Awake becomes a count of item
                // 1306, using integer division by that item's exp. Level 1 is refunded as
                // equipment below, because it was paid for with equipment.
                var addCost = equip.AwakeExp;
                var stepExp = EquipExpConfigCategory.Instance.Get(1306).Exp;
                for (var i = equip.Awake; i > 1; i--)
                {
                    addCost += EquipAwakeConfigCategory.Instance.Get(i).Exp;
                }

                dict.Add(1306, addCost / stepExp);

                if (equip.Awake > 0)
                {
                    var awakeConfig = EquipAwakeConfigCategory.Instance.Get(1);
                    //返还第一级 同类型同品质装备
                    foreach (var k in ItemConfigCategory.Instance.GetItemsByQualityType(ItemType.Equip, Quality.Red))
                    {
                        if (equipType == ItemConfigCategory.Instance.GetEquipType(k))
                        {
                            dict.Add(k, awakeConfig.NeedEquip);
                        }
                    }
                }
            }

            // Refunds the Chip cost of each star step 0..Star-1, the same per-step cost that
            // star-up charges.
            if (equip.Star > 0)
            {
                for (var i = 0; i < equip.Star; i++)
                {
                    var config = EquipStarConfigCategory.Instance.GetConfig(equipType, i);
                    var piece = ItemHelper.GetPieceId(equip.ClassId);
                    dict.Add(piece, config.Chip);
                }
            }

            // Level exp from levels 2..Level, plus the stored Exp, is split greedily over the
            // materials from last to first. For example, 250 exp against material exps of 100 and
            // then 30 gives 2 and 1, leaving 20. A material with a count of 0 is still added.
            if (equip.Level > 1 || equip.Exp > 0)
            {
                var offerExp = equip.Exp;
                for (var i = equip.Level; i >= 2; i--)
                {
                    offerExp += EquipLevelConfigCategory.Instance.GetLevelExp(equipType, i);
                }

                var gold = 0;
                foreach (var mat in s_Mats.Reverse())
                {
                    if (offerExp <= 0)
                    {
                        break;
                    }

                    var matChip = EquipExpConfigCategory.Instance.Get(mat);
                    var useCount = (offerExp / matChip.Exp);
                    gold += (useCount * matChip.Gold);
                    dict.Add(mat, useCount);
                    offerExp -= (useCount * matChip.Exp);
                }

                // Any remainder is rounded up to one of the first material, and its gold is added
                // too. The summed gold goes under item 1001.
                if (offerExp > 0)
                {
                    dict.Add(s_Mats[0], 1);
                    gold += EquipExpConfigCategory.Instance.Get(s_Mats[0]).Gold;
                }

                dict.Add(1001, gold);
            }

            if (equip.SLevel > 0)
            {
                for (var i = equip.SLevel; i > 0; i--)
                {
                    // Reaching tier i was paid with tier i-1's items, the same current-tier cost
                    // that the refine check charges.
                    var config = EquipRefineConfigCategory.Instance.GetConfig(equipType, i - 1);
                    if (config.Item1 > 0)
                    {
                        dict.Add(config.Item1, config.ItemCount1);
                    }

                    if (config.Item2 > 0)
                    {
                        dict.Add(config.Item2, config.ItemCount2);
                    }

                    if (config.Item3 > 0)
                    {
                        dict.Add(config.Item3, config.ItemCount3);
                    }
                }
            }

            if (hasEquipChip)
            {
                // Credits 100 pieces for each unit of Amount.
                dict.Add(ItemHelper.GetPieceId(equip.ClassId), 100 * equip.Amount);
            }

            return dict;
        }
    }
}
