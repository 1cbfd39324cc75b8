/*
 * Row of Theme/ThemeNationalDayDrawConfig that also implements IThemePresentDrawConfig and exposes
 * No, DrawItem and DrawNum. Getters trigger Initialize, which reads the three int columns unless
 * m_Initialized is already true.
 */
using ETModel;
namespace ETHotfix
{
	public class ThemeNationalDayDrawConfig : ThemeConfig, IThemePresentDrawConfig
	{
		protected int m_No;
		public override int No
		{
			get 
			{ 
				Initialize();
				return m_No; 
			}
			protected set
			{
				m_No = value;
			}
		}

		protected int m_DrawItem;
		public int DrawItem
		{
			get 
			{ 
				Initialize();
				return m_DrawItem; 
			}
			protected set
			{
				m_DrawItem = value;
			}
		}

		protected int m_DrawNum;
		public int DrawNum
		{
			get 
			{ 
				Initialize();
				return m_DrawNum; 
			}
			protected set
			{
				m_DrawNum = value;
			}
		}

		public ThemeNationalDayDrawConfig()
		{
			// Unlike the grade and shop rows, m_HasBonus is false here and no bonus columns are
			// read.
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized) return false;
		
			No = QueryInt("No");
			DrawItem = QueryInt("DrawItem");
			DrawNum = QueryInt("DrawNum");

			return base.Initialize();
		}
	}
}
