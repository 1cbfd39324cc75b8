/*
 * Defines an attribute table whose rows each hold an attribute key, a Fix64 value and an item id,
 * loaded from the Attr folder. The category derives from BaseAttrConfigCategory and publishes
 * itself as Instance after EndInit; rows read their three columns on first access.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class AdventureAttrConfigCategory : BaseAttrConfigCategory
    {
        public static AdventureAttrConfigCategory Instance;

        public override Type ConfigType => typeof(AdventureAttrConfig);
        public override string ConfigFile => "Attr/AdventureAttrConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class AdventureAttrConfig : BaseAttrConfig
    {
        protected string m_Attr;
        protected Fix64 m_Value;
        protected int m_Item;

        public override string Attr { get { Initialize(); return m_Attr; } protected set { m_Attr = value; } }
        public override Fix64 Value { get { Initialize(); return m_Value; } protected set { m_Value = value; } }
        public override int Item { get { Initialize(); return m_Item; } protected set { m_Item = value; } }

        public AdventureAttrConfig()
        {
            // False here, unlike the activity rows; this row reads no bonus columns.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized == true)
                return false;

            Attr = QueryString("Attr");
            // Read with QueryFix64, not QueryFloat, to match the Fix64 type BaseAttrConfig
            // declares for Value.
            Value = QueryFix64("Value");
            Item = QueryInt("Item");

            return base.Initialize();
        }
    }
}
