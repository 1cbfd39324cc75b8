/*
 * Holds a UnitPictureSortConfig entry with two integer columns. Each getter calls Initialize
 * before returning its field, so both columns are read on the first access.
 */
namespace ETHotfix
{
	public class UnitPictureSortConfig : ETModel.IConfig
	{
		protected int m_Sort1;
		protected int m_Sort2;

		public int Sort1
		{
			get
			{
				Initialize();
				return m_Sort1;
			}
			protected set
			{
				m_Sort1 = value;
			}
		}
		public int Sort2
		{
			get
			{
				Initialize();
				return m_Sort2;
			}
			protected set
			{
				m_Sort2 = value;
			}
		}

		public UnitPictureSortConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false once m_Initialized is set. Otherwise it reads both columns and returns the
		/// result of base.Initialize.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized)
			{
				return false;
			}

			Sort1 = QueryInt("Sort1");
			Sort2 = QueryInt("Sort2");

			return base.Initialize();
		}
	}
}
