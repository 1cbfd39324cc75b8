/*
 * Registers the Shape/ShapeFetterConfig file as a category whose rows hold a single int-array
 * column, Shapes, read lazily through QueryIntArrayS.
 */
using System;
using ETModel;
namespace ETHotfix
{
    using Fix64 = System.Int64;
    using Fix64Vec2 = ETModel.fntVector2;
    using Fix64Vec3 = ETModel.fntVector3;
    using Fix64Quaternion = ETModel.fntQuaternion;        
    [ConfigAttribute((int)AppType.ClientH | (int)AppType.ClientM | (int)AppType.ClientH | (int)AppType.Robot | (int)AppType.GameServer)]
    public class ShapeFetterConfigCategory: ACategory<ShapeFetterConfig>
    {
	    public static ShapeFetterConfigCategory Instance;

	    public override Type ConfigType => typeof (ShapeFetterConfig);

        public override string ConfigFile => @"Shape/ShapeFetterConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        Instance = this;
	    }
    }

    public class ShapeFetterConfig : IConfig // 神器挑战羁绊
    {
        protected int[] m_Shapes;

        /// <summary>
        /// The getter hands out the stored array itself, so edits to its elements alter the row's
        /// data for every later reader.
        /// </summary>
        public int[] Shapes { get { Initialize(); return m_Shapes; } protected set { m_Shapes = value; } }

        public ShapeFetterConfig() { m_HasBonus = false; }

        public override bool Initialize()
        {
            if (m_Initialized) return false;

            // Only one column is read here, and then base.Initialize supplies the result.
            Shapes = base.QueryIntArrayS("Shapes");

            return base.Initialize();
}
    }
}
