/*
 * Chooses what the unit should walk toward and arms UnitMoveComponent; it moves nothing itself.
 * Outside View battles, it runs on each battle frame update and does nothing unless the battle is
 * on, the unit is alive, has positive RefData speed, is able to move, is not under custom AI and
 * is neither attacking nor mid-step. A unit outside the field is sent back with target 0.
 * Otherwise it chases the enemy chosen by FightComponent or goes Idle when there is none.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 单位寻路组件 没有移动功能 可以单独关闭 比如单位移动到战场外可以关闭组件等待战斗结束
    /// </summary>
    [HideInHierarchy]
    public class UnitPathComponent:BattleComponent
    {
        /// <summary>
        /// Id of the enemy last handed to the move component; 0 until one is found.
        /// </summary>
        public long TargetId;

        private SubUnit m_Unit;
        protected override void OnAwake()
        {
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            TargetId = 0;

            if (m_Unit.BattleType != Model.BattleType.View)
            {
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate += OnBattleUpdate;
            }
        }

        /// <summary>
        /// Unsubscribes under the same View check used in OnAwake, before the base dispose and
        /// clearing the unit.
        /// </summary>
        protected override void OnDisposed()
        {
            if (m_Unit.BattleType != Model.BattleType.View)
            {
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate -= OnBattleUpdate;
            }
            base.OnDisposed();

            m_Unit = null;
        }

        //实现战斗外战斗内外更新
        public void OnBattleUpdate()
        {
            if (!m_Unit.BattleField.InBattle || m_Unit.IsDie)
            {
                return;
            }

            if (m_Unit.RefData.Speed <= 0)
            {
                return;
            }

            if (m_Unit.InCustomAI)
            {
                return;
            }

            if (m_Unit.IsUnAbleMove)
            {
                return;
            }

            // Waiting for IsMoving to clear means a new target is picked only between steps.
            if (m_Unit.UnitState == UnitState.Attack || m_Unit.MoveComponent.IsMoving)
            {
                return;
            }

            if (m_Unit.BattleField.OutBattleField(m_Unit.Position, m_Unit.FullBodyWidth))
            {
                //走向自己的战场区域
                m_Unit.MoveComponent.SetMoveTarget(0, m_Unit.UnitData.Speed);
                return;
            }

            var myTarget = BattleField.FightComponent.GetEnemyUnit(m_Unit.Id, false);

            // With no living enemy, a running unit goes Idle, except in Explore battles where its
            // state is left alone.
            if (myTarget == null || myTarget.IsDie)
            {
                if (m_Unit.UnitState == UnitState.Run &&
                    BattleField.BattleType != BattleType.Explore)
                {
                    m_Unit.SetUnitState(UnitState.Idle);
                }

                return;
            }

            TargetId = myTarget.Id;
            
            // Re-arms the move with the unit's base speed, overwriting any value set earlier.
            m_Unit.MoveComponent.SetMoveTarget(TargetId, m_Unit.UnitData.Speed);
        }
    }
}
