/*
 * Gives a component a cached reference to its parent BaseUnit, set on awake.
 */
using ETModel;


namespace ETHotfix
{
    public class BasicUnit : BattleComponent
    {
        protected BaseUnit m_Unit;

        public BaseUnit Unit => m_Unit;
        
        protected override void OnAwake()
        {
            m_Unit = GetParent<BaseUnit>();
        }
    }
}
