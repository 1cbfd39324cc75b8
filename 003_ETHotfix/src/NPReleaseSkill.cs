/*
 * A behavior-tree effect node that makes a chosen unit cast one of its own skills when the node
 * runs. Execute reads the skill data and position of the current release from the battlefield,
 * uses CustomTarget to pick the unit that owns the skill, and looks that skill up by SkillId. With
 * no lock target it casts directly, optionally at a position chosen by CustomSkillPos. With a lock
 * target it creates a new release record under a freshly generated id, stores the position there
 * and deploys it.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("4_效果/释放技能")]
    public class NPReleaseSkill : NPImpactData
    {
        /// <summary>
        /// A value of zero or below makes Execute return true at once without casting anything.
        /// </summary>
        [CustomLabel("技能ID")]
        public int SkillId;
        [Popup(new int[] { 0, 1, 4, 5, 2, 3, 6 }, new string[] { "默认位置", "自己位置", "自己头顶位置", "自己中心位置", "当前目标位置", "锁定目标位置", "技能释放位置" })]
        [CustomLabel("技能释放位置")]
        public int CustomSkillPos;
        [Popup(new int[] { 0, 1, 2, 3, 4, 5 }, new string[] { "无", "自己", "目标", "技能来源单位", "召唤者", "召唤者目标" })]
        [CustomLabel("技能锁定目标")]
        public int CustomSkillTarget;
        [Popup(new int[] { 1, 2, 3, 4, 5 }, new string[] { "自己", "目标", "技能来源单位", "召唤者", "指定目标队伍中单位" })]
        [CustomLabel("技能拥有单位")]
        public int CustomTarget = (int)SkillTargetType.Target;
        [Conditional("GetIsSpecify", BoolTest.ShowIfTrue)]
        [CustomLabel("指定目标ID")]
        public int SpecifyId;
        [CustomLabel("是否释放者")]
        public bool IsSelf;
        
        public bool GetIsSpecify => this.CustomTarget == (int)SkillTargetType.Specify;

        protected override void OnInit()
        {
            // The editor flag is copied into the base class's IsSelfTarget when the node is
            // initialised.
            this.IsSelfTarget = this.IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // SkillId is checked before UnAvailable, so a node with no skill set reports success
            // even when it is unavailable. An unavailable node with a skill is the only case that
            // returns false.
            if(SkillId <= 0) return true;
            if(UnAvailable) return false;
            ETRuntimeTree runtimeTree = this.OwnerRuntimeTree as ETRuntimeTree;
            // The release record for releaseID supplies both the originating SkillData and the
            // stored "Position" used by the Skill location option.
            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            Fix3 pos =  releaseData.Query<Fix3>("Position");

            // Any CustomTarget value without its own case leaves the incoming target as the skill
            // owner.
            SubUnit skillTarget = target;
            switch (this.CustomTarget)
            {
                case (int)SkillTargetType.Self:
                    skillTarget = runtimeTree.SubUnit;
                    break;
                case (int)SkillTargetType.NPC:
                    skillTarget = battleField.BattleUnit.Get(skillData.GetReleaseData().QueryLong("FromUnitId"));
                    break;
                case (int)SkillTargetType.Summoner:
                    // This resolves to the master only when the target is a summon. Otherwise it
                    // is null, and the check below ends the node.
                    skillTarget = target != null && target.IsSummon ? battleField.BattleUnit.Get(target.MasterID) : null;
                    break;
                case (int)SkillTargetType.Specify:
                    skillTarget = target?.TeamData.GetSubUnitByUnitId(this.SpecifyId);
                    break;
            }

            // A missing, dead or skill-less owner counts as success, so the tree carries on.
            if(skillTarget == null || skillTarget.IsDie || skillTarget.SkillComponent == null) return true;
            SkillData outSkillData = skillTarget.SkillComponent.GetSkillData(this.SkillId);
            // If the owner lacks SkillId, nothing is cast, but the node still returns true.
            if(outSkillData != null)
            {
                // In the unlocked branch, a CustomSkillPos value with no case below is passed on
                // unchanged as DefaultFix3.
                Fix3 position = GlobalConstant.DefaultFix3;
                if(this.CustomSkillTarget == (int)SkillLocationType.None)
                {
                    if(this.CustomSkillPos == (int)SkillLocationType.Default)
                    {
                        // The Default location calls the overload that takes no position and
                        // leaves placement to the skill.
                        outSkillData.ReleaseSkill();
                    }
                    else
                    {
                        switch(this.CustomSkillPos)
                        {
                            case (int)SkillLocationType.Self:
                                position = runtimeTree.SubUnit.Position;
                                break;
                            case (int)SkillLocationType.Head:
                                position = runtimeTree.SubUnit.HeadPos;
                                break;
                            case (int)SkillLocationType.Center:
                                position = runtimeTree.SubUnit.CenterPos;
                                break;
                            case (int)SkillLocationType.Target:
                                position = target.Position;
                                break;
                            case (int)SkillLocationType.Skill:
                                position = pos;
                                break;
                        }
                        outSkillData.ReleaseSkill(position);
                    }
                }
                else
                {
                    // The locked branch sends the cast through the skill's deployer with an
                    // explicit target instead of calling ReleaseSkill.
                    SubUnit lockTarget = null;
                    switch (this.CustomSkillTarget)
                    {
                        case (int)SkillTargetType.Self:
                            lockTarget = runtimeTree.SubUnit;
                            break;
                        case (int)SkillTargetType.Target:
                            lockTarget = target;
                            break;
                        case (int)SkillTargetType.NPC:
                            lockTarget = battleField.BattleUnit.Get(skillData.GetReleaseData().QueryLong("FromUnitId"));
                            break;
                        case (int)SkillTargetType.Summoner:
                            lockTarget = target != null && target.IsSummon ? battleField.BattleUnit.Get(target.MasterID) : null;
                            break;
                        case (int)SkillTargetType.Target2:
                            // This takes the enemy unit found for the summoner's master id. A
                            // target that is not a summon yields null.
                            lockTarget = target != null && target.IsSummon ? battleField.FightComponent.GetEnemyUnit(target.MasterID) : null;
                            break;
                    }

                    // An unresolved lock target skips the cast and still reports success.
                    if(lockTarget == null) return true;
                    switch(this.CustomSkillPos)
                    {
                        case (int)SkillLocationType.Self:
                            position = runtimeTree.SubUnit.Position;
                            break;
                        case (int)SkillLocationType.Head:
                            position = runtimeTree.SubUnit.HeadPos;
                            break;
                        case (int)SkillLocationType.Center:
                            position = runtimeTree.SubUnit.CenterPos;
                            break;
                        case (int)SkillLocationType.Target:
                            position = target.Position;
                            break;
                        case (int)SkillLocationType.Target2:
                            position = lockTarget.Position;
                            break;
                        case (int)SkillLocationType.Skill:
                            position = pos;
                            break;
                        default:
                            // Any other location value uses the skill's own GetPosition.
                            position = outSkillData.GetPosition();
                            break;
                    }
                    
                    long id = battleField.IDGenerater.Get();
                    // The new id serves as both id arguments. "Position" is written to the new
                    // record before DeploySkill is called with that same id.
                    DData outReleaseData = outSkillData.Deployer.CreateReleaseData(id, id, lockTarget);
                    outReleaseData.Set("Position", position);
                    outSkillData.Deployer.DeploySkill(id, true);
                }
            }
            // Every path that gets past the availability check ends here or in an earlier true.
            return true;
        }
    }
}
