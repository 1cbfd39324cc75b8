/*
 * Defines lazily filled theme configuration records for several CarnivalHeroConfig variants, plus
 * category classes that tell the loader which record type and resource path to use. Each record's
 * public getters call Initialize before returning their backing field, so the first read of any
 * property loads every field at once through the inherited Query helpers. Initialize then hands
 * off to the base Initialize, and later calls return false without reading again. Each category
 * publishes itself through a static Instance only after its base EndInit finishes. The record
 * variants differ only in which scale fields they read.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Record for the 1150 variant, with one DScale value beyond the shared field set. Its
	/// properties can be set only from this class or subclasses, so outside code sees only the
	/// values that Initialize has loaded.
	/// </summary>
	public class CarnivalHeroConfig_1150 : ThemeConfig
	{
        /// <summary>
        /// Backing fields are protected and are not loaded until the first getter call. Code in a
        /// subclass that reads m_Loops directly, instead of through Loops, sees the default 0 until
        /// Initialize has run.
        /// </summary>
        protected Int32 m_Loops;
		/// <summary>
		/// Override of a base property, so code holding only a ThemeConfig reference still goes
		/// through this lazy getter and gets the loaded value.
		/// </summary>
		public override Int32 Loops
		{
			// Calling Initialize first is what makes loading lazy. The setter does not call
			// Initialize, and Initialize only assigns through setters, so loading never re-enters
			// a getter and cannot recurse.
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}

        protected Int32 m_No;
		public override Int32 No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}

        protected String m_Name;
		public override String Name
		{
			get { Initialize(); return m_Name; }
			protected set { m_Name = value; }
		}

        /// <summary>
        /// Title is declared here rather than overridden, so it can be reached only through a
        /// reference typed as this class.
        /// </summary>
        protected String m_Title;
		public string Title
		{
			get { Initialize(); return m_Title; }
			protected set { m_Title = value; }
		}

        protected Int32 m_Reset;
		public override Int32 Reset
		{
			get { Initialize(); return m_Reset; }
			protected set { m_Reset = value; }
		}

        protected Int32 m_Cond;
		public override Int32 Cond
		{
			get { Initialize(); return m_Cond; }
			protected set { m_Cond = value; }
		}

        /// <summary>
        /// Read with QueryBoolean, so it stays false until Initialize has run.
        /// </summary>
        protected Boolean m_FlipY;
		public Boolean FlipY
		{
			get { Initialize(); return m_FlipY; }
			protected set { m_FlipY = value; }
		}

        /// <summary>
        /// Filled by QueryIntArrayS. The getter hands back the stored array reference, so the
        /// array's contents can change later even though the property setter is protected.
        /// </summary>
        protected Int32[] m_Offset;
		public Int32[] Offset
		{
			get { Initialize(); return m_Offset; }
			protected set { m_Offset = value; }
		}

        /// <summary>
        /// A float scale read with QueryFloat. Among the record types here, only this variant and
        /// the 3100 variant declare DScale.
        /// </summary>
        protected Single m_DScale;
		public Single DScale
		{
			get { Initialize(); return m_DScale; }
			protected set { m_DScale = value; }
		}

        protected String m_Product;
		public override String Product
		{
			get { Initialize(); return m_Product; }
			protected set { m_Product = value; }
		}

        protected Int32 m_Price;
		public override Int32 Price
		{
			get { Initialize(); return m_Price; }
			protected set { m_Price = value; }
		}

        protected String m_Icon;
		public override String Icon
		{
			get { Initialize(); return m_Icon; }
			protected set { m_Icon = value; }
		}

        /// <summary>
        /// Five BonusId/BonusNum pairs follow. Each id is loaded next to its count, so BonusIdN
        /// always goes with BonusNumN for the same N.
        /// </summary>
        protected Int32 m_BonusId1;
		public Int32 BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}

        protected Int32 m_BonusNum1;
		public Int32 BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}

        protected Int32 m_BonusId2;
		public Int32 BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}

        protected Int32 m_BonusNum2;
		public Int32 BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}

        protected Int32 m_BonusId3;
		public Int32 BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}

        protected Int32 m_BonusNum3;
		public Int32 BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}

        protected Int32 m_BonusId4;
		public Int32 BonusId4
		{
			get { Initialize(); return m_BonusId4; }
			protected set { m_BonusId4 = value; }
		}

        protected Int32 m_BonusNum4;
		public Int32 BonusNum4
		{
			get { Initialize(); return m_BonusNum4; }
			protected set { m_BonusNum4 = value; }
		}

        protected Int32 m_BonusId5;
		public Int32 BonusId5
		{
			get { Initialize(); return m_BonusId5; }
			protected set { m_BonusId5 = value; }
		}

        protected Int32 m_BonusNum5;
		public Int32 BonusNum5
		{
			get { Initialize(); return m_BonusNum5; }
			protected set { m_BonusNum5 = value; }
		}

		/// <summary>
		/// Sets the inherited m_HasBonus flag so base-class code treats this record as carrying
		/// bonus entries. No field is loaded here; loading waits until the first property read.
		/// </summary>
		public CarnivalHeroConfig_1150()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Fills every field on the first call and returns false on any later call. For example,
		/// reading Price on a new 1150 record runs the 22 Query calls below and returns what
		/// base.Initialize returns; reading Name afterwards finds m_Initialized set and returns at
		/// once.
		/// </summary>
		public override Boolean Initialize()
		{
			// Skipping again relies on m_Initialized being true. Until it is set, each getter call
			// repeats the whole load.
			if (m_Initialized)
			{
				return false;
			}
			// Assignments go through the protected setters, not the getters. Reading a getter here
			// before m_Initialized is set would call Initialize again from inside itself.
			this.Loops = this.QueryInt("Loops");
			this.No = this.QueryInt("No");
			this.Name = this.QueryString("Name");
			this.Title = this.QueryString("Title");
			this.Reset = this.QueryInt("Reset");
			this.Cond = this.QueryInt("Cond");
			this.FlipY = this.QueryBoolean("FlipY");
			// The suffixed array reader is used only for Offset. Every other field is a single
			// scalar or string.
			this.Offset = this.QueryIntArrayS("Offset");
			// Only present in this variant's load sequence. The 3040, 3080 and 3120 loads skip it,
			// because those classes declare no DScale.
			this.DScale = this.QueryFloat("DScale");
			this.Product = this.QueryString("Product");
			this.Price = this.QueryInt("Price");
			this.Icon = this.QueryString("Icon");
			// The ten bonus reads run in pair order, id then count, matching the property
			// declarations above.
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			this.BonusId5 = this.QueryInt("BonusId5");
			this.BonusNum5 = this.QueryInt("BonusNum5");
			// The base call runs last, after all derived fields are filled, so any base logic that
			// reads these properties sees loaded values. Its result becomes this method's result
			// on a first load.
			return base.Initialize();
		}
	}

	/// <summary>
	/// Registers this category with the config system through the attribute. The same argument is
	/// used on every category in this file.
	/// </summary>
	[ConfigAttribute(-1073741568)]
	public class CarnivalHeroConfig_3040Category : ThemeConfigCategory
	{
		/// <summary>
		/// Stays unset until EndInit runs on a category object. Code that reads it earlier gets
		/// null.
		/// </summary>
		public static CarnivalHeroConfig_3040Category Instance;

		/// <summary>
		/// Tells the base category which record class to create for each entry it loads, here
		/// CarnivalHeroConfig_3040.
		/// </summary>
		public override Type ConfigType => typeof(CarnivalHeroConfig_3040);

		/// <summary>
		/// Resource path, relative to the config root, from which the base category reads this
		/// variant's entries.
		/// </summary>
		public override string ConfigFile => "Theme/CarnivalHeroConfig_3040";

		/// <summary>
		/// Overridden to publish the singleton once loading has finished.
		/// </summary>
		public override void EndInit()
		{
			// The base EndInit runs first, so by the time Instance is set the base work is done.
			// If the base call throws, Instance is not assigned.
			base.EndInit();
			// The newest category object to finish EndInit replaces any earlier one held here.
			Instance = this;
		}
	}

	/// <summary>
	/// Record for the 3040 variant: the shared field set with no scale fields, loaded in 21 Query
	/// calls on the first property read.
	/// </summary>
	public class CarnivalHeroConfig_3040 : ThemeConfig
	{
        /// <summary>
        /// Same lazy pattern as the 1150 record. The fields are redeclared here rather than shared,
        /// because each variant is its own ThemeConfig subclass.
        /// </summary>
        protected Int32 m_Loops;
		public override Int32 Loops
		{
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}

        protected Int32 m_No;
		public override Int32 No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}

        protected String m_Name;
		public override String Name
		{
			get { Initialize(); return m_Name; }
			protected set { m_Name = value; }
		}

        /// <summary>
        /// Declared, not overridden, so it is reached only through a CarnivalHeroConfig_3040
        /// reference.
        /// </summary>
        protected String m_Title;
		public string Title
		{
			get { Initialize(); return m_Title; }
			protected set { m_Title = value; }
		}

        protected Int32 m_Reset;
		public override Int32 Reset
		{
			get { Initialize(); return m_Reset; }
			protected set { m_Reset = value; }
		}

        protected Int32 m_Cond;
		public override Int32 Cond
		{
			get { Initialize(); return m_Cond; }
			protected set { m_Cond = value; }
		}

        protected Boolean m_FlipY;
		public Boolean FlipY
		{
			get { Initialize(); return m_FlipY; }
			protected set { m_FlipY = value; }
		}

        /// <summary>
        /// Holds the array produced by QueryIntArrayS. Its length depends on the loaded data, so
        /// callers should not assume a fixed count.
        /// </summary>
        protected Int32[] m_Offset;
		public Int32[] Offset
		{
			get { Initialize(); return m_Offset; }
			protected set { m_Offset = value; }
		}

        protected String m_Product;
		public override String Product
		{
			get { Initialize(); return m_Product; }
			protected set { m_Product = value; }
		}

        protected Int32 m_Price;
		public override Int32 Price
		{
			get { Initialize(); return m_Price; }
			protected set { m_Price = value; }
		}

        protected String m_Icon;
		public override String Icon
		{
			get { Initialize(); return m_Icon; }
			protected set { m_Icon = value; }
		}

        protected Int32 m_BonusId1;
		public Int32 BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}

        protected Int32 m_BonusNum1;
		public Int32 BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}

        protected Int32 m_BonusId2;
		public Int32 BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}

        protected Int32 m_BonusNum2;
		public Int32 BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}

        protected Int32 m_BonusId3;
		public Int32 BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}

        protected Int32 m_BonusNum3;
		public Int32 BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}

        protected Int32 m_BonusId4;
		public Int32 BonusId4
		{
			get { Initialize(); return m_BonusId4; }
			protected set { m_BonusId4 = value; }
		}

        protected Int32 m_BonusNum4;
		public Int32 BonusNum4
		{
			get { Initialize(); return m_BonusNum4; }
			protected set { m_BonusNum4 = value; }
		}

        protected Int32 m_BonusId5;
		public Int32 BonusId5
		{
			get { Initialize(); return m_BonusId5; }
			protected set { m_BonusId5 = value; }
		}

        protected Int32 m_BonusNum5;
		public Int32 BonusNum5
		{
			get { Initialize(); return m_BonusNum5; }
			protected set { m_BonusNum5 = value; }
		}

		/// <summary>
		/// Marks the record as bonus-bearing through the inherited flag, matching the five bonus
		/// pairs this class loads.
		/// </summary>
		public CarnivalHeroConfig_3040()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Same one-time load as the other variants: fields first, then the base Initialize. Repeat
		/// calls return false.
		/// </summary>
		public override Boolean Initialize()
		{
			// Getters ignore the returned bool. It matters only to callers of Initialize that care
			// whether this call did the loading.
			if (m_Initialized)
			{
				return false;
			}
			// Each key string must match the column name in the data exactly. A wrong key changes
			// only the value that field receives.
			this.Loops = this.QueryInt("Loops");
			this.No = this.QueryInt("No");
			this.Name = this.QueryString("Name");
			this.Title = this.QueryString("Title");
			this.Reset = this.QueryInt("Reset");
			this.Cond = this.QueryInt("Cond");
			this.FlipY = this.QueryBoolean("FlipY");
			this.Offset = this.QueryIntArrayS("Offset");
			// Compared with the 1150 load, Product follows Offset directly here, because this
			// variant reads no DScale.
			this.Product = this.QueryString("Product");
			this.Price = this.QueryInt("Price");
			this.Icon = this.QueryString("Icon");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			this.BonusId5 = this.QueryInt("BonusId5");
			this.BonusNum5 = this.QueryInt("BonusNum5");
			// Called only on the first pass, because later calls return before reaching this line.
			return base.Initialize();
		}
	}

	/// <summary>
	/// Category for the 3080 variant, built the same way as the 3040 category.
	/// </summary>
	[ConfigAttribute(-1073741568)]
	public class CarnivalHeroConfig_3080Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs, so it cannot be used during loading.
		/// </summary>
		public static CarnivalHeroConfig_3080Category Instance;

		/// <summary>
		/// Binds this category to CarnivalHeroConfig_3080, so each entry loaded from the path below
		/// becomes that record type.
		/// </summary>
		public override Type ConfigType => typeof(CarnivalHeroConfig_3080);

		public override string ConfigFile => "Theme/CarnivalHeroConfig_3080";

		/// <summary>
		/// Runs the base EndInit before assigning Instance, so the category is published only after
		/// that call completes.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// Record for the 3080 variant, with the same fields and load order as the 3040 record.
	/// </summary>
	public class CarnivalHeroConfig_3080 : ThemeConfig
	{
        protected Int32 m_Loops;
		public override Int32 Loops
		{
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}

        protected Int32 m_No;
		public override Int32 No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}

        protected String m_Name;
		public override String Name
		{
			get { Initialize(); return m_Name; }
			protected set { m_Name = value; }
		}

        protected String m_Title;
		public string Title
		{
			get { Initialize(); return m_Title; }
			protected set { m_Title = value; }
		}

        protected Int32 m_Reset;
		public override Int32 Reset
		{
			get { Initialize(); return m_Reset; }
			protected set { m_Reset = value; }
		}

        protected Int32 m_Cond;
		public override Int32 Cond
		{
			get { Initialize(); return m_Cond; }
			protected set { m_Cond = value; }
		}

        protected Boolean m_FlipY;
		public Boolean FlipY
		{
			get { Initialize(); return m_FlipY; }
			protected set { m_FlipY = value; }
		}

        /// <summary>
        /// Offset is read as an int array, unlike the scalar fields around it.
        /// </summary>
        protected Int32[] m_Offset;
		public Int32[] Offset
		{
			get { Initialize(); return m_Offset; }
			protected set { m_Offset = value; }
		}

        protected String m_Product;
		public override String Product
		{
			get { Initialize(); return m_Product; }
			protected set { m_Product = value; }
		}

        protected Int32 m_Price;
		public override Int32 Price
		{
			get { Initialize(); return m_Price; }
			protected set { m_Price = value; }
		}

        protected String m_Icon;
		public override String Icon
		{
			get { Initialize(); return m_Icon; }
			protected set { m_Icon = value; }
		}

        protected Int32 m_BonusId1;
		public Int32 BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}

        protected Int32 m_BonusNum1;
		public Int32 BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}

        protected Int32 m_BonusId2;
		public Int32 BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}

        protected Int32 m_BonusNum2;
		public Int32 BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}

        protected Int32 m_BonusId3;
		public Int32 BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}

        protected Int32 m_BonusNum3;
		public Int32 BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}

        protected Int32 m_BonusId4;
		public Int32 BonusId4
		{
			get { Initialize(); return m_BonusId4; }
			protected set { m_BonusId4 = value; }
		}

        protected Int32 m_BonusNum4;
		public Int32 BonusNum4
		{
			get { Initialize(); return m_BonusNum4; }
			protected set { m_BonusNum4 = value; }
		}

        protected Int32 m_BonusId5;
		public Int32 BonusId5
		{
			get { Initialize(); return m_BonusId5; }
			protected set { m_BonusId5 = value; }
		}

        protected Int32 m_BonusNum5;
		public Int32 BonusNum5
		{
			get { Initialize(); return m_BonusNum5; }
			protected set { m_BonusNum5 = value; }
		}

		/// <summary>
		/// Sets the inherited bonus flag. All other state waits for the first getter call.
		/// </summary>
		public CarnivalHeroConfig_3080()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// On a first call, reads 21 values in declaration order and then calls the base
		/// Initialize. Once m_Initialized is set, it returns false at once.
		/// </summary>
		public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.Loops = this.QueryInt("Loops");
			this.No = this.QueryInt("No");
			this.Name = this.QueryString("Name");
			this.Title = this.QueryString("Title");
			this.Reset = this.QueryInt("Reset");
			this.Cond = this.QueryInt("Cond");
			this.FlipY = this.QueryBoolean("FlipY");
			this.Offset = this.QueryIntArrayS("Offset");
			this.Product = this.QueryString("Product");
			this.Price = this.QueryInt("Price");
			this.Icon = this.QueryString("Icon");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			this.BonusId5 = this.QueryInt("BonusId5");
			this.BonusNum5 = this.QueryInt("BonusNum5");
			// The base result is returned unchanged.
			return base.Initialize();
		}
	}

	/// <summary>
	/// Category for the 3100 variant. Its record type is the only one here with both DScale and
	/// MScale.
	/// </summary>
	[ConfigAttribute(-1073741568)]
	public class CarnivalHeroConfig_3100Category : ThemeConfigCategory
	{
		/// <summary>
		/// Set once EndInit has finished. Until then, readers get null.
		/// </summary>
		public static CarnivalHeroConfig_3100Category Instance;

		public override Type ConfigType => typeof(CarnivalHeroConfig_3100);

		public override string ConfigFile => "Theme/CarnivalHeroConfig_3100";

		/// <summary>
		/// The order is the same as in the other categories: base work first, then the static
		/// assignment.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// Record for the 3100 variant. Its first load runs 23 Query calls, two more than the 3040,
	/// 3080 and 3120 records because of the two scale fields.
	/// </summary>
	public class CarnivalHeroConfig_3100 : ThemeConfig
	{
        protected Int32 m_Loops;
		public override Int32 Loops
		{
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}

        protected Int32 m_No;
		public override Int32 No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}

        protected String m_Name;
		public override String Name
		{
			get { Initialize(); return m_Name; }
			protected set { m_Name = value; }
		}

        protected String m_Title;
		public string Title
		{
			get { Initialize(); return m_Title; }
			protected set { m_Title = value; }
		}

        protected Int32 m_Reset;
		public override Int32 Reset
		{
			get { Initialize(); return m_Reset; }
			protected set { m_Reset = value; }
		}

        protected Int32 m_Cond;
		public override Int32 Cond
		{
			get { Initialize(); return m_Cond; }
			protected set { m_Cond = value; }
		}

        protected Boolean m_FlipY;
		public Boolean FlipY
		{
			get { Initialize(); return m_FlipY; }
			protected set { m_FlipY = value; }
		}

        protected Int32[] m_Offset;
		public Int32[] Offset
		{
			get { Initialize(); return m_Offset; }
			protected set { m_Offset = value; }
		}

        /// <summary>
        /// A float scale read with QueryFloat, just before MScale in the load order.
        /// </summary>
        protected Single m_DScale;
		public Single DScale
		{
			get { Initialize(); return m_DScale; }
			protected set { m_DScale = value; }
		}

        /// <summary>
        /// A second float scale that only this variant declares and loads.
        /// </summary>
        protected Single m_MScale;
		public Single MScale
		{
			get { Initialize(); return m_MScale; }
			protected set { m_MScale = value; }
		}

        protected String m_Product;
		public override String Product
		{
			get { Initialize(); return m_Product; }
			protected set { m_Product = value; }
		}

        protected Int32 m_Price;
		public override Int32 Price
		{
			get { Initialize(); return m_Price; }
			protected set { m_Price = value; }
		}

        protected String m_Icon;
		public override String Icon
		{
			get { Initialize(); return m_Icon; }
			protected set { m_Icon = value; }
		}

        protected Int32 m_BonusId1;
		public Int32 BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}

        protected Int32 m_BonusNum1;
		public Int32 BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}

        protected Int32 m_BonusId2;
		public Int32 BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}

        protected Int32 m_BonusNum2;
		public Int32 BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}

        protected Int32 m_BonusId3;
		public Int32 BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}

        protected Int32 m_BonusNum3;
		public Int32 BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}

        protected Int32 m_BonusId4;
		public Int32 BonusId4
		{
			get { Initialize(); return m_BonusId4; }
			protected set { m_BonusId4 = value; }
		}

        protected Int32 m_BonusNum4;
		public Int32 BonusNum4
		{
			get { Initialize(); return m_BonusNum4; }
			protected set { m_BonusNum4 = value; }
		}

        protected Int32 m_BonusId5;
		public Int32 BonusId5
		{
			get { Initialize(); return m_BonusId5; }
			protected set { m_BonusId5 = value; }
		}

        protected Int32 m_BonusNum5;
		public Int32 BonusNum5
		{
			get { Initialize(); return m_BonusNum5; }
			protected set { m_BonusNum5 = value; }
		}

		/// <summary>
		/// Flags the record as bonus-bearing. Loading still waits for the first property read.
		/// </summary>
		public CarnivalHeroConfig_3100()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Same pattern as the other records: guard, sequential reads, then the base call.
		/// </summary>
		public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.Loops = this.QueryInt("Loops");
			this.No = this.QueryInt("No");
			this.Name = this.QueryString("Name");
			this.Title = this.QueryString("Title");
			this.Reset = this.QueryInt("Reset");
			this.Cond = this.QueryInt("Cond");
			this.FlipY = this.QueryBoolean("FlipY");
			this.Offset = this.QueryIntArrayS("Offset");
			// The two scale reads sit between Offset and Product, matching where their properties
			// are declared.
			this.DScale = this.QueryFloat("DScale");
			// Adding a field to this variant means adding its property and a matching Query line
			// here. A property without a line here stays at its default.
			this.MScale = this.QueryFloat("MScale");
			this.Product = this.QueryString("Product");
			this.Price = this.QueryInt("Price");
			this.Icon = this.QueryString("Icon");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			this.BonusId5 = this.QueryInt("BonusId5");
			this.BonusNum5 = this.QueryInt("BonusNum5");
			// Reached only on the first call, after all 23 fields are assigned.
			return base.Initialize();
		}
	}

	/// <summary>
	/// Category for the 3120 variant. Like the others, it contributes only its record type, its
	/// path and the singleton hook.
	/// </summary>
	[ConfigAttribute(-1073741568)]
	public class CarnivalHeroConfig_3120Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs. A later category object that finishes EndInit replaces it.
		/// </summary>
		public static CarnivalHeroConfig_3120Category Instance;

		public override Type ConfigType => typeof(CarnivalHeroConfig_3120);

		public override string ConfigFile => "Theme/CarnivalHeroConfig_3120";

		/// <summary>
		/// Publishes the category only after base.EndInit has returned.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// Record for the 3120 variant, with the same 21-field set as the 3040 and 3080 records.
	/// </summary>
	public class CarnivalHeroConfig_3120 : ThemeConfig
	{
        protected Int32 m_Loops;
		public override Int32 Loops
		{
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}

        protected Int32 m_No;
		public override Int32 No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}

        protected String m_Name;
		public override String Name
		{
			get { Initialize(); return m_Name; }
			protected set { m_Name = value; }
		}

        protected String m_Title;
		public string Title
		{
			get { Initialize(); return m_Title; }
			protected set { m_Title = value; }
		}

        protected Int32 m_Reset;
		public override Int32 Reset
		{
			get { Initialize(); return m_Reset; }
			protected set { m_Reset = value; }
		}

        protected Int32 m_Cond;
		public override Int32 Cond
		{
			get { Initialize(); return m_Cond; }
			protected set { m_Cond = value; }
		}

        protected Boolean m_FlipY;
		public Boolean FlipY
		{
			get { Initialize(); return m_FlipY; }
			protected set { m_FlipY = value; }
		}

        /// <summary>
        /// Filled by QueryIntArrayS during the first Initialize.
        /// </summary>
        protected Int32[] m_Offset;
		public Int32[] Offset
		{
			get { Initialize(); return m_Offset; }
			protected set { m_Offset = value; }
		}

        protected String m_Product;
		public override String Product
		{
			get { Initialize(); return m_Product; }
			protected set { m_Product = value; }
		}

        protected Int32 m_Price;
		public override Int32 Price
		{
			get { Initialize(); return m_Price; }
			protected set { m_Price = value; }
		}

        protected String m_Icon;
		public override String Icon
		{
			get { Initialize(); return m_Icon; }
			protected set { m_Icon = value; }
		}

        protected Int32 m_BonusId1;
		public Int32 BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}

        protected Int32 m_BonusNum1;
		public Int32 BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}

        protected Int32 m_BonusId2;
		public Int32 BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}

        protected Int32 m_BonusNum2;
		public Int32 BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}

        protected Int32 m_BonusId3;
		public Int32 BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}

        protected Int32 m_BonusNum3;
		public Int32 BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}

        protected Int32 m_BonusId4;
		public Int32 BonusId4
		{
			get { Initialize(); return m_BonusId4; }
			protected set { m_BonusId4 = value; }
		}

        protected Int32 m_BonusNum4;
		public Int32 BonusNum4
		{
			get { Initialize(); return m_BonusNum4; }
			protected set { m_BonusNum4 = value; }
		}

        protected Int32 m_BonusId5;
		public Int32 BonusId5
		{
			get { Initialize(); return m_BonusId5; }
			protected set { m_BonusId5 = value; }
		}

        protected Int32 m_BonusNum5;
		public Int32 BonusNum5
		{
			get { Initialize(); return m_BonusNum5; }
			protected set { m_BonusNum5 = value; }
		}

		/// <summary>
		/// Sets the inherited m_HasBonus flag, as every record constructor here does.
		/// </summary>
		public CarnivalHeroConfig_3120()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false when already initialized. Otherwise it loads every field and returns the
		/// base Initialize result.
		/// </summary>
		public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.Loops = this.QueryInt("Loops");
			this.No = this.QueryInt("No");
			this.Name = this.QueryString("Name");
			this.Title = this.QueryString("Title");
			this.Reset = this.QueryInt("Reset");
			this.Cond = this.QueryInt("Cond");
			this.FlipY = this.QueryBoolean("FlipY");
			// The array-valued field. Every other read here returns a single scalar or string.
			this.Offset = this.QueryIntArrayS("Offset");
			this.Product = this.QueryString("Product");
			this.Price = this.QueryInt("Price");
			this.Icon = this.QueryString("Icon");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			this.BonusId5 = this.QueryInt("BonusId5");
			this.BonusNum5 = this.QueryInt("BonusNum5");
			// The base Initialize runs only after every field above has been assigned.
			return base.Initialize();
		}
	}

	/// <summary>
	/// Category for the 3160 variant, registered with the same attribute argument as the other
	/// categories.
	/// </summary>
	[ConfigAttribute(-1073741568)]
	public class CarnivalHeroConfig_3160Category : ThemeConfigCategory
	{
		/// <summary>
		/// Holds the category object once its EndInit has finished, and null before that.
		/// </summary>
		public static CarnivalHeroConfig_3160Category Instance;

		/// <summary>
		/// The record class that the base category creates for each entry read from the path below.
		/// </summary>
		public override Type ConfigType => typeof(CarnivalHeroConfig_3160);

		public override string ConfigFile => "Theme/CarnivalHeroConfig_3160";

		/// <summary>
		/// Same publish step as the other categories: base EndInit first, then the Instance
		/// assignment.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
