/*
 * Loads one row of the piece build table, holding a unit id, a quality, a probability weight and
 * an essence value. Like the other config rows, these are read lazily through Initialize on first
 * property access. PieceBuildGroup is a plain holder for the UI: Create sets an id and a unit
 * type, and Add appends id and rate pairs as DData entries in call order.
 */
using System.Collections.Generic;
using ETHotfix;
using ETModel;

namespace ETHotfix
{
    public class PieceBuildConfig : IConfig
    {
        protected int m_UnitId;
        protected int m_Quality;
        protected int m_Probability;
        protected int m_Essence;

        public int UnitId
        {
            get
            {
                this.Initialize();
                return m_UnitId;
            }
            protected set
            {
                m_UnitId = value;
            }
        }
        public int Quality
        {
            get
            {
                this.Initialize();
                return m_Quality;
            }
            protected set
            {
                m_Quality = value;
            }
        }
        public int Probability
        {
            get
            {
                this.Initialize();
                return m_Probability;
            }
            protected set
            {
                m_Probability = value;
            }
        }

        public int Essence
        {
            get
            {
                this.Initialize();
                return m_Essence;
            }
            protected set
            {
                m_Essence = value;
            }
        }

        public PieceBuildConfig()
        {
            this.m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Returns false without re-reading once the row is loaded. The four fields are written
            // through setters that do not call Initialize.
            if (m_Initialized) { return false; }

            this.UnitId = QueryInt("UnitId");
            this.Quality = QueryInt("Quality");
            this.Probability = QueryInt("Probability");
            this.Essence = QueryInt("Essence");
            return base.Initialize();
        }
    }

	/// <summary>
	/// 组合类型，用于UI界面显示概率
	/// </summary>
	public class PieceBuildGroup : IGroupData<DData>
	{
		public int Id { get; private set; }

		public UnitType UnitType { get; private set; }

        /// <summary>
        /// Filled only through Add; Datas hands out this same list, not a copy.
        /// </summary>
        private List<DData> m_Datas = new List<DData>();
		public List<DData> Datas { get {return m_Datas;} }
        public static PieceBuildGroup Create(int id, UnitType unitType)
        {
            return new PieceBuildGroup()
            {
                Id = id,
                UnitType = unitType,
            };
        }
        
        public void Add(int itemId, string rate)
        {
            // Each entry stores the item id under "id" and the already formatted rate text under
            // "rate".
            m_Datas.Add(new DData("id", itemId, "rate", rate));
        }

    }
}
