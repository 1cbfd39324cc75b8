/*
 * Polled condition that passes when the owner's current fight target, taken from FightComponent,
 * is within attack distance along the x axis. Manual casts always pass, and it fails when there is
 * no target.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 战斗状态攻击目标进入攻击范围触发
    /// </summary>
    public class FightTargetTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            if (!isAuto)
            {
                return true;
            }

            bool isEnter = false;// 目标是否进入施法距离

            long targetId = data.BattleField.FightComponent.GetEnemyUnitId(data.UnitIID);
            SubUnit target = data.BattleField.GetUnit(targetId);

            // Attack distance is TriggerValue when it is positive, otherwise the unit's AtkArea.
            Fix64 atkDis = data.Config.TriggerValue > 0 ? data.Config.TriggerValue : data.Unit.UnitData.AtkArea;

            
            if (target != null)
            {
                // A guarding target that has a castle is replaced by that castle. Castle units
                // pass at once. Close-range units add the absolute CurWidth, read after
                // GetMapLimit; other units add the castle's FullBodyWidth.
                if (target.IsGuard)
                {//防守时，当目标在基地范围内就允许攻击
                    SubUnit castle = target.Castle;
                    if (castle != null)
                    {
                        //基地建筑移动中，防守
                        if (data.Unit.UnitData.IsCastleUnit)//主城目标
                        {
                            return true;
                        }
                        target = target.Castle;//直接攻击基地
                        if (data.Unit.RefData.IsClose)
                        {
                            data.Unit.GetMapLimit(!target.IsRight, true, data.Unit.UnitData.Site == 1);
                            Fix64 leftWidth = data.Unit.UnitData.DisplayCfg.CurWidth;
                            if (leftWidth != 0)
                            {
                                atkDis += Fix64.Abs(leftWidth);
                            }
                        }
                        else
                        {
                            atkDis += target.FullBodyWidth;
                        }
                    }
                }

                Fix64 targetPos = target.Position.x;
                Fix64 selfPos = data.Unit.Position.x;           
              
                // Example: AtkArea 3, target BodyWidth 1, self at x 10 and target at x 14. The gap
                // of 4 is within 4, so it passes; with the target at 14.5 it fails.
                if (target.RefData.BodyWidth > 0)
                {
                    atkDis += target.RefData.BodyWidth;
                }              

                isEnter = Fix64.Abs(selfPos - targetPos) <= atkDis;
            }
            return isEnter;
        }
    }

}
