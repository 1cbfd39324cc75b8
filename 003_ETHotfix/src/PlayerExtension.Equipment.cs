/*
 * Extension methods on Player for equipment, emblems, holy item upgrade and rollback, broadcast
 * horns, client pop-ups, queued role actions, system unlocks, and a debug cleanup of items.
 * TakeOnEquip empties the slot through TakeOffEquip, creates a hero equip from the bag item's
 * data, links it to the unit and consumes the bag item. TakeOffEquip reverses this through
 * ReturnEquipToBag and removes the hero equip. Most horn methods send a server-wide horn filtered
 * by a HornHelper match, then send a personal horn to the player when that player fails the same
 * match. The pop-up methods pack content and arguments into a DData and send it under a response
 * type.
 */
using System.Collections.Generic;
using UnityEngine;
using ETModel;

namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        public static void TakeOnEquip(this Player self, UnitEns unit, EquipEns equip)
        {
            var equipType = ItemConfigCategory.Instance.GetEquipType(equip.ClassId);
            var equipIId = unit.GetEquip(equipType);
            // An id greater than zero means the slot is already occupied.
            if (equipIId > 0L)
            {
                self.TakeOffEquip(equipIId); // 不显示回退的装备, 因为有些字段会被保留, 多显示了会造成误解
            }

            // The hero equip gets a freshly generated id converted by RadixHelper.UID, and its
            // data is taken from the bag item through GetBagData.
            var heid = IdGenerater.GenerateId();
            var heroEquip = self.HeroEquips.New(RadixHelper.UID(heid), equip.GetBagData()) as HeroEquipEns;
            heroEquip.Equiper = unit.IID;
            unit.SetEquip(equipType, heroEquip.IID);
            // One bag item is consumed only after the hero equip has been created and linked. The
            // update message that follows carries the bag item's IID.
            self.Equips.CostEquip(equip.IID, 1, "装备穿戴");

            //装备强化等级
            self.AddExtraMessage(ResponseType.StrengAttrUpdate, equip.IID);
            //2022.04.08 新服数据分析-新增
            TA.LogEquipUp(self, unit, equip, equipType);
        }
        public static void TakeOffEquip(this Player self, long equipIId, bool showBonus = false)
        {
            var equip = self.GetHeroEquip(equipIId);
            // An unknown hero equip id returns silently.
            if (equip == null) return;

            var equipType = ItemConfigCategory.Instance.GetEquipType(equip.ClassId);
            var unit = self.GetUnit(equip.Equiper);
            // If the wearer cannot be found, the equip is still returned to the bag and removed.
            if (unit != null)
            {
                unit.SetEquip(equipType, 0L);
            }

            // The order matters: the wearer link is cleared, the item is put back in the bag, and
            // only then is the hero equip removed by its Index.
            equip.Equiper = 0L;
            self.ReturnEquipToBag(equip, showBonus);
            self.HeroEquips.Remove(equip.Index);


            self.AddExtraMessage(ResponseType.StrengAttrUpdate, equip.IID);//装备强化等级
            //2022.04.08 新服数据分析-新增
            TA.LogEquipOff(self, unit, equip, equipType);
        }
        /// <summary>
        /// TakeOffEquip
        /// </summary>
        /// <param name="player"></param>
        /// <param name="equip"></param>
        public static void ReturnEquipToBag(this Player player, HeroEquipEns equip, bool showBonus)
        {
            // Unaided equips and equips of Gold quality or higher get a new bag entry built from
            // the full GetBagData copy. Other equips are rebuilt from only the class id and lock
            // flag.
            if (equip.IsUnaided || equip.GetQuality().IsQualityGreaterOrEqual(Quality.Gold))
            {
                var eid = IdGenerater.GenerateId();
                var bagEquip = player.Role.Equips.New(RadixHelper.UID(eid), equip.GetBagData());
                if (showBonus)
                {
                    // The reward display for a full copy carries star and level. The other branch
                    // shows a count of 1 under the new bag id.
                    player.Role.Rewards.Add(RewardInfo.CreateEquip(eid, equip.ClassId, equip.Star, equip.Level));
                }
            }
            else
            {
                var bagEquip = player.Role.AddBagEquip(equip.ClassId, equip.Lock);
                if (showBonus)
                {
                    player.Role.Rewards.Add(bagEquip.IID, equip.ClassId, 1);
                }
            }
        }
        /// <summary>
        /// 导出自定义武器数据
        /// </summary>
        /// <param name="player"></param>
        public static DData ExportCustomEquip(this Player player, DData data)
        {
            var res = new DData();
            // Keys are the enum names of GlobalConstant.EquipTypes. A type missing from data is
            // left out of the result.
            foreach (EquipType type in GlobalConstant.EquipTypes)
            {
                var key = type.ToString();
                var node = ExportCustomEquipEx(data, key);
                if (node == null) continue;
                res.SetData(key, node);
            }
            return res;

        }

        public static DData ExportCustomEquipEx(DData data, string key)
        {
            // Returns null when the key is absent. Otherwise it keeps ClassId and renames Level to
            // lv and Race to rc.
            if (!data.ContainsKey(key)) return null;
            var value = data.QueryData(key);
            var info = new DData();
            info.SetInt("ClassId", value.QueryInt("ClassId"));
            info.SetInt("lv", value.QueryInt("Level"));
            info.SetInt("rc", value.QueryInt("Race"));
            return info;
        }


        /// <summary>
        /// 卸下所有纹章
        /// </summary>
        /// <param name="self"></param>
        /// <param name="unitIID"></param>
        public static void TakeOffAllEmblems(this Player self, long unitIID, bool showBonus = false)
        {
            var unit = self.GetUnit(unitIID);
            // An unknown unit id returns with no change.
            if (unit == null) return;
            // 处理卸下的纹章数量
            if (unit.EmblemSlot1 > 0)
            {
                self.TakeOffEmblem(unit.EmblemSlot1, unit.IID, showBonus);
            }
            if (unit.EmblemSlot2 > 0)
            {
                self.TakeOffEmblem(unit.EmblemSlot2, unit.IID, showBonus);
            }
            if (unit.EmblemSlot3 > 0)
            {
                // Slots 3 and 4 also remove this unit from the emblem's Equipers before
                // TakeOffEmblem. Slots 1 and 2 go straight to TakeOffEmblem.
                var emblem = self.Emblems.Get(unit.EmblemSlot3);
                emblem.Equipers.Remove(unit.IID);
                emblem.Equipers = emblem.Equipers;
                self.TakeOffEmblem(unit.EmblemSlot3, unit.IID, showBonus);
            }
            if (unit.EmblemSlot4 > 0)
            {
                var emblem = self.Emblems.Get(unit.EmblemSlot4);
                emblem.Equipers.Remove(unit.IID);
                emblem.Equipers = emblem.Equipers;
                self.TakeOffEmblem(unit.EmblemSlot4, unit.IID, showBonus);
            }
        }

        public static void TakeOffEmblem(this Player self, long emblemIId, long unitIID, bool showBonus = false)
        {
            var equip = self.Emblems.Get(emblemIId);
            // An unknown emblem id returns silently.
            if (equip == null) return;

            var unit = self.GetUnit(unitIID);
            if (unit != null)
            {
                // Replacing the emblem's id with 0 clears whichever slot of the unit holds it.
                unit.ReplaceEmblem(equip.IID, 0);
            }

            if (showBonus)
            {
                // When a bonus is shown, the reward item id is ClassId plus ExtQuality. Equiper is
                // cleared whether or not the unit was found.
                self.Role.Rewards.Add(equip.IID, equip.ClassId + equip.ExtQuality, 1);
            }

            equip.Equiper = 0L;
        }
        #region 圣物升级回退

        public static (bool isSuccess, string err) HolyItemUpgrade(this Player player, int unitId, int level)
        {
            var holyItem = player.GetHolyItem(unitId.ToString());
            // The target must be above the current level, and an item already at its unit's max
            // level is rejected.
            if (level <= holyItem.Level) return (false, ErrorMsg.HolyItem_UnLock);
            if (holyItem.Level == HolyItemConfigCategory.Instance.GetHolyItemMaxLevelForUnit(holyItem.ID)) return (false, ErrorMsg.HolyItem_MaxLevel);

            // dic holds the total count per item id across every charged level. Example: item A
            // costs 10 at the first charged level and 20 at the second, so stock is checked
            // against 10, then against 30, and dic[A] ends at 30.
            var dic = new Dictionary<int, int>();
            var dicRoll = new Dictionary<int, int>();
            // Every level from the current level plus 1 up to and including the target level is
            // charged, as a one-level upgrade charges the next level's cost.
            for (int i = holyItem.Level + 1; i <= level; i++)
            {
                var result = HolyItemConfigCategory.Instance.GetUpgradeItemAndCountForLevel(unitId, i);
                for (int j = 0; j < result.items.Length; j++)
                {
                    var upgradeItem = result.items[j];
                    var count = result.counts[j];
                    // Stock is checked against the running total of the levels charged so far.
                    if (player.Role.GetItemNum(upgradeItem) < count + dic.GetValueOrDefault(upgradeItem)) return (false, ErrorMsg.HolyItem_UpgradeItem_Deficiency);
                    if (dic.ContainsKey(upgradeItem))
                    {
                        dicRoll[upgradeItem] -= count;
                        dic[upgradeItem] += count;
                    }
                    else
                    {
                        dicRoll.Add(upgradeItem, count);
                        dic.Add(upgradeItem, count);
                    }
                }
            }

            // The level is set and items are spent only after every level has passed the stock
            // check. A shortfall therefore leaves the holy item and the bag untouched.
            player.Role.HolyItems.SetHolyItemLevel(unitId, level);
            foreach (var item in dic) player.Role.CostItem(item.Key, item.Value, "圣物升级", true);
            return (true, null);
        }

        public static string RollbackHolyItem(this Player player, int unitId, string logFrom = "单位回退")
        {
            var holyItem = player.GetHolyItem(unitId.ToString());
            // A missing holy item and a level of -1 both report HolyItem_UnLock.
            if ((holyItem?.Level ?? -1) == -1) return ErrorMsg.HolyItem_UnLock;

            // The rollback reward is worked out from the current level before the holy item is
            // removed.
            var dic = HolyItemConfigCategory.Instance.GetRollbackHolyReward(holyItem.Level, unitId);
            player.Role.HolyItems.RemoveHolyItem(unitId);
            foreach (var item in dic) player.Role.GiveBonus(item.Key, item.Value, logFrom);
            // Every cached hero of this unit id refreshes its holy stats after the removal. Null
            // entries are skipped.
            player.Role.CacheUnits.GetHeroes(unitId)?.ForEach(v => (v?.Unit)?.RefreshHoly());
            TA.LogHolyItemRollback(player, unitId, holyItem.Level);

            // 刷新圣物共鸣
            if (player.IsUnlockResonanceHoly() && player.ResonanceInfo.CheckResonanceHolyItem(unitId))
            {
                player.ResonanceInfo.RefreshHolyResonance();
            }
            // Null means success. Any other return value is an error message key.
            return null;
        }
        #endregion

        #region 信使
        #region 抽卡
        public static void HornDraw(this Player self, HornType hornType, string name, int drawType, int card, int quality, bool forceSelf = false)
        {
            // forceSelf skips HornHelper and always takes the personal path.
            var horType = forceSelf ? HornTargetType.Self : HornHelper.GetDrawHornObjectType(card, quality);
            switch (horType)
            {
                case HornTargetType.Self:
                    // The personal horn always uses DrawSelfPurple, whatever hornType was passed
                    // in. Target types other than Self and Dist send nothing.
                    self.Horn(HornType.DrawSelfPurple, name, card, drawType);
                    break;
                case HornTargetType.Dist:
                    var hornQuality = UnitConfigCategory.Instance.Get(card).GetUnitQuality();
                    // The server horn is filtered by the drawn unit's quality. If the drawer fails
                    // that filter, they get the personal horn instead.
                    self.ServerHorn(hornType, player => HornHelper.MatchHeroDrawHorn(player, hornQuality), name, card, drawType);
                    if (!HornHelper.MatchHeroDrawHorn(self, hornQuality))
                        self.Horn(HornType.DrawSelfPurple, name, card, drawType);
                    break;
            }
        }
        #endregion

        #region 英雄吞噬 变异
        public static void HornHeroGrow(this Player self, UnitEns unit, int quality)
        {
            // Nothing is sent unless CheckHeroGrowHorn accepts the quality.
            if (HornHelper.CheckHeroGrowHorn(quality))
            {
                self.ServerHorn(HornType.HeroGrow, player => HornHelper.MatchHeroGrowHorn(player, quality), self.Name, unit.UnitId, quality);
                if (!HornHelper.MatchHeroGrowHorn(self, quality))
                    self.Horn(HornType.HeroGrow, self.Name, unit.UnitId, quality);
            }
        }
        #endregion

        #region 形状抽卡
        public static void HornShapeDraw(this Player self, int item, int amount)
        {
            var quality = ItemConfigCategory.Instance.GetItemQuality(item);
            // The horn is sent for the piece item id, and only when CheckFullShape accepts the
            // amount and the item's quality.
            if (ShapeChipConfigCategory.CheckFullShape(amount, quality))
                self.HornShapeDraw(ItemHelper.GetPieceItemId(item));
        }

        public static void HornShapeDraw(this Player self, int shape)
        {
            // Quality is read again for the id passed to this overload, not taken from the caller.
            var quality = (int)ItemConfigCategory.Instance.GetItemQuality(shape);
            if (HornHelper.CheckShapeDrawHorn(quality))
            {
                self.ServerHorn(HornType.ShapeDraw, player => HornHelper.MatchShapeDrawHorn(player, quality), self.Name, shape);
                if (!HornHelper.MatchShapeDrawHorn(self, quality))
                    self.Horn(HornType.ShapeDraw, self.Name, shape);
            }
        }
        #endregion

        #region 研究院
        public static void HornRemnantDraw(this Player self, int artifact)
        {
            var quality = (int)ItemConfigCategory.Instance.GetItemQuality(artifact);
            if (HornHelper.CheckRemnantDrawHorn(quality))
            {
                self.ServerHorn(HornType.RemnantDraw, player => HornHelper.MatchRemnantDrawHorn(player, quality), self.Name, artifact);
                if (!HornHelper.MatchRemnantDrawHorn(self, quality))
                    self.Horn(HornType.RemnantDraw, self.Name, artifact);
            }
        }
        #endregion

        #region Tohne

        public static void HornPassTohno(this Player self, int chapter)
        {
            // The world-wide pass flag is set before broadcasting. Only the first player to reach
            // max star on a chapter triggers the horn, and it goes to everyone with no filter.
            if (self.TohnoInfo.ChecktMaxStar(chapter) && !GameWorld.I.CheckPassTohne(chapter))
            {
                GameWorld.I.SetPassTohne(chapter);
                self.ServerHorn(HornType.TohnePass, self.Name, chapter);
            }
        }

        #endregion

        #region raceTower

        public static void HornPassRaceTower(this Player self, int race, int level)
        {
        }

        #endregion

        #region 灵魂石
        public static void HornSoulStone(this Player self, int id)
        {
            var unitRace = UnitConfigCategory.Instance.GetUnitRace(id);
            // Only Darkin and Demigod units send a horn.
            if (unitRace == UnitRace.Darkin || unitRace == UnitRace.Demigod)
            {
                // SendZone is used once the server has been open 7 days or more and the player has
                // unlocked SoulStone. Otherwise SendDist is used.
                if (App.GetOpenDays() >= 7
                    && self.IsUnlock(UnlockKind.SoulStone))
                {
                    Api.Horn.SendZone(HornType.SoulStone, self.Name, id);
                }
                else
                {
                    Api.Horn.SendDist(HornType.SoulStone, self.Name, id);
                }
            }
        }
        #endregion
        public static void ServerHorn(this Player self, HornType type, params object[] args)
        {
            // This overload passes a null match filter to PlayerComponent.ServerHorn.
            SingleComponent<PlayerComponent>.Instance.ServerHorn(type, null, args);
        }

        public static void ServerHorn(this Player self, HornType type, System.Func<Player, bool> matchFunc, params object[] args)
        {
            SingleComponent<PlayerComponent>.Instance.ServerHorn(type, matchFunc, args);
        }
        #endregion

        #region Horn
        /// <summary>
        /// 信使
        /// </summary>
        /// <param name="self">角色</param>
        /// <param name="type">信使类型</param>
        /// <param name="args">参数</param>
        public static void Horn(this Player self, HornType type, params object[] args)
        {
            // The enum is cast to int and forwarded to the int-typed Horn overload with the same
            // arguments.
            self.Horn((int)type, args);
        }
        #endregion

        #region 弹窗
        public static void Confirm(this Player self, string content, params object[] msgArgs)
        {
            // The capacity matches the two fields set. The four-field variants below add an id and
            // a DData payload.
            var data = new DData(2);
            data.Set("content", content);
            data.Set("args", msgArgs);
            self.SendMessage(ResponseType.BeginConfirm, data);
        }

        public static void Confirm(this Player self, int id, DData args, string content, params object[] msgArgs)
        {
            var data = new DData(4);
            data.Set("id", id);
            data.Set("data", args);
            data.Set("content", content);
            data.Set("args", msgArgs);
            self.SendMessage(ResponseType.BeginConfirm, data);
        }

        /// <summary>
        /// Option builds the same payload as the four-argument Confirm but sends
        /// BeginOptionConfirm.
        /// </summary>
        public static void Option(this Player self, int id, DData args, string content, params object[] msgArgs)
        {
            var data = new DData(4);
            data.Set("id", id);
            data.Set("data", args);
            data.Set("content", content);
            data.Set("args", msgArgs);
            self.SendMessage(ResponseType.BeginOptionConfirm, data);
        }

        public static void Notice(this Player self, string content, params object[] msgArgs)
        {
            var data = new DData(2);
            data.Set("content", content);
            data.Set("args", msgArgs);
            self.SendMessage(ResponseType.Prompt, data);
        }
        #endregion


        #region Role Action
        public static void SendAction(this Player self, System.Action<Role> action, string actionName)
        {
            // If the player has no RoleActionComponent, the action is not queued and nothing is
            // reported.
            self.GetComponent<RoleActionComponent>()?.Add(action, actionName);
        }
        public static void SendAction(this Player self, System.Func<Role, ETTask> action, string actionName)
        {
            self.GetComponent<RoleActionComponent>()?.Add(action, actionName);
        }
        #endregion

        #region 解封系统
        public static async ETTask<string> UnlockSystem(this Player self, int unlockKind, bool isDebug = false)
        {
            var config = SingleComponent<UnlockHelper>.Instance.GetConfig(unlockKind);
            // When config is null or isDebug is true, the check and the cost are skipped and the
            // unlock runs directly.
            if (config != null && !isDebug)
            {
                string errorCode = null;
                // Gold or diamonds are spent only when CheckUnlockConfig passes. Other unlock
                // types cost nothing here.
                if (SingleComponent<UnlockHelper>.Instance.CheckUnlockConfig(self, config, ref errorCode))
                {
                    switch ((UnlockType)config.UnlockType)
                    {
                        case UnlockType.Gold:
                            self.UseGold(config.UnlockValue, "解锁");
                            break;
                        case UnlockType.Diamond:
                            self.UseDiamond(config.UnlockValue, "解锁");
                            break;
                    }
                }

                // A non-null error code is returned before DoUnlock runs. Null is returned after a
                // successful unlock.
                if (errorCode != null)
                {
                    return errorCode;
                }
            }

            await self.DoUnlock(unlockKind, isDebug);
            return null;
        }
        #endregion
        /// <summary>
        /// Calls to this method are dropped at compile time unless DEBUG is defined where it is
        /// called.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void OrganizeItem(this Player self)
        {
            if (self.Role.Items.Count > 0)
            {
                // The keys are copied into a list first, so removing entries does not change the
                // collection being enumerated.
                var keyList = new System.Collections.Generic.List<string>(self.Role.Items.Keys);
                foreach (var iId in keyList)
                {
                    var item = self.Role.Items.GetItem(iId);
                    var config = ItemConfigCategory.Instance.Get(item.ClassId);
                    if (config == null)
                    {
                        self.Role.Items.Remove(iId);
                    }
                }
            }

            if (self.Role.Equips.Count > 0)
            {
                var keyList = new System.Collections.Generic.List<string>(self.Role.Equips.Keys);
                foreach (var iId in keyList)
                {
                    var item = self.Role.Equips.Query<EquipEns>(iId);
                    var config = ItemConfigCategory.Instance.Get(item.ClassId);
                    if (config == null)
                    {
                        // Equips are removed by their Index, whereas items are removed by the
                        // string key.
                        self.Role.Equips.Remove(item.Index);
                    }
                }
            }
        }
    }

}
