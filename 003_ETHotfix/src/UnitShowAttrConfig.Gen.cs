/*
 * Holds one row of the unit attribute display table: the attribute to show, its sort value and the
 * unit types it applies to. Initialize loads all three together on the first read of any property.
 */
using ETModel;

namespace ETHotfix
{
public class UnitShowAttrConfig : ETModel.IConfig
{
	protected  ETHotfix.UnitAttribute m_Attr;
    public ETHotfix.UnitAttribute Attr { get { Initialize();return m_Attr; } protected set { m_Attr = value; } } 
	protected  int m_Sort;
    public int Sort { get { Initialize();return m_Sort; } protected set { m_Sort = value; } } 
	protected  int[] m_UnitTypes;
    public int[] UnitTypes { get { Initialize();return m_UnitTypes; } protected set { m_UnitTypes = value; } } 
    public UnitShowAttrConfig()
    {
        m_HasBonus = false;
    }

    public override bool Initialize()
    {
        // Returns false without querying again when the row is already initialized.
        if (m_Initialized)
            return false;

        this.Attr = QueryEnum<ETHotfix.UnitAttribute>("Attr");
        this.Sort = QueryInt("Sort");
        this.UnitTypes = QueryIntArrayS("UnitTypes");


        return base.Initialize();
    }
}
}
