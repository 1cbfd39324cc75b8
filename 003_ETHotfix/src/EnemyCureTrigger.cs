/*
 * Releases a skill whenever a unit of the opposing real camp is healed. Init adds this unit's
 * UnitId to a battle-wide CureSkillList and subscribes to the "Cure" event. Heals of units whose
 * UnitId is in that list are ignored. Every other accepted heal gets a fresh release record
 * carrying the healed unit's position and heal amount, and that record is deployed.
 */
using ETModel;
using Model;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 敌方治疗触发
    /// </summary>
    public class EnemyCureTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            // The list lives in BattleInfo.Other and is shared across the battle. It is created on
            // first use, and each UnitId is added only once.
            List<int> cureSkillList = data.BattleField.BattleInfo.Other.QueryIntList("CureSkillList");
            if (cureSkillList == null)
            {
                cureSkillList = new List<int>();
            }
            if (!cureSkillList.Contains(data.Unit.UnitId))
            {
                cureSkillList.Add(data.Unit.UnitId);
            }
            // EnemyCure_Type is an optional filter on the heal type; an empty value accepts every
            // heal.
            string typeLimit =  data.Other.QueryString("EnemyCure_Type");
            data.BattleField.BattleInfo.Other.Set("CureSkillList", cureSkillList);
            //订阅治疗事件
            data.Subscribe<long, int, string>("Cure", (long id, int cureValue, string cureType) =>
            {
                // CheckType returns true when this heal type must be ignored.
                if (CheckType(typeLimit, cureType)) return;  
                if (!BaseTrigger(data)) return;
                SubUnit unit = data.BattleField.GetUnit(id);
                if (unit != null && unit.RealCamp != data.Unit.RealCamp)
                {
                    List<int> cureSkillList = data.BattleField.BattleInfo.Other.QueryIntList("CureSkillList");
                    if (cureSkillList != null && cureSkillList.Contains(unit.UnitId))
                    {
                        return;
                    }
                    // One new id serves as both ids for the release record. CauseSkillDamage
                    // carries the heal amount, so a 300 heal deploys with 300.
                    long releaseIID = data.BattleField.IDGenerater.Get();
                    DData dataBean = data.Deployer.CreateReleaseData(releaseIID, releaseIID, null, null);
                    dataBean.Set("Position", unit.Position);
                    dataBean.SetInt("CauseSkillDamage", cureValue);
                    data.Deployer.DeploySkill(releaseIID);
                }
            });
        }

        /// <summary>
        /// 检查治疗类型是否符合限制
        /// </summary>
        private bool CheckType(string limit, string cureType)
        {
            // Returns true to reject a heal. With limit "Skill", only the types "None" and "Skill"
            // pass. With "Steal", only "Steal" passes. An empty or unknown limit accepts every
            // type.
            if (string.IsNullOrEmpty(limit)) return false; 
            switch (limit)
            {
                case "Skill":
                    if ((cureType == "None" || cureType == "Skill")==false) return true;
                    break;
                case "Steal":
                    if (cureType != "Steal") return true;
                    break;
                default:
                    return false;
            }
            return false;
        }


        /// <summary>
        /// Always false: this skill is only released through the Cure subscription.
        /// </summary>
        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }

}
