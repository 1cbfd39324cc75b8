/*
 * Defines the ExploreShowConfig table, whose rows carry two integer arrays, NewItem and UpItem.
 * QueryIntArrayS parses both from their columns the first time either property is read.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ExploreShowConfigCategory : ACategory<ExploreShowConfig>
	{
		public static ExploreShowConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (ExploreShowConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "ExploreShowConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ExploreShowConfig : IConfig
	{
		protected int[] m_NewItem;
		protected int[] m_UpItem;
		
		/// <summary>
		/// The getter hands out the stored array itself, so a caller that writes into its elements
		/// changes the value every later reader gets.
		/// </summary>
		public int[] NewItem
		{
			get
			{
				Initialize();
				return m_NewItem;
			}
			protected set
			{
				m_NewItem = value;
			}
		}
		public int[] UpItem
		{
			get
			{
				Initialize();
				return m_UpItem;
			}
			protected set
			{
				m_UpItem = value;
			}
		}
		public ExploreShowConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			NewItem = QueryIntArrayS("NewItem");
			UpItem = QueryIntArrayS("UpItem");
			return base.Initialize();
		}
	}
}
