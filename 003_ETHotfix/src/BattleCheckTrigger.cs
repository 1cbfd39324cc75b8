/*
 * Fires a skill when a configured battle check event is raised, such as the start of a main skill,
 * a summon, a hero about to die or a named unit check. Init reads the event name from
 * "BattleCheckType" and subscribes one handler. Each handler runs PreCheck, which applies the base
 * checks, a use limit per interval, source and target checks, an optional low-HP limit and the
 * probability roll, and then calls TriggerSkill. Because the trigger keeps its own counters, it is
 * non-instant and hands out a fresh instance per skill through GetObj.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 战场检查触发
    /// </summary>
    public class BattleCheckTrigger: ATrigger
    {
        /// <summary>
        /// Skill bound in Init and used by every handler; it is cleared in Dispose.
        /// </summary>
        private SkillData m_SkillData;
        /// <summary>
        /// Number of uses in the current interval window, or over the whole battle when no interval
        /// is set.
        /// </summary>
        private int m_Count;//记录次数
        private int m_MaxCount;//最大次数
        /// <summary>
        /// Event name. For unit checks, it must also equal the key that comes with the event.
        /// </summary>
        private string m_CheckType;//检查类型
        private Fix64 m_Inteval;//间隔时间
        /// <summary>
        /// Index of the current interval window: the battle time divided by the interval, floored.
        /// </summary>
        private Fix64 m_IntevalTime;//当前累计时间
        
        public override bool IsInstant => false;

        public override ATrigger GetObj()
        {
            return new BattleCheckTrigger();
        }

        public override void Init(SkillData data)
        {
            m_SkillData = data;
            m_Count = 0;
            // A value of 0 or less means there is no use limit.
            m_MaxCount = data.Config.TriggerValue.int_value;
            m_CheckType = data.Other.QueryString("BattleCheckType", null);
            // Without a check type nothing is subscribed, so this trigger never fires the skill.
            if (string.IsNullOrEmpty(m_CheckType))
            {
                Log.Error($"{data.SkillID} 技能未配置检查时机点");
                return;
            }

            m_Inteval = data.Other.QueryFix64("BattleCheckInteval");
            if (m_Inteval > Fix64.zero)
            {
                // Starting window index, so the count resets only when a later window begins.
                m_IntevalTime = Fix64.Floor(m_SkillData.BattleField.FrameTimer.FixedTime / m_Inteval);
            }
            switch (m_CheckType)
            {
                case "BattleCheckStartMainSkill"://开始加载主动技能
                    data.Subscribe<SkillData>("BattleCheckStartMainSkill", OnStartMainSkill);
                    break;
                case "BattleCheckAfterSummon"://召唤单位之后
                    data.Subscribe<SkillData, SubUnit>("BattleCheckAfterSummon", OnAfterSummon);
                    break;
                case "BattleCheckBeforeHeroDie"://英雄死亡前
                    data.Subscribe<SubUnit, SubUnit>("BattleCheckBeforeHeroDie", OnBeforeHeroDie);
                    break;
                // Any other type listens to the shared unit check event, and OnBattleUnitCheck
                // filters it by key.
                default: //单位检查
                    data.Subscribe<SubUnit, SubUnit, string>("BattleUnitCheck", OnBattleUnitCheck);
                    break;
            }
        }

        public override void Dispose(SkillData data)
        {
            base.Dispose(data);
            m_SkillData = null;
            m_CheckType = null;
        }

        private bool PreCheck(SubUnit target, SubUnit from = null)
        {
            if (!BaseTrigger(m_SkillData))//常规检查
            {
                return false;
            }
            
            //检查时机刷新
            if (m_Inteval > Fix64.zero)
            {
                if (m_SkillData.BattleField?.FrameTimer != null)
                {
                    // Example: an interval of 5 at time 12 is window 2; at time 15 window 3 begins
                    // and the use count goes back to 0.
                    Fix64 floorTime = Fix64.Floor(m_SkillData.BattleField.FrameTimer.FixedTime / m_Inteval);
                    if (floorTime > m_IntevalTime)
                    {
                        m_IntevalTime = floorTime;
                        m_Count = 0;
                    }
                }
            }

            //调用次数检查
            if (m_MaxCount > 0 && m_Count >= m_MaxCount)//已经达到最大调用机器了;默认次数不处理，保持内聚性
            {
                return false;
            }

            // The source is checked against the site from "BattleCheckSite". The target must pass
            // the camp, config site and requirement checks.
            if (!CheckFromUnit(m_SkillData, from))//检查来源单位
            {
                return false;
            }
            if (!CheckToUnit(m_SkillData, target))//检查目标单位
            {
                return false;
            }
            
            // Example: a CheckLowHpLimit of 30 lets the skill fire only while the target's
            // HpPercent is below 0.3. The target cannot be null here, because CheckToUnit rejects
            // null.
            Fix64 clhLimit = m_SkillData.Other.QueryFix64("CheckLowHpLimit");
            if (clhLimit > Fix64.zero && target.HpPercent >= clhLimit / Fix64.hundred)
            {
                return false;
            }

            // The roll comes last, so a failed earlier check does not advance the miss counter.
            if (!CheckProp(m_SkillData)) //概率条件不达标
            {
                return false;
            }
            
            // A successful pass uses one charge; when the limit is reached, the release data is
            // marked "Disable".
            if (m_MaxCount > 0)
            {
                ++m_Count;
                if (m_Count >= m_MaxCount)
                {
                    m_SkillData.GetReleaseData().SetBoolean("Disable", true);
                }
            }

            return true;
        }

        //触发技能
        private void TriggerSkill(SubUnit unit, SubUnit triggerUnit = null, SubUnit otherUnit = null)
        {
            // When there is no trigger unit, the skill simply locks onto the unit and releases at
            // its position.
            if (triggerUnit == null)
            {
                m_SkillData.Deployer.LockTarget(unit);
                m_SkillData.ReleaseSkill(unit.Position);
            }
            else
            {
                // Otherwise a new release is built step by step: the time is reset, a fresh id is
                // taken, and the trigger and other unit ids are stored for later checks. The
                // position is forced to the checked unit before the skill is deployed.
                m_SkillData.ResetTime(0);
                var releaseID = m_SkillData.BattleField.IDGenerater.Get();
                var releaseData = m_SkillData.Deployer.CreateReleaseData(releaseID, 0, unit);
                releaseData.SetLong("CheckTriggerId", triggerUnit.Id);//用来特殊判断的
                if (otherUnit != null)
                {
                    releaseData.SetLong("CheckTargetId", otherUnit.Id);//暂时没用到;用来特殊判断的
                }

                releaseData.Set("Position", unit.Position);//强制使用检测单位位置
                m_SkillData.Deployer.DeploySkill(releaseID, true);
            }
        }

        //开始加载主动技能才调用
        private void OnStartMainSkill(SkillData skillData)
        {
            SubUnit unit = skillData.Unit;
            if (!PreCheck(unit))
            {
                return;
            }

            // The unit starting its main skill is both the target and the trigger unit.
            TriggerSkill(unit, unit);
        }

        //召唤后
        private void OnAfterSummon(SkillData skillData, SubUnit unit)
        {
            if (!PreCheck(unit, skillData.Unit))
            {
                return;
            }

            // The summoned unit is the target, and the summoner is both the source and the trigger
            // unit.
            TriggerSkill(unit, skillData.Unit);
        }
        
        //英雄死亡前
        private void OnBeforeHeroDie(SubUnit fromUnit, SubUnit unit)
        {
            if (!PreCheck(unit, fromUnit))
            {
                return;
            }

            TriggerSkill(unit, fromUnit);
        }

        /// <summary>
        /// 单位 检查
        /// </summary>
        private void OnBattleUnitCheck(SubUnit fromUnit, SubUnit toUnit, string key)
        {
            // Every unit check event reaches all subscribers, so only the configured key is
            // handled.
            if (key != m_CheckType)
            {
                return;
            }

            bool isEnemy = m_SkillData.Config.IsEnemy;
            SubUnit triggerUnit = null;
            SubUnit otherUnit = null;
            // For hit keys the hit unit is the trigger, and an enemy-facing skill swaps the pair
            // so the attacker becomes the target. For other keys the acting unit is the trigger,
            // and an ally-facing skill swaps the pair so the acting unit becomes the target.
            if (key == "Check_Hited" || key == "Check_AnyHited" || key == "Check_PreHeroSkillHited")
            {
                triggerUnit = toUnit;
                otherUnit = fromUnit;
                if (isEnemy)
                {
                    (fromUnit, toUnit) = (toUnit, fromUnit);
                }
            }
            else
            {
                triggerUnit = fromUnit;
                otherUnit = toUnit;
                if (!isEnemy)
                {
                    (fromUnit, toUnit) = (toUnit, fromUnit);
                }
            }

            // The trigger unit must be on the skill owner's team; a null trigger unit ends the
            // check.
            if (!CheckTriggerUnitCamp(m_SkillData, triggerUnit))
            {
                return;
            }
            //不管积累类型是从哪里来的，从哪里造成的，判断的目标都是this.Unit,按这个常规来判断即可
            if (!PreCheck(toUnit, fromUnit))//除非判断的条件为toUnit的某一个属性，或者是eq-23在toUnit身上做判断，否则都是判断的this.Unit属性
            {
                return;
            }

            TriggerSkill(toUnit, triggerUnit, otherUnit);
        }

        /// <summary>
        /// Never fires from polling; only the subscribed handlers release the skill.
        /// </summary>
        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
