/*
 * Holds one draw-property row with two enum columns and an int array, all loaded together on first
 * access through the same Initialize guard as the other rows.
 */
using ETModel;

namespace ETHotfix
{
    public class DrawPropConfig : IConfig
    {
        protected DrawType m_Type;
        protected DrawPropType m_PropType;
        protected int[] m_Props;

        /// <summary>
        /// Type and PropType are parsed with QueryEnum, so each holds an enum value rather than a
        /// raw int.
        /// </summary>
        public DrawType Type { get { Initialize(); return m_Type; } protected set => m_Type = value; }
        public DrawPropType PropType { get { Initialize(); return m_PropType; } protected set => m_PropType = value; }
        public int[] Props { get { Initialize(); return m_Props; } protected set => m_Props = value; }

        /// <summary>
        /// No bonus columns, so the bonus flag is cleared.
        /// </summary>
        public DrawPropConfig() { m_HasBonus = false; }
        public override bool Initialize()
        {
            if (m_Initialized)
                return false;
            Type = QueryEnum<DrawType>("Type");
            PropType = QueryEnum<DrawPropType>("PropType");
            Props = QueryIntArrayS("Props");
            return base.Initialize();
        }
    }
}
