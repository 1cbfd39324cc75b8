/*
 * Skill trigger that fires when its own unit dies. Init marks the skill as a death trigger and
 * hooks the unit's OnDead event. Trigger always returns false, so the skill is only released from
 * that hook.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 死亡时触发
    /// </summary>
    public class DeadTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            data.SetDieTrigger(true);
            SubUnit subUnit = data.Unit;
            subUnit.OnDead += () =>
            {
                if (!BaseTrigger(data)) return;
                if (data.Config.SkillSite == SkillSite.Self && data.Config.SkillRequire > SkillRequire.None)
                {
                    if (!SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(data, subUnit)) return; //参战方和参战位置判断 
                }
                // With SkillReleasePos.Self the skill is released at the dying unit's position;
                // otherwise it uses the skill's computed position.
                data.ReleaseSkill(data.Config.SkillReleasePos == SkillReleasePos.Self ? subUnit.Position : data.GetPosition());
            };
        }
        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
