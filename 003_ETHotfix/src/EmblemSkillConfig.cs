/*
 * Defines the EmblemSkillConfig row type: six integers (Group, Type, Weight, Skill, Quality,
 * MaxLevel) and the integer array SType. Any property read first calls Initialize. On its first
 * run, Initialize copies each same-named column into its field through protected setters and then
 * calls the base. Later calls return false and the stored values are served.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 纹章技能
    /// </summary>
    public class EmblemSkillConfig : IConfig
    {

        protected Int32 m_Group;

        protected Int32 m_Type;

        protected Int32 m_Weight;


        /// <summary>
        /// Skill, Quality and MaxLevel are plain integers read with QueryInt, and none is computed
        /// from another.
        /// </summary>
        protected Int32 m_Skill;

        protected Int32 m_Quality;

        protected Int32 m_MaxLevel;

        /// <summary>
        /// 技能类型
        /// </summary>

        protected Int32[] m_SType;

        public Int32 Group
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

        public Int32 Type
        {
            get
            {
                this.Initialize();
                return this.m_Type;
            }
            protected set
            {
                this.m_Type = value;
            }
        }

        public Int32 Weight
        {
            get
            {
                this.Initialize();
                return this.m_Weight;
            }
            protected set
            {
                this.m_Weight = value;
            }
        }

        public Int32 Skill
        {
            get
            {
                this.Initialize();
                return this.m_Skill;
            }
            protected set
            {
                this.m_Skill = value;
            }
        }

        public Int32 Quality
        {
            get
            {
                this.Initialize();
                return this.m_Quality;
            }
            protected set
            {
                this.m_Quality = value;
            }
        }

        public Int32 MaxLevel
        {
            get
            {
                this.Initialize();
                return this.m_MaxLevel;
            }
            protected set
            {
                this.m_MaxLevel = value;
            }
        }

        /// <summary>
        /// Returns the array reference stored from QueryIntArrayS, not a copy, so changes to its
        /// elements remain in the row.
        /// </summary>
        public Int32[] SType
        {
            get
            {
                this.Initialize();
                return this.m_SType;
            }
            protected set
            {
                this.m_SType = value;
            }
        }


        /// <summary>
        /// Turns m_HasBonus off before Initialize first runs.
        /// </summary>
        public EmblemSkillConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once loaded. Otherwise it sets the seven fields and returns
        /// base.Initialize.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            // Only setters appear here, because calling a getter would re-enter Initialize and
            // recurse.
            this.Group = this.QueryInt("Group");
            this.Type = this.QueryInt("Type");
            this.Weight = this.QueryInt("Weight");
            this.Skill = this.QueryInt("Skill");
            this.Quality = this.QueryInt("Quality");
            this.MaxLevel = this.QueryInt("MaxLevel");
            // SType is the only column in this row read with QueryIntArrayS.
            this.SType = (this.QueryIntArrayS("SType"));

            // The base step runs after all seven fields are filled.
            return base.Initialize();

        }

    }
}
