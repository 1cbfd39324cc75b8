/*
 * Attaches itself to the unit as its bar component and always adds life and skill components to
 * the unit's logic. A bar is shown only in non-local battles, for units that are not battle
 * castles, armies or armour and whose race is below OtherEnemy. For such units, OnStartBattle runs
 * at once if the battle is already under way and is otherwise subscribed to StartBattle. The bar
 * methods have empty bodies.
 */
using ETModel;
using Demo;

namespace ETHotfix
{
    [HideInHierarchy]
    public class UnitBarComponent : BattleComponent
    {
        private SubUnit m_Unit;

        protected override void OnAwake()
        {
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_Unit.BarComponent = this;
            
            bool isShowBar = m_Unit.BattleType != BattleType.Local
                && !m_Unit.UnitData.IsBattleCastle
                && !m_Unit.UnitData.IsArmy
                && !m_Unit.UnitData.IsArmor
                && m_Unit.RefData.UnitRace < UnitRace.OtherEnemy;

            // These are added before the visibility check, so units without a bar still get life
            // and skill components.
            m_Unit.Logic.AddComponent<UnitLifeComponent>();
            m_Unit.Logic.AddComponent<UnitSkillComponent>();
            if (!isShowBar) return;
            if (m_Unit.BattleType != BattleType.Local && m_Unit.BattleField.InBattle)
            {
                OnStartBattle();
            }
            else
            {
                BattleMsgExtend.Subscribe(this, BattleEvent.StartBattle, OnStartBattle);
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Clears the back-reference set in OnAwake so the unit no longer points at a disposed
            // component.
            m_Unit.BarComponent = null;
            m_Unit = null;
        }

        private void OnStartBattle()
        {
        }

        public void ShowBar(bool isShow)
        {
        }

        public void RefreshBarPos()
        {
        }

        public void SetOtherBar(int type, float percent = -1)
        {
        }

        public void RefreshOther(float percent, bool isMove = true)
        {
            
        }

        public void SetOtherState(bool isShow)
        {
        }

        public void PlayGuide(Fix64 time)
        {
        }

        public void PlayGuideFail()
        {
        }

        public void SetGuideState(bool isShow)
        {
        }
    }
}
