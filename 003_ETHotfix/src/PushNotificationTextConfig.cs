/*
 * Defines a category and its row type for a table of text entries. Each row has a title, content,
 * a boolean Hour flag, arrays of hours and days of the week, and an integer OtherTime. The
 * category makes itself reachable through a static Instance after EndInit. Each row fills all six
 * fields on the first property read, through Initialize.
 */
namespace ETHotfix
{
    using ETModel;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(-1073741568)]
	public partial class PushNotificationTextConfigCategory : ACategory<PushNotificationTextConfig>
	{
		/// <summary>
		/// This field stays null until EndInit assigns it.
		/// </summary>
		public static PushNotificationTextConfigCategory Instance;

		public override void EndInit()
		{
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(PushNotificationTextConfig); } }

        /// <summary>
        /// The name returned here has no folder prefix, unlike the Shop/ and Theme/ names of other
        /// categories in this namespace.
        /// </summary>
        public override string ConfigFile { get { return "PushNotificationTextConfig"; } }
    }

	public partial class PushNotificationTextConfig : IConfig
	{
        protected string m_Title;
        protected string m_Content;
        /// <summary>
        /// m_Hour is a single boolean read by QueryBoolean. It is a separate column from the
        /// m_Hours integer array below.
        /// </summary>
        protected bool m_Hour;
        /// <summary>
        /// The Hours and DaysOfWeek arrays are handed out by reference, so a caller's edits persist
        /// in the stored row.
        /// </summary>
        protected int[] m_Hours;
        protected int[] m_DaysOfWeek;
        protected int m_OtherTime;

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

        public bool Hour
        {
            get
            {
                Initialize();
                return m_Hour;
            }
            protected set
            {
                m_Hour = value;
            }
        }

        public int[] Hours
        {
            get
            {
                Initialize();
                return m_Hours;
            }
            protected set
            {
                m_Hours = value;
            }
        }

        public int[] DaysOfWeek
        {
            get
            {
                Initialize();
                return m_DaysOfWeek;
            }
            protected set
            {
                m_DaysOfWeek = value;
            }
        }

        public int OtherTime
        {
            get
            {
                Initialize();
                return m_OtherTime;
            }
            protected set
            {
                m_OtherTime = value;
            }
        }

		/// <summary>
		/// This row has no bonus columns, so the base flag is set to false.
		/// </summary>
		public PushNotificationTextConfig() 
		{
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false at once when m_Initialized is set. Otherwise it loads the six columns in
        /// field order and returns the base result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Title = base.QueryString("Title");
            this.Content = base.QueryString("Content");
            // Each column goes through the helper that matches its field type: string, boolean or
            // int array.
            this.Hour = base.QueryBoolean("Hour");
            this.Hours = base.QueryIntArrayS("Hours");
            this.DaysOfWeek = base.QueryIntArrayS("DaysOfWeek");
            this.OtherTime = base.QueryInt("OtherTime");

            return base.Initialize();
        }
	}
}
