/*
 * Two extension methods on Player. FinishHandBook records a finished commander-handbook stage and
 * grants whatever the stage config lists: a slot unlock, a unit, a bonus item and a system unlock.
 * CheckMails posts each unlock-mail whose threshold the player now meets, walking them in
 * configured order.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        #region 指挥官手册

        /// <summary>
        /// 通关副本
        /// </summary>
        public static async ETTask FinishHandBook(this Player player, int id)
        {
            var config = HandBookDataConfigCategory.Instance.Get(id);
            // An unknown id returns before any progress is recorded.
            if (config == null) return;
            // Progress is stored before the rewards are granted.
            player.Profile.HandBookLevel = id;
            //2022.04.16 新服数据分析-新增
            TA.LogHandBook2(player, id);

            var animId = config.AnimId;
            var addUnit = config.AddUnit;
            var unlocKind = config.UnlockKind;
            // The slot is unlocked only when it is not already unlocked. The bond-slot check runs
            // only in that case.
            if (animId != 0 && !player.Profile.IsSlotUnlock(animId))
            {
                var config2 = UnitSlotConfigCategory.Instance.Get(animId);
                player.Role.SetSlotUnlock(config2, true); //人物插槽修改
                player.Profile.CheckSlotUnlock();//根据 人物插槽解锁信息 修改 人物羁绊槽解锁信息
            }

            if (addUnit != 0)
            {
                player.AddUnit(addUnit, "指挥官手册", 1);
            }
            if (config.RewordType2 == 1)
            {
                // The first two Value2 entries are passed as the bonus id and amount.
                player.GiveBonus(config.Value2[0], config.Value2[1], "指挥官手册", 0);
            }
            if (unlocKind != 0)
            {
                await player.UnlockSystem(unlocKind);
            }
        }
        #endregion

        #region 称号邮件

        // 强调玩家改变了属性的情况下使用
        // 敌人不需要使用此方法
        public static void CheckMails(this Player self, UnlockType unlockType)
        {
            // 碎片解锁了, 并且 Row3 玩家改变是关联了该玩家数据的类型
            var hit = MailConfigCategory.Instance.GetUnlockMails((int)unlockType);
            // A null list means no mail is tied to this unlock type.
            if (hit == null) return;

            string errorCode = null;
            for (int i = 0; i < hit.Count; i++)
            {
                var item = hit[i];
                bool isUnlock = SingleComponent<UnlockHelper>.Instance.CheckUnlock(self, unlockType, item.UnlockValue, ref errorCode);
                if (!isUnlock) break; // 配置已经按照解锁值从小到大排序的, 如果该值满足, 则后续值肯定也满足
                // A mail is posted only when SetRecord returns true for that mail id.
                if (self.SetRecord(RecordType.UnlockMail, item.Id, true))
                {
                    MailComponentSystem.Post(Mail.Personal.Import(item.Export()), self.Guid);
                }
            }
        }
        #endregion
    }
}
