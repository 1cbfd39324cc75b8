/*
 * Represents one chapter row of a theme table that loads itself on first use. Each getter calls
 * Initialize before returning its field. A run that gets past the m_Initialized guard fills every
 * field from the row by column name, then defers to base.Initialize.
 */
namespace ETHotfix
{
	public class CarnivalDungeonChapterConfig_3100: ThemeChapterConfig
	{
		protected int m_Chapter;
		protected int m_Level;
		protected int m_No;
		protected string m_Name;
		protected int m_Map;
		protected bool m_Repeat;
		protected int m_Delay;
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

		public CarnivalDungeonChapterConfig_3100()
		{
			// This row has no bonus columns, so the inherited m_HasBonus flag is set to false,
			// unlike the dungeon, level, gift and hero rows.
			m_HasBonus = false;
		}
		/// <summary>
		/// 初始化
		/// </summary>
		public override bool Initialize()
		{	
			if (m_Initialized)
			{	
				return false;
			}
			// Loading writes through the protected setters, which touch only fields, so it never
			// re-enters Initialize the way a getter would.
			Chapter = this.QueryInt("Chapter");
			Level = this.QueryInt("Level");
			No = this.QueryInt("No");
			Name = this.QueryString("Name");
			Map = this.QueryInt("Map");
			Repeat = this.QueryBoolean("Repeat");
			Delay = this.QueryInt("Delay");
			return base.Initialize();
		}
	}
}
