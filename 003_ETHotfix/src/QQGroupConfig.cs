/*
 * Provides a category, assigned to the static Instance after EndInit, for rows holding two
 * strings, Group and URL. Both strings load on first access through Initialize.
 */
namespace ETHotfix
{
    using ETModel;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(4095)]
	public partial class QQGroupConfigCategory : ACategory<QQGroupConfig>
	{
		/// <summary>
		/// Null until EndInit runs; after that it holds the category that last finished EndInit.
		/// </summary>
		public static QQGroupConfigCategory Instance;

		public override void EndInit()
		{
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(QQGroupConfig); } }

        /// <summary>
        /// Unlike most category names here, this one is nested under Cluster/Config/.
        /// </summary>
        public override string ConfigFile { get { return "Cluster/Config/QQGroupConfig"; } }
    }

	public partial class QQGroupConfig : IConfig
	{
        protected string m_Group;
        protected string m_URL;

        public string Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }

        public string URL
        {
            get
            {
                Initialize();
                return m_URL;
            }
            protected set
            {
                m_URL = value;
            }
        }

		public QQGroupConfig() 
		{
            m_HasBonus = false;
        }

        /// <summary>
        /// Reads the two string columns only while m_Initialized is false, then returns
        /// base.Initialize's result. A later call returns false straight away.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Group = base.QueryString("Group");
            this.URL = base.QueryString("URL");

            return base.Initialize();
        }
	}
}
