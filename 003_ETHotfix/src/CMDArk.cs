/*
 * Handles the ark shape role commands: fetter levels, unlocking and starring shapes with chip
 * items, the artisan level, free or paid shape draws, score boxes, and placing shape skills into
 * numbered slots per team type. Commands that can fail check first and return a CommonError key
 * before changing state. After that they deduct costs, change player or role data and trigger
 * attribute refreshes and extra client messages. The skill-slot commands share one convention:
 * skill id 0 marks an empty slot, and the explicit slot checks refuse slots above
 * GetShapeUnlockSlot.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class CMD_ARK_FETTERUPGRADE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7550;
        }

        /// <summary>
        /// Advances a shape's fetter by one level. The config row for curLv + 1 gives the Star that
        /// the value from GetFetterLevel must reach, and a missing row gives Data_Error. Example:
        /// at level 2, with a level-3 row needing Star 4, a fetter level of 3 fails with the
        /// no-upgrade key and 4 moves the shape to level 3. At level 0 a failure uses the
        /// not-active key instead.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var shapeId = args.QueryInt("id");
            var curLv = player.Profile.GetShapeFetterLevel(shapeId);
            var actionLv = ShapeFetterAttrConfigCategory.Instance.GetFetterLevel(player, shapeId);
            var nextCfg = ShapeFetterAttrConfigCategory.Instance.GetConfig(shapeId, curLv + 1);
            if (nextCfg == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if (actionLv < nextCfg.Star)
            {
                return ResponseUtil.CommonError(curLv == 0 ? "ArkLab_Shape_NoActive" : "ArkLab_Shape_NoUpgrade");
            }
            // The level changes only after both checks pass, followed by a fetter refresh and a
            // Cultivate extra message.
            player.Profile.SetShapeFetterLevel(shapeId, curLv + 1);
            player.Role.CultivateData.RefreshShapeFetter();
            player.AddExtraMessage(Extra.Cultivate, 28L);
            return await ResponseUtil.SuccessTask();
        }
    }

    public class CMD_ARK_UNLOCKSHAPE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7551;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var shapeId = args.QueryInt("id");
            // An already owned shape returns success without any charge, so repeating the request
            // costs nothing.
            if (player.ShapeContainer.Get(shapeId) != null)
            {
                return ResponseUtil.Success;
            }
            int shapeItem = ShapesConfigCategory.Instance.GetShapeItem(shapeId);
            var err = ItemHelper.CheckItem(shapeItem);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            // Chips are the piece item of the shape's item. The compose cost from ShapesConfig is
            // checked with CheckCost before CostItem deducts it, and the shape is added only after
            // payment.
            int pieceId = ItemHelper.GetPieceId(shapeItem);
            var shapesCfg = ShapesConfigCategory.Instance.Get(shapeId);
            if (shapesCfg == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            int cost = shapesCfg.GetComposeChip();
            if (!player.Role.CheckCost(pieceId, cost))
            {
                return ResponseUtil.CommonError("ArkLab_ShapeChip_NoEnough");
            }
            player.CostItem(pieceId, cost, "形态解锁", true);
            player.ShapeContainer.AddShape(shapeId);
            return await ResponseUtil.SuccessTask();
        }
    }

    public class CMD_ARK_UPGRADESTAR : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7552;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var shapeId = args.QueryInt("id");
            // CheckShapeStar is the only guard. The lines after it read the owned shape and its
            // config without null checks, relying on this call to have refused shapes that cannot
            // be starred.
            var err = player.ShapeContainer.CheckShapeStar(shapeId);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            var shapeEns = player.ShapeContainer.Get(shapeId);
            int shapeItem = ShapesConfigCategory.Instance.GetShapeItem(shapeId);
            int pieceId = ItemHelper.GetPieceId(shapeItem);
            var shapesCfg = ShapesConfigCategory.Instance.Get(shapeId);
            var starCfg = shapesCfg.GetStarConfig(shapeEns.Star);
            long myChip = player.GetItemNum(pieceId);
            // The chip cost is keyed by the star before AddStar, the star being left; going from
            // star 3 to 4 charges GetUpgradeStarChip(3). The record and task progress below then
            // see the new star.
            int cost = shapesCfg.GetUpgradeStarChip(shapeEns.Star);
            player.CostItem(pieceId, cost, "形态升星", true);
            shapeEns.AddStar(1);
            TA.LogShapeStar(shapeEns);
            player.AddExtraMessage(ExtMSGID.RefreshArkShape, shapeId);
            player.Role.CultivateData.RefreshShapesAttr();
            player.AddExtraMessage(Extra.Cultivate, (long)Module.Shape);
            player.Role.AddRecord(RecordKey.ShapeUpgradeStar, shapeEns.Star);
            player.Role.RefreshTaskProg(TaskType.ShapeUpgStar);
            return await ResponseUtil.SuccessTask();
        }
    }

    public class CMD_ARK_ARTISANUPGRADE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7553;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            // CheckArtisanUpgrade holds all the checks. The next-level config row is read before
            // the level rises, so a level-4 artisan pays the level-5 row's diamonds, gold and
            // ArkExp and ends at 5, which is also the level passed to the gift-pack push.
            var err = role.Player.CheckArtisanUpgrade();
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            var dataCfg = ShapeFactoryConfigCategory.Instance.Get(role.Profile.ArtisanLevel + 1);
            role.UseDiamond(dataCfg.Diamond, "堡垒工匠升级");
            role.UseGold(dataCfg.Gold, "堡垒工匠升级");
            role.CostItem((int)RCode.ArkExp, dataCfg.Exp, "堡垒工匠升级", true);
            role.Profile.ArtisanLevel += 1;
            role.CultivateData.RefreshShapesAttr();
            role.AddExtraMessage(Extra.Cultivate, (long)Module.Shape);
            SingleComponent<GiftPackComponent>.Instance.TryPush(role, GiftPacksConfig.Artisan, role.Profile.ArtisanLevel);
            TA.LogArtisanUpgrade(role.Player);
            return await ResponseUtil.SuccessTask();
        }
    }

    public class CMD_ARK_DRAWSHAPE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7555;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int drawNum = args.QueryInt("num");
            // Only draws of 1 and 10 are accepted; any other num is Data_Error.
            switch (drawNum)
            {
                case 1:
                case 10:
                    {
                        // count is the number of draws that must be paid for. A single draw while
                        // FreeShapeDrawTimes is below the daily free total is free: count drops to
                        // 0 and the free counter rises, so free draws are used before tokens.
                        int count = drawNum;
                        if (drawNum == 1 && role.Daily.FreeShapeDrawTimes < role.GetTotalDailyShapeFreeDraw())
                        {
                            count = 0;
                            role.Daily.FreeShapeDrawTimes += 1;
                        }
                        bool isDiamondDraw = false;
                        if (count > 0)
                        {
                            // Tokens are used only if they cover the whole count; otherwise the
                            // draw is paid entirely in diamonds and no tokens are spent. Example:
                            // a 10-draw with 7 tokens takes the diamond route, and with 25 diamond
                            // draws made today against a limit of 30 it fails, since 25 + 10 > 30.
                            if (role.GetItemNum((int)RCode.ShapeDrawToken) >= count)
                            {
                                role.CostItem((int)RCode.ShapeDrawToken, count, "形态抽卡", true);
                            }
                            else
                            {
                                int curDrawTimes = role.GetDailyRecord((int)RCode.ShapeMagicDrawTimes);
                                int maxDrawTimes = role.GetShapeDrawMaxDaimondTimes();
                                if (curDrawTimes + count > maxDrawTimes)
                                {
                                    return ResponseUtil.CommonError("Draw_NotEnough_RaceToken");
                                }
                                int cost = role.GetShapeDrawDiamondCost(count);
                                if (!role.CheckDiamond(cost))
                                {
                                    return ResponseUtil.CommonError("NotEnough_Diamond");
                                }
                                isDiamondDraw = true;
                                role.UseDiamond(cost, "形态抽卡");
                                // drawNum equals count on this path, because count is non-zero
                                // only when no free draw replaced it.
                                role.AddDailyRecord((int)RCode.ShapeMagicDrawTimes, drawNum);
                            }
                        }
                        bool isTutorial = args.QueryBoolean("isTutorial");
                        if (isTutorial)
                        {
                            // The client's tutorial flag counts only while the role has no
                            // TutorialShapeDraw record.
                            isTutorial = !role.HasRecord(RCode.TutorialShapeDraw);
                        }
                        // TryDrawShape always receives drawNum, so a free single draw still yields
                        // one draw. The task record, theme progress 101 and the ArkExp grant also
                        // count every draw, at one ArkExp per draw.
                        var rewards = role.TryDrawShape(drawNum, isTutorial, isDiamondDraw, "形态抽卡");
                        role.AddTaskRecord((int)RCode.DrawShape, drawNum);
                        role.AddThemeProg(101, drawNum);
                        role.GiveBonus((int)RCode.ArkExp, drawNum, "形态抽卡");
                        // The role's pending rewards are exported and appended to the draw
                        // results, which are returned under rewards.
                        var m2c = role.Rewards.Export(true);
                        rewards.Add(m2c);
                        var resp = new DData();
                        if (rewards != null)
                        {
                            resp.Add("rewards", rewards);
                        }
                        return resp;
                    }
                default:
                    return ResponseUtil.CommonError("Data_Error");
            }
        }
    }

    public class CMD_ARK_RECEIVEBOX : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7556;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            bool isClear = false;
            // Boxes are visited in Values order, and the loop stops at the first one whose Score
            // exceeds the player's, so it relies on ascending scores. Every box reached that is
            // not yet flagged pays its bonus and is flagged.
            foreach (var cfg in ShapeScoreConfigCategory.Instance.Values)
            {
                if (player.DrawInfo.ShapeScore < cfg.Score)
                {
                    break;
                }
                if (!player.DrawInfo.CheckShapeBoxFlag(cfg.Id))
                {
                    var bonus = cfg.GetBonusInfos();
                    player.GiveBonus(bonus, "形态积分宝箱");
                    player.DrawInfo.SetShapeBoxFlag(cfg.Id);
                    if (cfg.Id == ShapeScoreConfigCategory.Instance.MaxId)
                    {
                        isClear = true;
                    }
                }
            }
            // Claiming the top box ends a cycle: its Score is subtracted and all flags are
            // cleared, so the surplus carries over. Example: a score of 1250 with a top score of
            // 1000 leaves 250, and lower boxes it covers become claimable on the next request, not
            // this one.
            if (isClear)
            {
                var maxCfg = ShapeScoreConfigCategory.Instance.GetMax();
                player.DrawInfo.ShapeScore -= maxCfg.Score;
                player.DrawInfo.ClearShapeBoxFlag();
            }
            return await ResponseUtil.SuccessTask();
        }
    }

    public class CMD_ARK_SORTSKILL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7554;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var skills = args.QueryData("skills");
            int teamType = args.QueryInt("teamType");
            // The first pass only validates. Each key decodes to a slot through RadixHelper.UID.
            // Skill 0 means clear and needs only a slot from 0 up to GetShapeUnlockSlot inclusive;
            // any other skill goes through CheckSetShapeSkill. One bad entry returns an error
            // before any slot changes.
            foreach (var kv in skills)
            {
                int slot = (int)RadixHelper.UID(kv.Key);
                int skill = skills.QueryInt(kv.Key);
                if (skill == 0)
                {
                    if (slot < 0 || player.GetShapeUnlockSlot() < slot)
                    {
                        return ResponseUtil.CommonError("Data_Error");
                    }
                    continue;
                }
                string err = player.CheckSetShapeSkill(slot, skill, teamType);
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
            }
            // The second pass applies every entry, clears included, once all of them have passed.
            foreach (var kv in skills)
            {
                int slot = (int)RadixHelper.UID(kv.Key);
                int skill = skills.QueryInt(kv.Key);
                player.SetSlotSkill(slot, skill, teamType);
            }
            return await ResponseUtil.SuccessTask();
        }
    }

    public class CMD_ARK_CONFIGSKILL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7558;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int skill = args.QueryInt("skill");
            int slot = args.QueryInt("slot", -1);
            int teamType = args.QueryInt("teamType");
            // A missing slot argument defaults to -1 and asks GetFreeSlot for a slot. If that also
            // gives a negative slot, the request fails with Data_Error.
            if (slot < 0)
            {
                slot = player.GetFreeSlot(teamType);
            }
            if (slot < 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            string err = player.CheckSetShapeSkill(slot, skill, teamType);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            // The skill is first removed from any slot it already holds, so it ends up in one slot
            // only. When oldSlot equals slot, the set that follows overwrites the clear.
            int oldSlot = player.GetSkillSlot(skill, teamType);
            if (oldSlot >= 0)
            {
                player.SetSlotSkill(oldSlot, 0, teamType);
            }
            player.SetSlotSkill(slot, skill, teamType);
            return await ResponseUtil.SuccessTask();
        }
    }

    public class CMD_ARK_SWAPSKILL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7557;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int skill = args.QueryInt("skill");
            int slot = args.QueryInt("slot");
            int teamType = args.QueryInt("teamType");
            if (player.GetShapeUnlockSlot() < slot)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            string err = player.CheckSetShapeSkill(slot, skill, teamType);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            // Swap: the target slot gets the skill, and the skill's former slot gets what the
            // target held. Example: slot 2 holds A and B sits in slot 0; placing B in slot 2
            // leaves B in 2 and A in 0.
            int orign = player.GetSkill(slot, teamType);
            int oldSlot = player.GetSkillSlot(skill, teamType);
            player.SetSlotSkill(slot, skill, teamType);
            player.SetSlotSkill(oldSlot, orign, teamType);
            return await ResponseUtil.SuccessTask();
        }
    }

    public class CMD_ARK_TAKEOFFSKILL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7559;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int slot = args.QueryInt("slot");
            int teamType = args.QueryInt("teamType");
            // Slots above GetShapeUnlockSlot are refused; writing skill 0 empties the slot for
            // that team type.
            if (player.GetShapeUnlockSlot() < slot)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            player.SetSlotSkill(slot, 0, teamType);
            return await ResponseUtil.SuccessTask();
        }
    }
}
