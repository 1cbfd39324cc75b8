/*
 * Implements relic commands: draws, guaranteed grants, star upgrades, per-relic use handlers,
 * sharing to world chat, cumulative draw rewards and a bulk-use pass. A draw spends one of item
 * 1033 per pull. Each pull yields a fixed item on the role's first-ever draw, the target relic
 * once progress reaches its Guard value, or a weighted config row. The lifetime draw-count record
 * that draws maintain feeds the cumulative reward command, which cycles through its tiers.
 */
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public class CMD_RELIC_DRAW : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RELIC_DRAW;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            // CheckDraw must return null before anything is spent; the cost is then taken in full
            // before any draw happens.
            int times = args.QueryInt("times");
            var error = SingleComponent<RelicComponent>.Instance.CheckDraw(role, times);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            role.CostItem(1033, times, "至宝探宝");
            return DoDraw(role, times);
        }

        DData DoDraw(Role role, int times)
        {
            // available is true when the target is not item 1034 and the role already has that
            // relic. The inner DoDraw receives its negation, so the target can drop only while the
            // role lacks it.
            int guard = RelicConfigCategory.Instance.GetDrawItem(role);
            bool available = guard != 1034 && role.HasRelic(guard);

            int progress = role.Profile.RelicDrawProg;
            var list = new int[times];
            var amountList = new int[times];
            // index starts at the lifetime draw count before this batch and grows by one per draw,
            // so drawCount is 0 only on the role's very first draw.
            int index = role.GetRecord(RecordType.RELIC_DRAW_COUNT);
            for (int i = 0; i < times; i++)
            {
                // After a hit, available becomes true, so later draws in the batch cannot yield
                // the target again; no server horn is sent when the target is item 1034.
                if (DoDraw(role, guard, list, amountList, i, index, available == false))
                {
                    available = true;
                    if (guard != 1034)
                    {
                        role.Player.ServerHorn(HornType.DrawRelic, role.Name, guard);
                    }
                }
                index++;
            }
            // Task and lifetime records grow by the whole batch once all draws are done; the log
            // receives progress as it was before the batch.
            role.AddTaskRecord(TaskType.RELIC_DRAW_TIMES, times);
            role.AddRecord(RecordType.RELIC_DRAW_COUNT, times);
            TA.LogRelicDraw(role, guard, times, progress);
            return new DData("list", list, "amountList", amountList);
        }

        /// <summary>
        /// Performs one draw into slot index of both arrays and returns whether the item equals
        /// guard; here, available means the target may still drop. Checked in order: drawCount 0
        /// gives item 6634, then the target once RelicDrawProg reaches its Guard value, then a
        /// weighted pick.
        /// </summary>
        bool DoDraw(Role role, int guard, int[] list, int[] amountList, int index, int drawCount, bool available)
        {
            int item;
            int amount;
            if (drawCount == 0)
            {
                item = 6634;
                amount = 1;
            }
            //一定范围出目标装备
            else if (available && guard != 1034 && role.Profile.RelicDrawProg >= RelicConfigCategory.Instance.Get(guard).Guard)
            {
                item = guard;
                amount = 1;
            }
            else
            {
                // Row 1 stands for the target, and its weight is zeroed when the target may not
                // drop. Example: if row 1 weighs 10 and the other rows 90 in total, it wins 10% of
                // picks while allowed and none otherwise.
                var config = RandomX.I.Select(RelicDrawConfigCategory.Instance.Values.ToList(), config =>
                {
                    int weight = config.SubWeight;
                    if (!available && config.Id == 1)
                    {
                        weight = 0;
                    }
                    return weight;
                });
                item = config.Id == 1 ? guard : config.Item;
                // In this branch, a result of item 1034 is always given as 10, whether it came
                // from row 1 or from a row whose Item is 1034; other results use the row's Amount.
                amount = item == 1034 ? 10 : config.Amount;
            }

            // Every draw adds 10 progress, including the fixed first draw and target hits.
            role.AddRelicProg(10);
            role.GiveBonus(item, amount, "至宝探宝");
            list[index] = item;
            amountList[index] = amount;
            return item == guard;
        }
    }

    public class CMD_RELIC_DRAW_GUARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RELIC_DRAW_GUARD;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            // The granted relic is the same per-role target that normal draws aim at, and the horn
            // is sent on every successful grant.
            var error = SingleComponent<RelicComponent>.Instance.CheckDrawGuard(role);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            //grant
            int item = RelicConfigCategory.Instance.GetDrawItem(role);
            role.GiveBonus(item, 1, "至宝保底");
            //horn
            role.Player.ServerHorn(HornType.DrawRelic, role.Name, item);
            return new DData("item", item);
        }
    }

    public class CMD_RELIC_UPGRADE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RELIC_UPGRADE;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int guard = args.QueryInt("id");
            var relic = role.GetRelic(guard);
            var error = SingleComponent<RelicComponent>.Instance.CheckUpgrade(role, relic);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            // The next level's config supplies both the cost in item 1034 and the new level.
            var config = RelicLevelConfigCategory.Instance.GetConfig(relic.ClassId, relic.Level + 1);
            role.CostItem(1034, config.Cost, "至宝升星");
            relic.SetLevel(config.Level);
            return ResponseUtil.Success;
        }
    }

    public class CMD_RELIC_USE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RELIC_USE;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            var id = args.QueryInt("id");
            // An id with no handler is rejected before the relic is fetched; arg reaches both
            // CheckUse and Use, while arg1 reaches only Use.
            var handler = SingleComponent<RelicComponent>.Instance.GetHandler(id);
            if (handler == null)
            {
                return ResponseUtil.CommonError(ErrType.Data_Error);
            }
            var times = args.QueryInt("times");
            var param = args.QueryInt("arg");
            var param1 = args.QueryInt("arg1");
            var relic = role.GetRelic(id);
            var error = handler.CheckUse(relic, times, param);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            var data = handler.Use(relic, times, param, param1);
            role.Player.UpdateRelic();
            return data ?? ResponseUtil.Success;
        }
    }

    public class CMD_RELIC_SHARE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RELIC_SHARE;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int id = args.QueryInt("id");
            //guard
            if (!RelicConfigCategory.Instance.Contains(id)) return ResponseUtil.CommonError(ErrType.Data_Error);
            // Sharing counts as chatting: the chat time limit applies, and LastChatTime is set
            // before the message is sent.
            var error = SingleComponent<ChatComponent>.Instance.CheckTimeLimit(role);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            role.LastChatTime = DateMgr.Game.Now;
            SendRelicChat(role, id);
            return ResponseUtil.Success;
        }

        static void SendRelicChat(Role role, int id)
        {
            var chat = new Chat
            {
                Channel = ChatChannel.World,
                Type = ChatType.ShareRelic,
                Payload = id
            };
            SingleComponent<ChatComponent>.Instance.SendChat(role, chat);
        }
    }

    public class CMD_RELIC_ACCU : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RELIC_ACCU;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            // Reduces drawCount to the draws in the current cycle, where each completed cycle
            // consumes max draws. Example: 130 total draws, max 50 and index 2 leave 30.
            int index = role.GetRecord(RecordType.RELIC_ACCU_INDEX);
            int drawCount = role.GetRecord(RecordType.RELIC_DRAW_COUNT);
            int accuRec = role.Profile.RelicDrawAccuRec;

            int max = RelicDrawAccuConfigCategory.Instance.GetMax().Count;
            drawCount -= max * index;
            var infos = new System.Collections.Generic.List<BonusInfo>();
            var keys = RelicDrawAccuConfigCategory.Instance.GetKeys();
            // Pays each tier above accuRec that drawCount has reached, raising accuRec as it goes.
            // Example: accuRec 10, drawCount 30 and tiers 10/20/30/50 pay 20 and 30 and leave
            // accuRec at 30.
            for (int i = 0; i < keys.Length; i++)
            {
                RelicDrawAccuConfig config = RelicDrawAccuConfigCategory.Instance.Get(keys[i]);
                var needCount = config.Count;
                if (accuRec < needCount && drawCount >= needCount)
                {
                    accuRec = needCount;
                    var aInfos = config.GetBonusInfos();
                    if (aInfos != null)
                        infos.AddRange(aInfos);
                }
            }

            // Nothing is saved when no tier paid; reaching the top tier resets accuRec to 0 and
            // bumps RELIC_ACCU_INDEX to start the next cycle.
            if (infos.Count > 0)
            {
                role.GiveBonus(infos, "至宝累抽");
                if (accuRec >= max)
                {
                    accuRec = 0;
                    role.AddRecord(RecordType.RELIC_ACCU_INDEX, 1);
                }
                role.Profile.RelicDrawAccuRec = accuRec;
            }
            return ResponseUtil.Success;
        }
    }

    public class CMD_RELIC_USE_ASS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RELIC_USE_ASS;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            // Only relic ids 50001 to 50004 are processed, and each only when it has a handler and
            // the role has that relic.
            var ids = new System.Collections.Generic.List<int>();
            ids.Add(50001);
            ids.Add(50002);
            ids.Add(50003);
            ids.Add(50004);
            foreach (var id in ids)
            {
                var handler = SingleComponent<RelicComponent>.Instance.GetHandler(id);
                if (handler != null)
                {
                    var relic = role.GetRelic(id);
                    if (relic != null)
                    {
                        int times = 1;
                        // Each use passes times 1 with the relic's OldValue1 and OldValue2 as
                        // parameters, repeating until CheckUse returns an error.
                        int param = relic.OldValue1;
                        int param1 = relic.OldValue2;
                        string error = null;

                        while (true)
                        {
                            error = handler.CheckUse(relic, times, param);
                            if (error == null)
                            {
                                handler.Use(relic, times, param, param1);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
            role.Player.UpdateRelic();
            // The ExportBonus result is returned under bonus.
            var bonus = role.ExportBonus();
            DData data = new DData();
            data.Set("bonus", bonus);
            return data;
        }
    }
}
