/*
 * Holds one chapter stage row of a second table, with the same columns as
 * CarnivalDungeonChapterConfig: five integers, a Name string and a Repeat flag, all overriding
 * ThemeChapterConfig members. The first getter call runs Initialize, which stores every column and
 * then calls the base Initialize. When m_Initialized is already true, it returns false.
 */
namespace ETHotfix
{
	public class CarnivalDungeonChapterConfig_2 : ThemeChapterConfig
	{
	
		#region 字段属性

				protected int m_Chapter;
		public override int Chapter
		{
			get 
			{
				Initialize();
				return m_Chapter; 
			}
			protected set 
			{
				m_Chapter = value; 
			}
		}
		
		protected int m_Level;
		public override int Level
		{
			get 
			{
				Initialize();
				return m_Level; 
			}
			protected set 
			{
				m_Level = value; 
			}
		}
		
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
		
		protected string m_Name;
		public override string Name
		{
			get 
			{
				Initialize();
				return m_Name; 
			}
			protected set 
			{
				m_Name = value; 
			}
		}
		
		protected int m_Map;
		public override int Map
		{
			get 
			{
				Initialize();
				return m_Map; 
			}
			protected set 
			{
				m_Map = value; 
			}
		}
		
		protected bool m_Repeat;
		public override bool Repeat
		{
			get 
			{
				Initialize();
				return m_Repeat; 
			}
			protected set 
			{
				m_Repeat = value; 
			}
		}
		
		protected int m_Delay;
		public override int Delay
		{
			get 
			{
				Initialize();
				return m_Delay; 
			}
			protected set 
			{
				m_Delay = value; 
			}
		}
		#endregion
		
		#region 方法

		public CarnivalDungeonChapterConfig_2()
		{
		// The row has no bonus columns, so the flag is false.
		m_HasBonus = false;
		
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Chapter = QueryInt("Chapter");

			Level = QueryInt("Level");

			No = QueryInt("No");

			// Name is read with QueryString and Repeat with QueryBoolean, the rest with QueryInt;
			// the setters are used so that Initialize is not re-entered.
			Name = QueryString("Name");

			Map = QueryInt("Map");

			Repeat = QueryBoolean("Repeat");

			Delay = QueryInt("Delay");

			return base.Initialize();
		}
		#endregion
	}
}
