/*
 * Holds one collection attribute row whose value grows linearly with level and with star count,
 * plus a separate limit that grows with stars. Getters load the columns lazily through Initialize.
 * The value helpers combine the loaded Value, Grow and StarGrow in Fix64 arithmetic.
 */
#pragma warning disable CS1591

using System;
using ETModel;

namespace ETHotfix
{
    public class CollectionAttrConfig : BaseAttrConfig
    {
        #region 属性

        /// <summary>
        /// Linear growth by level: Value 10 and Grow 2 at level 3 give 16, and level 0 returns
        /// Value.
        /// </summary>
        public override global::Fix64 GetValue(int level = 0) => Value + Grow * level;

        /// <summary>
        /// Adds a star term on top: with StarGrow 5 and star 2, the example above gives 26.
        /// </summary>
        public global::Fix64 GetValue(int level, int star) => Value + Grow * level + StarGrow * star;

        /// <summary>
        /// Linear growth by star: Limit 5 with LimitGrow 1 at star 3 gives 8.
        /// </summary>
        public int GetLimit(int star) => Limit + LimitGrow * star;

        /// <summary>
        /// Overrides the base attribute name and loads lazily like the other properties.
        /// </summary>
        public override string Attr
        { 
            get
            {
                Initialize();
                return m_Attr;
            }
            protected set => m_Attr = value;
        }
        public ArtifactAttrType Type
        { 
            get
            {
                Initialize();
                return m_Type;
            }
            protected set => m_Type = value;
        }
        public override global::Fix64 Value
        { 
            get
            {
                Initialize();
                return m_Value;
            }
            protected set => m_Value = value;
        }
        public override global::Fix64 Grow
        { 
            get
            {
                Initialize();
                return m_Grow;
            }
            protected set => m_Grow = value;
        }
        public global::Fix64 StarGrow
        { 
            get
            {
                Initialize();
                return m_StarGrow;
            }
            protected set => m_StarGrow = value;
        }
        public string Cond
        { 
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set => m_Cond = value;
        }
        public int Require
        { 
            get
            {
                Initialize();
                return m_Require;
            }
            protected set => m_Require = value;
        }
        public int Limit
        { 
            get
            {
                Initialize();
                return m_Limit;
            }
            protected set => m_Limit = value;
        }
        public int LimitGrow
        { 
            get
            {
                Initialize();
                return m_LimitGrow;
            }
            protected set => m_LimitGrow = value;
        }
        public override int Item
        { 
            get
            {
                Initialize();
                return m_Item;
            }
            protected set => m_Item = value;
        }
        #endregion

        #region 变量
        protected string m_Attr;
        protected ArtifactAttrType m_Type;
        protected global::Fix64 m_Value;
        protected global::Fix64 m_Grow;
        protected global::Fix64 m_StarGrow;
        protected string m_Cond;
        protected int m_Require;
        protected int m_Limit;
        protected int m_LimitGrow;
        protected int m_Item;
        #endregion

        public CollectionAttrConfig():base()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Fills all ten fields once. Type is parsed as an ArtifactAttrType by QueryEnum, and
        /// Value, Grow and StarGrow are parsed as Fix64. The m_Initialized guard makes later calls
        /// return false, so getter access stays cheap.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            {
                Attr = QueryString("Attr");
                Type = QueryEnum<ArtifactAttrType>("Type");
                Value = QueryFix64("Value");
                Grow = QueryFix64("Grow");
                StarGrow = QueryFix64("StarGrow");
                Cond = QueryString("Cond");
                Require = QueryInt("Require");
                Limit = QueryInt("Limit");
                LimitGrow = QueryInt("LimitGrow");
                Item = QueryInt("Item");
            }
            return base.Initialize();
        }
    }
}
