/*
 * Holds one story row: chapter, level, two battle flags, a story id string and a disable flag. Any
 * getter calls Initialize, which reads all six values through QueryInt, QueryBoolean and
 * QueryString and then calls the base Initialize.
 */
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	public class StoryConfig : IConfig
	{
		protected int m_Chapter;
		public int Chapter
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
		public int Level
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

		protected bool m_IsBattleStart;
		public bool IsBattleStart
		{
			get
			{
				Initialize();
				return m_IsBattleStart;
			}
			protected set
			{
				m_IsBattleStart = value;
			}
		}

		protected bool m_IsBattleEnd;
		public bool IsBattleEnd
		{
			get
			{
				Initialize();
				return m_IsBattleEnd;
			}
			protected set
			{
				m_IsBattleEnd = value;
			}
		}

		protected string m_StoryId;
		public string StoryId
		{
			get
			{
				Initialize();
				return m_StoryId;
			}
			protected set
			{
				m_StoryId = value;
			}
		}

		protected bool m_Disable;
		public bool Disable
		{
			get
			{
				Initialize();
				return m_Disable;
			}
			protected set
			{
				m_Disable = value;
			}
		}

		/// <summary>
		/// Loads every field at once on the first getter call. A call made after m_Initialized is
		/// true returns false and leaves the fields untouched.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) {
				return false;
			}
			this.Chapter = this.QueryInt("Chapter");
			this.Level = this.QueryInt("Level");
			this.IsBattleStart = this.QueryBoolean("IsBattleStart");
			this.IsBattleEnd = this.QueryBoolean("IsBattleEnd");
			this.StoryId = this.QueryString("StoryId");
			this.Disable = this.QueryBoolean("Disable");
			return base.Initialize();
		}

		/// <summary>
		/// This runs after the base constructor, so false is the value this row type keeps.
		/// </summary>
		public StoryConfig() : base()
		{
			m_HasBonus = false;
		}
	}
}
