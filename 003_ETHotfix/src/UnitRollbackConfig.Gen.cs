/*
 * Holds one row of unit rollback configuration: quality, force, four int-array lists, a flag and
 * three cost values. Every public getter calls Initialize before returning its backing field, so
 * the first read of any property loads all ten fields from the row's keyed values at once. Later
 * reads return the stored fields. The setters are protected, and in this class they are used only
 * by Initialize.
 */
using ETModel;

namespace ETHotfix
{
	public class UnitRollbackConfig : ETModel.IConfig
	{
		protected  int m_Quality;
        public int Quality { get { Initialize();return m_Quality; } protected set { m_Quality = value; } } 
		protected  UnitForce m_Force;
        public UnitForce Force { get { Initialize();return m_Force; } protected set { m_Force = value; } } 
		protected  int[] m_Self;
        public int[] Self { get { Initialize();return m_Self; } protected set { m_Self = value; } } 
		protected  int[] m_Race;
        public int[] Race { get { Initialize();return m_Race; } protected set { m_Race = value; } } 
		protected  int[] m_Any;
        public int[] Any { get { Initialize();return m_Any; } protected set { m_Any = value; } } 
		protected  bool m_RecordAny;
        public bool RecordAny { get { Initialize();return m_RecordAny; } protected set { m_RecordAny = value; } } 
		protected  int[] m_Appoint;
        public int[] Appoint { get { Initialize();return m_Appoint; } protected set { m_Appoint = value; } } 
		protected  int m_Dust;
        public int Dust { get { Initialize();return m_Dust; } protected set { m_Dust = value; } } 
		protected  int m_CostItem;
        public int CostItem { get { Initialize();return m_CostItem; } protected set { m_CostItem = value; } } 
		protected  int m_RollbackCost;
        public int RollbackCost { get { Initialize();return m_RollbackCost; } protected set { m_RollbackCost = value; } } 
        public UnitRollbackConfig()
        {
            // Turns off the bonus flag kept in the IConfig base for this row type.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Once m_Initialized is set, the Initialize call inside each getter returns false
            // straight away and queries nothing again.
            if (m_Initialized)
                return false;

            this.Quality = QueryInt("Quality");
            this.Force = QueryEnum<ETHotfix.UnitForce>("Force");
            this.Self = QueryIntArrayS("Self");
            this.Race = QueryIntArrayS("Race");
            this.Any = QueryIntArrayS("Any");
            this.RecordAny = QueryBoolean("RecordAny");
            this.Appoint = QueryIntArrayS("Appoint");
            this.Dust = QueryInt("Dust");
            this.CostItem = QueryInt("CostItem");
            this.RollbackCost = QueryInt("RollbackCost");


            // The base call comes after every field is assigned, and its result is what Initialize
            // returns.
            return base.Initialize();
        }
    }
}
