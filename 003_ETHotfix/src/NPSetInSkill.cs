/*
 * Sets or clears the "InSkill" flag on the main release record that this release's "MainIID"
 * points to, and calls the skill component's SetInSkill only when the flag actually changes. It
 * returns true in every path, including when the main release is missing.
 */
using NPBehave;
using System;
using ETModel;

namespace ETHotfix
{
    [NodeMenuLabel("6_数据/设置处于技能状态")]
    [Serializable]
    public class NPSetInSkill : NPImpactData
    {
        [CustomLabel("是否设置（技能状态无法攻击，移动）")]
        public bool IsSet = false;

        public override bool IsArray => true;

        public async override ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            DData skillData = battleField.SkillRelease.Get(releaseID);
            SkillData skill = skillData.Query<SkillData>("SkillData");
            long mId = skillData.QueryLong("MainIID");
            DData mData = battleField.SkillRelease.Get(mId);
            // With no main release record, nothing is changed and the node still returns true.
            if (mData == null) return true;
            bool inSkillState = mData.QueryBoolean("InSkill");
            if (IsSet)
            {
                // Acting only on a change keeps a repeated set from calling SetInSkill again.
                if (!inSkillState)
                {
                    skill.SkillComponent?.SetInSkill(true);
                    mData.SetBoolean("InSkill", true);
                }
            }
            else
            {
                if (inSkillState)
                {
                    skill.SkillComponent?.SetInSkill(false);
                    // Clearing also resets the attack times recorded for this release id, not for
                    // the main release.
                    skill.ClearAtkTime(releaseID);
                    // The reset is written to the main release read above.
                    mData.SetBoolean("InSkill", false);
                }
            }
            return true;
        }
    }
}
