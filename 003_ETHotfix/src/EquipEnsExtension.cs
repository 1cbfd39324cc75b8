/*
 * Serves equip requests: putting on, taking off and swapping worn equips, growing one equip
 * (strength, star, refine, awake), composing and decomposing bag equips, plus small helpers for
 * quality, bag copies, generated equips and spending bag stacks. Each handler looks up the
 * player's units and equips, rejects bad input or a failed EquipHelper check before anything is
 * spent, then spends items and gold and only after that changes the equip. Growth handlers call
 * SplitOne after paying, so a stack's growth lands on one piece and they answer with that piece's
 * id. Compose and decompose paths all end in CostEquip on player.Equips, which removes used-up
 * stacks and logs the remaining count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Equip helpers and the CMD_EQUIP_* handlers. Request keys: "id" an equip id, "uid"/"tuid" unit
    /// ids, "ids" a list of equip ids, "mat" {id: count}, "item"/"num" a compose target and count,
    /// "q" a quality bound; no file fixes these names.
    /// </summary>
    public static class EquipEnsExtension
    {
        /// <summary>
        /// The quality of the equip's item row as configured, sub-tiers included (e.g. 21), which is
        /// what the IsQuality* comparisons take.
        /// </summary>
        public static int GetQuality(this EquipEns self)
        {
            return ItemConfigCategory.Instance.Get(self.ClassId).Quality;
        }

        /// <summary>
        /// A copy of the equip's data for one worn piece, with num set to 1.
        /// </summary>
        public static DData GetBagData(this EquipEns self)
        {
            var data = new DData(self.GetReadOnlyData());

            // num 1 makes the copy a single piece whatever the source stack's amount; SplitOne
            // builds its split-off piece from this data.
            data.SetInt("num", 1);

            return data;
        }

        /// <summary>
        /// A hero equip built from a unit's custom equip data, worn by equiper; custom equips have
        /// the empty index and belong to no container.
        /// </summary>
        public static HeroEquipEns GenerateHeroEquip(long equiper, DData data)
        {
            var ens = HeroEquipEns.Create(null, string.Empty, data, false);
            ens.Equiper = equiper;
            return ens;
        }

        /// <summary>
        /// A resonance equip from template data (ClassId, lv, st, ak, slv), worn by equiper, under a
        /// fresh id and in no container.
        /// </summary>
        public static ResonanceEquipEns GenerateResonanceEquip(long equiper, DData data)
        {
            // A fresh id per call, so two calls with the same template give two distinct equips.
            var ens = ResonanceEquipEns.Create(null, RadixHelper.UID(IdGenerater.GenerateId()), data, false);
            ens.Equiper = equiper;
            return ens;
        }

        /// <summary>
        /// Builds the template from the class id alone; every other template field is left unset.
        /// </summary>
        public static ResonanceEquipEns GenerateResonanceEquip(long equiper, int classId)
        {
            var data = new DData();
            data.Set("ClassId", classId);
            return GenerateResonanceEquip(equiper, data);
        }

        /// <summary>
        /// Takes amount copies off the bag entry with this id: a stack used up is removed, a part
        /// spend lowers its num and sends RefreshItem with the entry's id, as ItemContainer does.
        /// An unknown id costs nothing.
        /// </summary>
        public static void CostEquip(this EquipContainer self, long iid, int amount, string logFrom)
        {
            var ens = self.Get(iid);
            // A zero or negative amount returns as well, so nothing is removed or logged.
            if (ens == null || amount <= 0)
            {
                return;
            }

            // A request past the stack is clamped: a stack of 5 asked for 7 is removed and 5 is
            // logged; asked for 2 it keeps 3 and only a refresh is sent.
            if (ens.Amount <= amount)
            {
                amount = ens.Amount;
                // Removal goes by the entry's Index, not by its IID.
                self.Remove(ens.Index);
            }
            else
            {
                ens.Amount -= amount;
                self.Domain.AddExtraMessage(ExtraMessageType.RefreshItem, ens.IID);
            }

            // Logged after the change, so GetCount is what remains of this class and amount is
            // what was actually taken.
            self.Domain.LogItem(ens.ClassId, self.GetCount(ens.ClassId), amount, logFrom, false);
        }


        #region CMD_EQUIP_*

        public static async ETTask<DData> CMD_EQUIP_TAKEON(Player player, DData args)
        {
            // The unit is checked first, so a missing unit reports Unit_NoFound even when the
            // equip id is bad too.
            var unit = player.GetUnit(args.QueryLong("uid"));
            if (unit == null)
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }

            // Only a bag equip is accepted here; an id of an equip already worn fails as
            // Data_Error.
            var equip = player.GetBagEquip(args.QueryLong("id"));
            if (equip == null || !unit.CanEquip())
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            player.TakeOnEquip(unit, equip);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_EQUIP_TAKEOFF(Player player, DData args)
        {
            var id = args.QueryLong("id");
            // Only an id that resolves to a worn hero equip passes.
            if (player.GetHeroEquip(id) == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            player.TakeOffEquip(id);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Each slot gets the best bag equip of its type (quality, then star, then level) when the
        /// slot is empty or holds a worse one.
        /// </summary>
        public static async ETTask<DData> CMD_EQUIP_ONEEQUIP(Player player, DData args)
        {
            var unit = player.GetUnit(args.QueryLong("uid"));
            if (unit == null)
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }

            if (!unit.CanEquip())
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            foreach (var type in GlobalConstant.EquipTypes)
            {
                // The tuple from Rank orders by quality, then star, then level: (21, 2, 5)
                // outranks (20, 5, 40).
                var best = player.Equips.Values.Cast<EquipEns>()
                        .Where(e => ItemConfigCategory.Instance.GetEquipType(e.ClassId) == type)
                        .OrderByDescending(Rank).FirstOrDefault();
                var worn = player.GetHeroEquip(unit.GetEquip(type));
                // The comparison is strict, so an equal-ranked bag equip leaves the worn one in
                // place.
                if (best != null && (worn == null || Rank(best).CompareTo(Rank(worn)) > 0))
                {
                    player.TakeOnEquip(unit, best);
                }
            }

            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_EQUIP_ONEDISEQUIP(Player player, DData args)
        {
            var unit = player.GetUnit(args.QueryLong("uid"));
            if (unit == null)
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }

            foreach (var iid in unit.GetEquipIIDs())
            {
                // Zero marks an empty slot and is skipped.
                if (iid > 0)
                {
                    player.TakeOffEquip(iid);
                }
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Two units swap all their worn equips, slot by slot.
        /// </summary>
        public static async ETTask<DData> CMD_EQUIP_EQUIPCHANGE(Player player, DData args)
        {
            var unit = player.GetUnit(args.QueryLong("uid"));
            var target = player.GetUnit(args.QueryLong("tuid"));
            if (unit == null || target == null)
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }

            // A unit paired with itself is rejected along with units that cannot equip.
            if (unit == target || !unit.CanEquip() || !target.CanEquip())
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            foreach (var type in GlobalConstant.EquipTypes)
            {
                // Both slots are read before either SetEquip, so each side gets the other's old
                // equip; an empty slot passes on 0L and that side ends up empty.
                var unitEquip = player.GetHeroEquip(unit.GetEquip(type));
                var targetEquip = player.GetHeroEquip(target.GetEquip(type));
                unit.SetEquip(type, targetEquip?.IID ?? 0L);
                target.SetEquip(type, unitEquip?.IID ?? 0L);
                if (unitEquip != null)
                {
                    unitEquip.Equiper = target.IID;
                }

                if (targetEquip != null)
                {
                    targetEquip.Equiper = unit.IID;
                }
            }

            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_EQUIP_STRENGTH(Player player, DData args)
        {
            var equip = player.GetEquip(args.QueryLong("id"));
            // Null when "mat" is missing or empty, which rejects the request.
            var mats = ReadMats(args);
            if (equip == null || mats == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The check runs before any cost, so a failed check spends nothing.
            var (err, _, _) = EquipHelper.CheckEquipStrength(player, mats, equip);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            long exp = 0;
            long gold = 0;
            // Each material adds its row's Exp and Gold times its count: Exp 100, Gold 50, count 3
            // adds 300 exp and 150 gold.
            foreach (var kv in mats)
            {
                var config = EquipExpConfigCategory.Instance.Get(kv.Key);
                exp += config.Exp * kv.Value;
                gold += config.Gold * kv.Value;
                player.CostItem(kv.Key, (int)kv.Value, "装备强化");
            }

            // Gold for all materials is paid in one call after the loop.
            player.UseGold((int)gold, "装备强化");
            // Split after paying, so only the piece that grows is taken from the stack.
            equip = SplitOne(player, equip);
            var type = ItemConfigCategory.Instance.GetEquipType(equip.ClassId);
            // The level cap comes from the refine row of the current SLevel.
            var maxLevel = EquipRefineConfigCategory.Instance.GetConfig(type, equip.SLevel).MaxLevel;
            // Experience kept from earlier strengthening joins the new experience.
            exp += equip.Exp;
            var level = equip.Level;
            // Levels rise up to the refine tier's cap; experience past it is kept.
            while (level < maxLevel && exp >= EquipLevelConfigCategory.Instance.GetLevelExp(type, level + 1))
            {
                // Example: level 4, cap 6, exp 350, exp for levels 5 and 6 of 200 and 100: level 5
                // leaves 150, level 6 leaves 50, and the loop stops at the cap.
                level++;
                exp -= EquipLevelConfigCategory.Instance.GetLevelExp(type, level);
            }

            equip.Level = level;
            equip.Exp = (int)exp;
            // The returned id is the split piece's when a stack was split, not the requested id.
            return new DData("id", equip.IID);
        }

        public static async ETTask<DData> CMD_EQUIP_STARUP(Player player, DData args)
        {
            var equip = player.GetEquip(args.QueryLong("id"));
            if (equip == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var err = EquipHelper.CheckEquipStarUp(player, equip);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            // The star row is read at the current star, before the increment below.
            var config = EquipStarConfigCategory.Instance.GetConfig(ItemConfigCategory.Instance.GetEquipType(equip.ClassId), equip.Star);
            // The cost is config.Chip of the equip's piece item, as ItemHelper.GetPieceId maps it.
            player.CostItem(ItemHelper.GetPieceId(equip.ClassId), config.Chip, "装备升星");
            equip = SplitOne(player, equip);
            equip.Star++;
            return new DData("id", equip.IID);
        }

        public static async ETTask<DData> CMD_EQUIP_REFINE(Player player, DData args)
        {
            var equip = player.GetEquip(args.QueryLong("id"));
            if (equip == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var err = EquipHelper.CheckEquipRefine(player, equip);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            // The refine row of the current SLevel lists up to three item costs.
            var config = EquipRefineConfigCategory.Instance.GetConfig(ItemConfigCategory.Instance.GetEquipType(equip.ClassId), equip.SLevel);
            // An item id of 0 or less marks an unused cost slot.
            if (config.Item1 > 0)
            {
                player.CostItem(config.Item1, config.ItemCount1, "装备精炼");
            }

            if (config.Item2 > 0)
            {
                player.CostItem(config.Item2, config.ItemCount2, "装备精炼");
            }

            if (config.Item3 > 0)
            {
                player.CostItem(config.Item3, config.ItemCount3, "装备精炼");
            }

            equip = SplitOne(player, equip);
            equip.SLevel++;
            return new DData("id", equip.IID);
        }

        /// <summary>
        /// Awake 0 to 1 takes NeedEquip copies of each listed equip; later levels feed the
        /// materials' experience, kept past the star's limit as strength keeps its own.
        /// </summary>
        public static async ETTask<DData> CMD_EQUIP_AWAKE(Player player, DData args)
        {
            var equip = player.GetEquip(args.QueryLong("id"));
            var mats = ReadMats(args);
            if (equip == null || mats == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var (err, _) = EquipHelper.CheckEquipAwake(player, mats, equip);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            long exp = 0;
            // NeedEquip is read from awake row 1 and only applies to the first awake.
            var needEquip = EquipAwakeConfigCategory.Instance.Get(1).NeedEquip;
            foreach (var kv in mats)
            {
                // At awake 0 every listed material costs NeedEquip copies whatever count was sent;
                // later awakes take the sent count.
                var count = equip.Awake > 0 ? kv.Value : needEquip;
                if (equip.Awake > 0)
                {
                    exp += EquipExpConfigCategory.Instance.Get(kv.Key).Exp * count;
                }

                // A key may name a bag equip or an item: an equip is spent by its id through
                // CostEquip, an item by its ClassId.
                var mat = player.GetItemOrEquip(kv.Key);
                if (mat is EquipEns)
                {
                    player.Equips.CostEquip(kv.Key, (int)count, "装备觉醒");
                }
                else
                {
                    player.CostItem(mat.ClassId, (int)count, "装备觉醒");
                }
            }

            equip = SplitOne(player, equip);
            if (equip.Awake == 0)
            {
                equip.Awake = 1;
            }
            else
            {
                var type = ItemConfigCategory.Instance.GetEquipType(equip.ClassId);
                // The awake cap is the lower of the star's limit and MaxAwake.
                var limit = Math.Min(EquipStarConfigCategory.Instance.GetStarLimitLevel(type, equip.Star), EquipAwakeConfigCategory.Instance.MaxAwake);
                exp += equip.AwakeExp;
                var awake = equip.Awake;
                // Example: awake 1, limit 3, exp 120, row 2 Exp 100: awake becomes 2 with 20 exp
                // kept.
                while (awake < limit && exp >= EquipAwakeConfigCategory.Instance.Get(awake + 1).Exp)
                {
                    awake++;
                    exp -= EquipAwakeConfigCategory.Instance.Get(awake).Exp;
                }

                equip.Awake = awake;
                equip.AwakeExp = (int)exp;
            }

            return new DData("id", equip.IID);
        }

        public static async ETTask<DData> CMD_EQUIP_COMPOSE(Player player, DData args)
        {
            var item = args.QueryInt("item");
            // num defaults to 1 when absent.
            var num = args.QueryInt("num", 1);
            // An item with no row gives quality -1 to CheckComposeQuality instead of failing on
            // null.
            if (num <= 0 || !EquipHelper.CheckComposeQuality(ItemConfigCategory.Instance.Get(item)?.Quality ?? -1))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var err = EquipHelper.CheckEquipCompose(player, item, num);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            // The compose row is keyed by the target item id.
            Compose(player, EquipComposeConfigCategory.Instance.Get(item), num, "装备合成");
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Composes every unlocked bag stack that can be, lowest quality first, so what one step
        /// makes can feed the next; each step takes as many threes as the gold pays for.
        /// </summary>
        public static async ETTask<DData> CMD_EQUIP_ALLCOMPOSE(Player player, DData args)
        {
            // Rows are filtered by the quality of the target (c.Id) and ordered by the quality of
            // the material (c.Item).
            var configs = EquipComposeConfigCategory.Instance.GetAll().Cast<EquipComposeConfig>()
                    .Where(c => EquipHelper.CheckComposeQuality(ItemConfigCategory.Instance.Get(c.Id)?.Quality ?? -1))
                    .OrderBy(c => ItemConfigCategory.Instance.Get(c.Item)?.Quality ?? 0).ToList();
            foreach (var config in configs)
            {
                var mat = player.GetBagEquip(config.Item);
                if (mat == null || mat.Lock || !EquipHelper.CheckEquipCompose(mat))
                {
                    continue;
                }

                // Three copies per compose: an amount of 10 gives 3, one copy stays.
                var num = mat.Amount / 3;
                // num falls one at a time until CheckGold accepts config.Gold * num.
                while (num > 0 && !player.CheckGold(config.Gold * num))
                {
                    num--;
                }

                if (num > 0)
                {
                    Compose(player, config, num, "装备一键合成");
                }
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Three unlocked bag equips of one gold class make one of the next; the materials' growth
        /// comes back as GetEquipDecompose counts it, without their pieces.
        /// </summary>
        public static async ETTask<DData> CMD_EQUIP_GOLDCOMPOSE(Player player, DData args)
        {
            var ids = args.QueryLongList("ids");
            // Distinct keeps a repeated id from counting as two of the three.
            var mats = ids?.Distinct().Select(player.GetBagEquip).ToList();
            // Exactly three distinct, unlocked equips of one ClassId whose quality is not below
            // Gold.
            if (mats == null || mats.Count != 3 || mats.Any(e => e == null || e.Lock || e.ClassId != mats[0].ClassId)
                || mats[0].GetQuality().IsQualitySmaller(Quality.Gold))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The first compose row whose material is this class; none means the class cannot be
            // composed.
            var config = EquipComposeConfigCategory.Instance.GetAll().Cast<EquipComposeConfig>().FirstOrDefault(c => c.Item == mats[0].ClassId);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // Gold is checked before anything is spent or removed.
            if (!player.CheckGold(config.Gold))
            {
                return ResponseUtil.CommonError("NotEnough_Gold");
            }

            player.UseGold(config.Gold, "装备合成");
            var type = ItemConfigCategory.Instance.GetEquipType(mats[0].ClassId);
            foreach (var mat in mats)
            {
                // The refund is taken while the piece still exists, before CostEquip removes it.
                var refund = EquipHelper.GetEquipDecompose(mat, type, false);
                player.Equips.CostEquip(mat.IID, 1, "装备合成");
                player.GiveBonus(refund, "装备合成");
            }

            // One new equip of the row's target class.
            player.Role.AddEquip(config.Id, 1, "装备合成");
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_EQUIP_DECOMPOSE(Player player, DData args)
        {
            var mats = args.QueryLongList("ids")?.Distinct().Select(player.GetBagEquip).ToList();
            // Every id must resolve to an unlocked bag equip, or nothing is decomposed.
            if (mats == null || mats.Count == 0 || mats.Any(e => e == null || e.Lock))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            Decompose(player, mats);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Decomposes every unlocked bag equip of quality "q" or lower.
        /// </summary>
        public static async ETTask<DData> CMD_EQUIP_ALLDECOMPOSE(Player player, DData args)
        {
            // The raw "q" integer is cast to Quality as sent.
            var quality = (Quality)args.QueryInt("q");
            // ToList fixes the set before Decompose removes entries from the container being read.
            var mats = player.Equips.Values.Cast<EquipEns>().Where(e => !e.Lock && e.GetQuality().IsQualitySmallerOrEqual(quality)).ToList();
            Decompose(player, mats);
            return ResponseUtil.Success;
        }

        private static void Decompose(Player player, List<EquipEns> mats)
        {
            foreach (var equip in mats)
            {
                // The reward is computed before the stack is spent.
                var reward = EquipHelper.GetEquipDecompose(equip, ItemConfigCategory.Instance.GetEquipType(equip.ClassId));
                TA.LogEquipDecompose(player, equip);
                // The whole stack goes, not one copy.
                player.Equips.CostEquip(equip.IID, equip.Amount, "装备分解");
                player.GiveBonus(reward, "装备分解");
            }
        }

        private static void Compose(Player player, EquipComposeConfig config, int num, string logFrom)
        {
            // Example num 2: twice the row's gold, six materials, two new equips.
            player.UseGold(config.Gold * num, logFrom);
            player.Equips.CostEquip(config.Item, 3 * num, logFrom);
            player.Role.AddEquip(config.Id, num, logFrom);
        }

        /// <summary>
        /// Growth goes to one piece: a bag stack of several gives up one copy under a fresh id,
        /// as ReturnEquipToBag keeps grown equips apart.
        /// </summary>
        private static EquipEns SplitOne(Player player, EquipEns equip)
        {
            // Worn equips and single copies grow in place.
            if (equip.IsEquip || equip.Amount <= 1)
            {
                return equip;
            }

            // The new piece carries one copy of the stack's data under a fresh id; a stack of 4
            // leaves 3 and a separate piece of 1.
            var one = player.Equips.New(RadixHelper.UID(IdGenerater.GenerateId()), equip.GetBagData()) as EquipEns;
            player.Equips.CostEquip(equip.IID, 1, "装备拆分");
            return one;
        }

        private static Dictionary<int, long> ReadMats(DData args)
        {
            var mat = args.QueryData("mat");
            if (mat == null || mat.Count == 0)
            {
                return null;
            }

            var mats = new Dictionary<int, long>();
            foreach (var kv in mat)
            {
                // Keys become ints with Convert.ToInt32, which throws on a non-numeric key; two
                // keys that parse to the same number keep the later count.
                mats[Convert.ToInt32(kv.Key)] = mat.QueryLong(kv.Key);
            }

            return mats;
        }

        /// <summary>
        /// Tuples compare element by element, which gives the quality, star, level order.
        /// </summary>
        private static (int, int, int) Rank(EquipEns equip) => (equip.GetQuality(), equip.Star, equip.Level);

        #endregion
    }
}
