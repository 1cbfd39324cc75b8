/*
 * Holds one biography entry for a unit and loads it lazily: each getter calls Initialize, which on
 * its first run queries the star, the title, the content and three bonus groups, each a type, a
 * number and an id. OnInitialized then splits Id into UnitId and Index and fills any empty title
 * or content with a placeholder built from Id. IsUnlock and IsRec check a player's records against
 * this entry.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class UnitBiographyConfig : IConfig
	{
		/// <summary>
		/// UnitId and Index are plain fields, not lazy properties, so they stay 0 until
		/// OnInitialized assigns them.
		/// </summary>
		public int UnitId;
		public int Index;
		protected int m_Star;
		protected string m_Title;
		protected string m_Content;
		protected ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected ItemType m_BonusType2;
		protected int m_BonusNum2;
		protected int m_BonusId2;
		protected ItemType m_BonusType3;
		protected int m_BonusNum3;
		protected int m_BonusId3;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			// Id packs the unit and the index as unitId * 1000 + index, the reverse of
			// UnitBiographyConfigCategory.GetConfigId; for example, Id 12003 gives UnitId 12 and
			// Index 3.
			UnitId = Id / 1000;
			Index = Id % 1000;
			
			// Reading Title goes through its getter, which calls Initialize; a null or empty title
			// becomes, for example, Biography_12003.
			if (string.IsNullOrEmpty(Title))
			{
				Title = $"Biography_{Id}";
			}
			
			if (string.IsNullOrEmpty(Content))
			{
				Content = $"Biography_Content_{Id}";
			}
		}

		public bool IsUnlock(ETModel.Player player)
		{
			// Unlocked once the player's record under 1507 for this unit reaches Star; for
			// example, a record of 3 with Star 3 unlocks, and a record of 2 does not.
			int star = player.GetRecord(1507, UnitId);
			return star >= Star;
		}

		public bool IsRec(ETModel.Player player)
		{
			// The record is keyed by the full Id, not by UnitId, so each biography entry of a unit
			// is tracked on its own.
			return player.HasRecord(503, Id);
		}

		public int Star 
		{
			get
			{
				Initialize();
				return m_Star;
			}
			protected set
			{ 
				m_Star = value;
			}
		}

		public string Title 
		{
			get
			{
				Initialize();
				return m_Title;
			}
			protected set
			{ 
				m_Title = value;
			}
		}

		public string Content 
		{
			get
			{
				Initialize();
				return m_Content;
			}
			protected set
			{ 
				m_Content = value;
			}
		}

		public ItemType BonusType1 
		{
			get
			{
				Initialize();
				return m_BonusType1;
			}
			protected set
			{ 
				m_BonusType1 = value;
			}
		}

		public int BonusNum1 
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set
			{ 
				m_BonusNum1 = value;
			}
		}

		public int BonusId1 
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set
			{ 
				m_BonusId1 = value;
			}
		}

		public ItemType BonusType2 
		{
			get
			{
				Initialize();
				return m_BonusType2;
			}
			protected set
			{ 
				m_BonusType2 = value;
			}
		}

		public int BonusNum2 
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set
			{ 
				m_BonusNum2 = value;
			}
		}

		public int BonusId2 
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set
			{ 
				m_BonusId2 = value;
			}
		}

		public ItemType BonusType3 
		{
			get
			{
				Initialize();
				return m_BonusType3;
			}
			protected set
			{ 
				m_BonusType3 = value;
			}
		}

		public int BonusNum3 
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set
			{ 
				m_BonusNum3 = value;
			}
		}

		public int BonusId3 
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set
			{ 
				m_BonusId3 = value;
			}
		}


		public UnitBiographyConfig()
		{
			// This constructor sets m_HasBonus to true; the buff and awakening configs set it to
			// false.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{ 
			if (m_Initialized)
			{
				return false;
			}
			Star = QueryInt("Star");
			Title = QueryString("Title");
			Content = QueryString("Content");
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId1 = QueryInt("BonusId1");
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId2 = QueryInt("BonusId2");
			BonusType3 = QueryEnum<ItemType>("BonusType3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId3 = QueryInt("BonusId3");
			return base.Initialize();
		}
	}
}
