/*
 * On/off skill driven by team health. On each UpdateTotalHp message for a team that passes
 * CheckCamp, it compares the team's current/max Hp ratio with TriggerValue percent, as "above" or
 * "below" depending on IsHighLimit. A flag in the owner's BattleData, keyed by the skill id
 * string, records whether the condition is active. The skill is released with TriggerSkillAdd true
 * when the condition starts and with TriggerSkillAdd false when it ends. Each change is logged.
 */
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 队伍总血量大于阈值
    /// </summary>
    public class TotalHpLimitTrigger : CommonTrigger
    {
        public override bool IsInstant => false;

        /// <summary>
        /// Stored by Init for the message handler; GetObj gives each skill its own instance.
        /// </summary>
        private SkillData m_SkillData;

        private TeamData m_TeamData;

        public override ATrigger GetObj()
        {
            return new TotalHpLimitTrigger();
        }

        public override void Init(SkillData data)
        {
            m_SkillData = data;
            m_TeamData = data.Unit.TeamData;
            //监听队伍总血量变更事件
            data.Subscribe<TeamData>(MsgEvent.UpdateTotalHp.EventName(), OnUpdateTotalHp);   
        }


        private void OnUpdateTotalHp(TeamData teamData)
        {
            if (!m_SkillData.CheckCamp(teamData)) return;
            Fix64 triggerHpPercent = m_SkillData.Config.TriggerValue / Fix64.hundred;
            BattleData bsData = m_SkillData.Unit.BattleData;
            bool isHighLimit = m_SkillData.Other.QueryBoolean("IsHighLimit");//是否高于
             
            
            string skillFlag = SingleComponent<BattleValueComponent>.Instance.Int2Str(m_SkillData.SkillID);
            (long curHp, long maxHp) danger = teamData.GetHp();
            long curHp = danger.curHp;
            long maxHp = danger.maxHp;
            // Teams with no max Hp are skipped, which also keeps the ratio from dividing by zero.
            if(maxHp <= 0)
            {
                return;
            }
            if (!BaseTrigger(m_SkillData)) return;
            // Example: 400 of 1000 gives 0.4. With TriggerValue 50 in "below" mode, the condition
            // holds.
            Fix64 selfHpPerCent = Fix64.New(curHp *1f / maxHp);//小数百分比（范围0-1）
            bool isTriggerValue = false;
            if (isHighLimit)
            {//血量高于          
                isTriggerValue = selfHpPerCent >= triggerHpPercent;
            }
            else
            {//血量低于            
                isTriggerValue = selfHpPerCent <= triggerHpPercent;
            }
            // A flag above zero means the condition is already active, so repeated updates on the
            // same side do nothing. Example in "below" mode with TriggerValue 50: a ratio of 0.4
            // releases with add true, 0.3 does nothing, and 0.6 releases with add false.
            Fix64 value = bsData.QueryFix64(skillFlag);
            if (isTriggerValue)
            {
                if (value <= Fix64.zero)
                {
                    bsData.SetOther(skillFlag, Fix64.one);
                    bsData.SetBoolean("TriggerSkillAdd", true);
                    m_SkillData.ReleaseSkill();
                    m_SkillData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(m_SkillData.Unit.UnitId)}] 队伍总血量满足[{triggerHpPercent.Format(4, false)}%]: 当前比例{selfHpPerCent.Format(4, false)}%, 释放技能", m_SkillData.Unit.IsEnemy);
                }
            }
            else
            {
                if (value > Fix64.zero)
                {
                    bsData.SetOther(skillFlag, Fix64.zero);
                    bsData.SetBoolean("TriggerSkillAdd", false);
                     m_SkillData.ReleaseSkill();
                    m_SkillData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(m_SkillData.Unit.UnitId)}] 队伍总血量不满足[{triggerHpPercent.Format(4, false)}%]: 当前比例{selfHpPerCent.Format(4, false)}%, 释放技能", m_SkillData.Unit.IsEnemy);
                }
            }

        }

        /// <summary>
        /// Always false: release only comes from the UpdateTotalHp subscription.
        /// </summary>
        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
