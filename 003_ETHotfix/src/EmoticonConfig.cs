/*
 * Holds one row of the emoticon table: its Group, Name, an unlock rule given as UnlockType and
 * UnlockValue, and a Disable flag. Each getter loads all five columns on first read through
 * Initialize. Initialize stores them through the protected setters and returns false on later
 * calls. IsUnlock() treats an emoticon as available from the start only when its UnlockType equals
 * EmoticonUnlock.None.
 */
namespace ETHotfix
{
    using ETModel;
    public class EmoticonConfig : IConfig
    {
        #region Field

        /// <summary>
        /// 组
        /// </summary>
        protected int m_Group;
        /// <summary>
        /// 表情名
        /// </summary>
        protected string m_Name;
        /// <summary>
        /// 类型
        /// </summary>
        protected int m_UnlockType;
        /// <summary>
        /// 参数
        /// </summary>
        protected int m_UnlockValue;
        /// <summary>
        /// 停用
        /// </summary>
        protected bool m_Disable;

        #endregion

        /// <summary>
        /// With no argument, only UnlockType 0 (EmoticonUnlock.None) counts as unlocked; every
        /// other type returns false here.
        /// </summary>
        public bool IsUnlock()
        {
            return this.UnlockType == EmoticonUnlock.None;
        }

        public bool IsUnlock(Legion legion)
        {
            switch (this.UnlockType)
            {
                default:
                    return true;
            }
        }

        #region Property

        /// <summary>
        /// 组
        /// </summary>
        public int Group
        {
            get
            {
                this.Initialize();
                return this.m_Group;
            }
            protected set
            {
                this.m_Group = value;
            }
        }
        /// <summary>
        /// 表情名
        /// </summary>
        public string Name
        {
            get
            {
                this.Initialize();
                return this.m_Name;
            }
            protected set
            {
                this.m_Name = value;
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public int UnlockType
        {
            get
            {
                this.Initialize();
                return this.m_UnlockType;
            }
            protected set
            {
                this.m_UnlockType = value;
            }
        }
        /// <summary>
        /// 参数
        /// </summary>
        public int UnlockValue
        {
            get
            {
                this.Initialize();
                return this.m_UnlockValue;
            }
            protected set
            {
                this.m_UnlockValue = value;
            }
        }
        /// <summary>
        /// 停用
        /// </summary>
        public bool Disable
        {
            get
            {
                this.Initialize();
                return this.m_Disable;
            }
            protected set
            {
                this.m_Disable = value;
            }
        }
        #endregion

        /// <summary>
        /// Only clears m_HasBonus; no column is read here.
        /// </summary>
        public EmoticonConfig()
        {
			m_HasBonus = false;
        }

        /// <summary>
        /// Reads all five columns once; later calls find m_Initialized set and return false.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Group = this.QueryInt("Group");
            this.Name = this.QueryString("Name");
            // UnlockType and UnlockValue are plain ints, so nothing stops a column value that
            // falls outside the constants in EmoticonUnlock.
            this.UnlockType = this.QueryInt("UnlockType");
            this.UnlockValue = this.QueryInt("UnlockValue");
            // Disable is read as a boolean; EmoticonConfigCategory leaves rows with it set out of
            // their groups.
            this.Disable = this.QueryBoolean("Disable");

            return base.Initialize();
        }
    }

    /// <summary>
    /// Unlock-type constants compared against UnlockType; None, with value 0, is the only one
    /// defined.
    /// </summary>
    public class EmoticonUnlock
    {
        public const int None = 0;
    }
}
