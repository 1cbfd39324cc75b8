/*
 * Holds one player attribute row: its string key, tip, name, display value and kind. It also
 * records whether the attribute is an integer value and whether it is a time value, all loaded
 * lazily on first property access. The static helpers check attributes by name prefix and log
 * configuration problems. Every Assert method is marked Conditional("DEBUG"), so calls to it,
 * including argument evaluation, are dropped from builds without DEBUG. They only log through
 * Log.Error and never throw, so the caller carries on with a null config.
 */
using System;
using System.Diagnostics;
using ETModel;

namespace ETHotfix
{
    public class PlayerAttrConfig : ETModel.IConfig
    {
        protected string m_Key;
        protected string m_Tip;
        protected bool m_IsValue;
        protected bool m_IsTime;
        protected string m_Name;
        protected string m_ShowValue;
        protected int m_Kind;

        public static bool IsExploreAttrib(string attr)
        {
            // Ordinal comparison makes the prefix check case-sensitive and culture-independent; a
            // null attr throws NullReferenceException.
            return attr.StartsWith("Explore", StringComparison.Ordinal);
        }
		[Conditional("DEBUG")]
        public static void AssertNotNull(PlayerAttrConfig config, string attr)
        {
            if (config == null)
            {
                Log.Error($"不存在属性：{attr},请检查配置{nameof(PlayerAttrConfig)}，如不需要请删除对应属性代码！！！");
            }
        }
		/// <summary>
		/// AssertInt also reads IsValue, which triggers the row's lazy load, and reports rows not
		/// flagged as integer values.
		/// </summary>
		[Conditional("DEBUG")]
        public static void AssertInt(PlayerAttrConfig config, string attr)
        {
            if (config == null)
            {
                Log.Error($"不存在属性：{attr}，请检查配置{nameof(PlayerAttrConfig)}，如不需要请删除对应属性代码！！！");
                // Returning here keeps the IsValue read below from dereferencing a null config.
                return;
            }
            if (!config.IsValue)
            {
                Log.Error("属性" + attr + "不是Int类型,请检查配置PlayerAttrConfig");
            }
        }
		/// <summary>
		/// The int overloads report by attribute id instead of key; their checks are the same as
		/// the string ones.
		/// </summary>
		[Conditional("DEBUG")]
        public static void AssertNotNull(PlayerAttrConfig config, int attr)
        {
            if (config == null)
            {
                Log.Error($"不存在属性ID：{attr},请检查配置{nameof(PlayerAttrConfig)}，如不需要请删除对应属性代码！！！");
            }
        }
		[Conditional("DEBUG")]
        public static void AssertInt(PlayerAttrConfig config, int attr)
        {
            if (config == null)
            {
                Log.Error($"不存在属性ID：{attr}，请检查配置{nameof(PlayerAttrConfig)}，如不需要请删除对应属性代码！！！");
                return;
            }
            if (!config.IsValue)
            {
                Log.Error($"属性ID{attr}不是Int类型,请检查配置{nameof(PlayerAttrConfig)}");
            }
        }

        public string Key
        {
            get
            {
                this.Initialize();
                return m_Key;
            }
            protected set
            {
                m_Key = value;
            }
        }

        public string Tip
        {
            get
            {
                this.Initialize();
                return m_Tip;
            }
            protected set
            {
                m_Tip = value;
            }
        }

        public bool IsValue
        {
            get
            {
                this.Initialize();
                return m_IsValue;
            }
            protected set
            {
                m_IsValue = value;
            }
        }

        public bool IsTime
        {
            get
            {
                this.Initialize();
                return m_IsTime;
            }
            protected set
            {
                m_IsTime = value;
            }
        }

        public string Name
        {
            get
            {
                this.Initialize();
                return m_Name;
            }
            protected set
            {
                m_Name = value;
            }
        }

        public string ShowValue
        {
            get
            {
                this.Initialize();
                return m_ShowValue;
            }
            protected set
            {
                m_ShowValue = value;
            }
        }

        public int Kind
        {
            get
            {
                this.Initialize();
                return m_Kind;
            }
            protected set
            {
                m_Kind = value;
            }
        }

        public PlayerAttrConfig()
        {
            this.m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Once loaded, later calls return false without re-reading.
            if (m_Initialized) { return false; }
            this.Key = QueryString("Key");
            this.Tip = QueryString("Tip");
            // IsValue and IsTime are the two boolean columns, Kind is the only integer one, and
            // the rest are strings.
            this.IsValue = QueryBoolean("IsValue");
            this.IsTime = QueryBoolean("IsTime");
            this.Name = QueryString("Name");
            this.ShowValue = QueryString("ShowValue");
            this.Kind = QueryInt("Kind");
            return base.Initialize();
        }
    }
}
