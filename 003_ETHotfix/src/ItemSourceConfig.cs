/*
 * Holds one row listing an item's source ids and recommended ids as int arrays, read lazily by
 * Initialize on the first property access.
 */
using ETModel;

namespace ETHotfix
{
	public class ItemSourceConfig : IConfig
	{
		public const int Unit = 100;
		
		public const int Artifact = 200;
	
		protected int[] m_Sources;

		public int[] Sources
		{
			get { Initialize(); return m_Sources; }
			protected set { m_Sources = value; }
		}

		protected int[] m_Recommend;

		public int[] Recommend
		{
			get { Initialize(); return m_Recommend; }
			protected set { m_Recommend = value; }
		}

		/// <summary>
		/// Rows of this table clear the inherited m_HasBonus flag.
		/// </summary>
		public ItemSourceConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
				return false;

			Sources = QueryIntArrayS("Sources");
			Recommend = QueryIntArrayS("Recommend");
			return base.Initialize();
		}
	}
}
