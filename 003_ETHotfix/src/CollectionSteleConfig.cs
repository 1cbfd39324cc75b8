using NLog;

namespace ETHotfix
{
	/// <summary>
	/// A row holding only UnlockNum, read lazily on first access.
	/// </summary>
	public class CollectionSteleConfig : ETModel.IConfig
	{
		protected int m_UnlockNum;
		
		public int UnlockNum
		{
			get
			{
				Initialize();
				return m_UnlockNum;
			}
			protected set
			{
				m_UnlockNum = value;
			}
		}
		

		public CollectionSteleConfig()
		{
			m_HasBonus = false;
		}
	
		/// <summary>
		/// Later calls return false without re-reading the column.
		/// </summary>
		public override bool Initialize()
	    {
	        if (m_Initialized)
	        {
	            return false;
	        }

			UnlockNum = QueryInt("UnlockNum");
            return base.Initialize();
	    }

	}
}
