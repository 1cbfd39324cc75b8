/*
 * Polled condition that aims the skill at the position of the first selected target and passes
 * when that target exists. If none is found, manual casts still pass and use a fallback ground
 * position.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 自动找到攻击目标即触发
    /// </summary>
    public class TargetPosTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;

            data.GetReleaseData().Set("Position", data.GetPosition());
            bool isExist = false;
            LongArray units = data.Deployer.GetSelectTargets(data.ReleaseID);

            if (units != null)
            {
                if (units.Length > 0)
                {
                    SubUnit unit = data.BattleField.GetUnit(units[0]);
                    if (unit != null)
                    {
                        data.Deployer.LockSkillPos(unit.Position);
                        isExist = true;
                    }
                }
                // The selection array is always disposed here, since only a position is kept.
                units.Dispose();
            }

            if (!isExist && !isAuto)
            {
                isExist = true;
                Fix3 pos = Fix3.zero;
                // In the fallback, x and z stay zero. y is LandSkillY plus the map's battle height
                // and skill Y offset for this battle type.
                pos.y = GlobalConstant.LandSkillY + SingleComponent<MapComponent>.Instance.GetBattleHeight((int)data.BattleType)
                    + SingleComponent<MapComponent>.Instance.GetSkillYOffset(data.BattleType);
                data.Deployer.LockSkillPos(pos);
            }

            return isExist;
        }

    }
}
