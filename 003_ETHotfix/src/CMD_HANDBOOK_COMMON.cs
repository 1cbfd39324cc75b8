/*
 * Three handbook commands. 6303 claims every finished, unclaimed task reward for a handbook stage,
 * and 6304 raises the player's handbook level by one when that stage's tasks are complete. 6305
 * grants a second handbook's bonus once all its tasks are complete. Claims are kept in the
 * E_HANDBOOK_TASK record and in the Profile handbook-2 flags, so repeated requests give nothing
 * further.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 指挥官任务
    /// </summary>
    public class CMD_BOOK_TASKWORK : RoleCommand
    {
        /// <summary> 协议数据 </summary>
        public override ushort GetMsgID() { return 6303; }

        //处理协议数据
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("id", 0);
            // An unknown id returns CommonError with an empty text id.
            if (HandBookDataConfigCategory.Instance.Get(id) == null) return ResponseUtil.CommonError("");
            Role role = player.Role;
            foreach (var task in HandBookTaskConfigCategory.Instance.GetRewords(player, id))
            {
                // Tasks that are already recorded or not yet complete are skipped without error,
                // so the call returns Success even when nothing was claimed.
                if (!role.HasRecord((int)PlayerRecord.E_HANDBOOK_TASK, task.Id) && task.IsComplete(role))
                {
                    role.SetRecord((int)PlayerRecord.E_HANDBOOK_TASK, task.Id, true);
                    role.GiveBonus(task.GetBonusInfos(), "指挥官手册任务", 0);
                    //TA日志
                    TA.LogHandBook(player, id, task.Id);
                }
            }
            return ResponseUtil.Success;
        }
    }
    /// <summary>
    /// 升级指挥官手册阶级
    /// </summary>
    public class CMD_BOOK_UPDATE : RoleCommand
    {
        /// <summary> 协议数据 </summary>
        public override ushort GetMsgID() { return 6304; }

        //处理协议数据
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("id", 0);
            if (HandBookDataConfigCategory.Instance.Get(id) == null) return ResponseUtil.CommonError("");
            // Only the next level is accepted: at HandBookLevel 3 only id 4 passes, so levels
            // cannot be skipped or repeated.
            if (player.Profile.HandBookLevel + 1 != id) return ResponseUtil.CommonError("");
            if (!HandBookTaskConfigCategory.Instance.IsComplete(player.Role, id)) return ResponseUtil.CommonError("");
            // FinishHandBook is awaited, so its work finishes before Success is returned.
            await player.FinishHandBook(id);
            return ResponseUtil.Success;
        }
    }

    /// <summary>
    /// 玩法手册任务解锁
    /// </summary>
    public class BOOK_UNLOCKTASK : RoleCommand
    {
        /// <summary> 协议数据 </summary>
        public override ushort GetMsgID() { return 6305; }

        //处理协议数据
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("id", 0);
            HandBookDataConfig2 handBook2 = HandBookDataConfig2Category.Instance.Get(id); 
            if (handBook2==null) return ResponseUtil.CommonError("");
            foreach (var task in handBook2.GetTaskConfigs())
            {
                // Completion is checked before the claimed flag, so a set that was claimed but is
                // now unfinished reports Task_NotFinish.
                if(!task.IsComplete(player.Role))
                    return ResponseUtil.CommonError(TextID.Task_NotFinish);
            }
            if (player.Profile.CheckHandBook2Flags(handBook2.Id))
                return ResponseUtil.CommonError(TextID.Activity_Bonused);

            // The flag is set before the bonus is given, so a repeated request stops at the
            // Activity_Bonused check.
            player.Profile.SetHandBook2Flags(handBook2.Id, true);
            player.GiveBonus(handBook2.GetBonusInfos(), "玩法手册", 0);
            return ResponseUtil.Success;
        }
    }
}
