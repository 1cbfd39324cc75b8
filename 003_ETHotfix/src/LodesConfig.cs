/*
 * Loads the list of lode modes. Each row names its own level table and holds Free and Pay
 * integers, a diamond array and an unlock condition. GetCategory turns a row's Config string into
 * the LodeConfigCategory holding that mode's levels, found through the ConfigComponent singleton.
 * LodesConfigCategory adds no indexing of its own and exposes itself through Instance once EndInit
 * runs.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int) ConfigSection.Client)]
	public class LodesConfigCategory : ACategory<LodesConfig>
	{
		public static LodesConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
		}

		public override Type ConfigType => typeof(LodesConfig);

		/// <summary>
		/// This table is read from the Lode subfolder, unlike the other tables in this namespace,
		/// which use a bare file name.
		/// </summary>
		public override string ConfigFile => "Lode/LodesConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class LodesConfig : IConfig
    {
	    /// <summary>
	    /// 金币
	    /// </summary>
	    public const int Gold = 1;

	    /// <summary>
	    /// 英雄经验
	    /// </summary>
	    public const int UnitExp = 2;

	    /// <summary>
	    /// 徽章碎片
	    /// </summary>
	    public const int EmblemCoin = 3;

	    /// <summary>
	    /// 英雄碎片
	    /// </summary>
	    public const int HeroDust = 4;

	    /// <summary>
	    /// 装备碎片
	    /// </summary>
	    public const int SourceStone = 5;

      /// <summary>
      /// Backing fields for the lazily loaded columns. Only Initialize writes them, through the
      /// protected setters.
      /// </summary>
      protected bool m_Disable;

      protected string m_Config;

      protected int m_Free;

      protected int m_Pay;

      protected int[] m_Diamonds;

      protected LodeCondType m_Unlock;

      protected int m_UnlockValue;
      
      /// <summary>
      /// Reads Config through its getter, so this call also triggers Initialize. The result depends
      /// on a LodeConfigCategory registered under that exact string, and the lookup is repeated on
      /// every call.
      /// </summary>
      public LodeConfigCategory GetCategory()
      {
	      return ConfigComponentHelper.GetCategory<LodeConfigCategory>(SingleComponent<ConfigComponent>.Instance, Config);
      }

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

      public string Config
      {
          get
          {
              Initialize();
              return m_Config;
          }
          protected set
          {
              m_Config = value;
          }
      }

      public int Free
      {
          get
          {
              Initialize();
              return m_Free;
          }
          protected set
          {
              m_Free = value;
          }
      }

      public int Pay
      {
          get
          {
              Initialize();
              return m_Pay;
          }
          protected set
          {
              m_Pay = value;
          }
      }

      public int[] Diamonds
      {
          get
          {
              Initialize();
              return m_Diamonds;
          }
          protected set
          {
              m_Diamonds = value;
          }
      }

      public LodeCondType Unlock
      {
          get
          {
              Initialize();
              return m_Unlock;
          }
          protected set
          {
              m_Unlock = value;
          }
      }

      public int UnlockValue
      {
          get
          {
              Initialize();
              return m_UnlockValue;
          }
          protected set
          {
              m_UnlockValue = value;
          }
      }

      public LodesConfig()
      {
          m_HasBonus = false;
      }

        /// <summary>
        /// Loads every column once. Diamonds is parsed as an int array, Unlock is parsed into
        /// LodeCondType, and UnlockValue is kept beside it as a plain int.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
          Disable = QueryBoolean("Disable");
          Config = QueryString("Config");
          Free = QueryInt("Free");
          Pay = QueryInt("Pay");
          Diamonds = QueryIntArrayS("Diamonds");
          Unlock = QueryEnum<LodeCondType>("Unlock");
          UnlockValue = QueryInt("UnlockValue");
            return base.Initialize();
        }
    }
}
