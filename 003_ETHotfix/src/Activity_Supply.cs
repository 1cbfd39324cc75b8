/*
 * Handles gift packs, a promotion whose entries are paid only under the VIP flag. An entry can be
 * optional, in which case the player's payload picks one box from the box group named by its first
 * bonus. On expiry, a VIP holder is mailed every configured entry from the first one not yet
 * VIP-claimed up to the highest number. A non-VIP role gets nothing.
 */
using ETModel;

namespace ETHotfix
{
    // 礼包
    public class Activity_Supply : Activity_Promotio
    {
        public override string DoBonus(Role role, int no)
        {
            // The direct claim by number grants nothing and returns an empty string, which
            // IsNullOrEmpty checks treat the same as success.
            return string.Empty;
        }

        public override void DoBonus(Role role, Activity activity, ActivityConfig config, int payload = 0)
        {
            // The entry is flagged before the grant, so an optional entry whose payload matches no
            // box is still marked claimed and logged.
            activity.SetVipBonused(config.No, true);
            if ((activity as ActivitySupply).IsOptional(config))
            {
                int classId = config.GetFirstBonus().ClassId;
                var boxConfig = BoxConfigCategory.Instance.GetConfig(classId, payload);
                if (boxConfig != null)
                    role.GiveBonus(boxConfig.ClassId, boxConfig.Amount, Name, 0);
            }
            else
            {
                role.GiveBonus(config.GetBonusInfos(), Name);
            }
            LogToDB(role, activity, config.No, false, true);
        }

        protected override void DoExpiredBonus(Role role, Activity activity, bool expired = true)
        {
            ActivitySupply _activity = activity as ActivitySupply;
            if (_activity.IsVip)
            {
                // 过期送VIP
                int from = _activity.FirstUnBonusVip();
                // A result of 0 or less skips the payout.
                if (from > 0)
                {
                    var configs = activity.GetConfigs();
                    var maxNo = activity.GetMaxNo();
                    BonusInfos bonusInfos = BonusInfos.Create();
                    // Gaps in the numbering are skipped by the TryGetValue check.
                    for (int i = from; i <= maxNo; i++)
                    {
                        if (configs.TryGetValue(i, out ActivityConfig config))
                        {
                            activity.SetVipBonused(i, true);
                            if (_activity.IsOptional(config))
                            {
                                BoxGroupConfig boxGroupConfig = BoxConfigCategory.Instance.GetConfig(config.GetFirstBonus().ClassId);
                                if (boxGroupConfig != null)
                                {
                                    // With no player choice on expiry, the first box of the group
                                    // is granted.
                                    BoxConfig boxConfig = boxGroupConfig.GetFirst();
                                    bonusInfos.AddToClass(boxConfig.ClassId, boxConfig.Amount);
                                }
                            }
                            else
                            {
                                bonusInfos.Add(config.GetBonusInfos());
                            }
                        }
                    }
                    if (!bonusInfos.IsEmpty)
                    {
                        SendBonus(role, bonusInfos.Export(), expired);
                        LogToDB(role, activity, 0, true, true);
                    }
                }
            }
        }
    }
}
