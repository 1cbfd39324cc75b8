/*
 * Defines a lazily filled draw row with fourteen columns, derived from ThemeConfig, and the
 * category that loads it from Theme/ThemeHeroDrawConfig. Each property getter calls Initialize,
 * whose first pass copies every column into its field through QueryInt and QueryString and then
 * returns what base.Initialize returns. The category publishes itself through a static Instance
 * only after base.EndInit returns.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class ThemeHeroDrawConfig : ThemeConfig
	{
		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
		protected int m_Reset;
		protected int m_Cond;
		protected string m_Product;
		protected int m_Price;
		protected string m_Icon;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

        /// <summary>
        /// Loops through Icon override ThemeConfig members. The bonus pairs below are declared only
        /// here and need the concrete type.
        /// </summary>
        public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
        public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        /// <summary>
        /// Product and Price are two separate columns: Product is read as a string and Price as an
        /// int.
        /// </summary>
        public override string Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
        public override int Price { get { Initialize(); return m_Price; } protected set { m_Price = value; } }
        public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public ThemeHeroDrawConfig() : base()
        {
			// Sets the inherited bonus flag for every draw row at construction time.
			m_HasBonus = true;
        }

        public override bool Initialize() {
            // This class never sets m_Initialized itself. Once it is set, this returns false and
            // the getters return the stored fields.
            if (m_Initialized) return false;

            // The assignments go through protected setters that do not call Initialize, so the
            // sequence cannot recurse; a getter call here could.
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Name = QueryString("Name");
            Reset = QueryInt("Reset");
            Cond = QueryInt("Cond");
            Product = QueryString("Product");
            Price = QueryInt("Price");
            Icon = QueryString("Icon");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");

            // The base runs only after all fourteen fields hold their column values.
            return base.Initialize();
        }
    }

    [Config(-1073741568)]
    public class ThemeHeroDrawConfigCategory : ThemeConfigCategory
	{
    	/// <summary>
    	/// This stays null until EndInit has run. If base.EndInit throws, it is never assigned.
    	/// </summary>
    	public static ThemeHeroDrawConfigCategory Instance = null;

        public override Type ConfigType { get { return typeof(ThemeHeroDrawConfig); } }
        public override string ConfigFile { get{ return "Theme/ThemeHeroDrawConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
	}
}
