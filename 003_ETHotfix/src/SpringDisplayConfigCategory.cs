/*
 * Declares a ThemeAssignConfigCategory for Theme/SpringDisplayConfig and its ThemeAssignConfig row
 * type. All five columns override base properties: Group, Type, ItemId, an int array Output and a
 * Fix64 array Output2. Initialize loads them together on the first getter call.
 */
using System;
using ETModel;
namespace ETHotfix
{
    using Fix64Vec2 = ETModel.fntVector2;
    using Fix64Vec3 = ETModel.fntVector3;
    using Fix64Quaternion = ETModel.fntQuaternion;        
    [ConfigAttribute((int)AppType.ClientH | (int)AppType.ClientM | (int)AppType.ClientH | (int)AppType.Robot | (int)AppType.GameServer)]
    public class SpringDisplayConfigCategory: ThemeAssignConfigCategory
    {
	    public static SpringDisplayConfigCategory Instance;

	    public override Type ConfigType => typeof (SpringDisplayConfig);

        public override string ConfigFile => @"Theme/SpringDisplayConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        Instance = this;
	    }
    }

    public class SpringDisplayConfig : ThemeAssignConfig // 青梅会推图
    {
        protected int m_Group;

        protected int m_Type;

        protected int m_ItemId;

        protected int[] m_Output;

        protected Fix64[] m_Output2;

        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }

        public override int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }

        public override int ItemId { get { Initialize(); return m_ItemId; } protected set { m_ItemId = value; } }

        public override int[] Output { get { Initialize(); return m_Output; } protected set { m_Output = value; } }

        /// <summary>
        /// Output2 holds Fix64 values and is kept separate from the int array Output; both getters
        /// return their stored array references.
        /// </summary>
        public override Fix64[] Output2 { get { Initialize(); return m_Output2; } protected set { m_Output2 = value; } }

        /// <summary>
        /// m_HasBonus is false for this row type.
        /// </summary>
        public SpringDisplayConfig() { m_HasBonus = false; }

        public override bool Initialize()
        {
            if (m_Initialized) return false;

            Group = base.QueryInt("Group");

            Type = base.QueryInt("Type");

            ItemId = base.QueryInt("ItemId");

            Output = base.QueryIntArrayS("Output");

            // This is the only column read with QueryFix64ArrayS; the other array uses
            // QueryIntArrayS.
            Output2 = base.QueryFix64ArrayS("Output2");

            return base.Initialize();
}
    }
}
