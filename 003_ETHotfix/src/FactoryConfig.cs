/*
 * Loads shape-factory rows from Shape/ShapeFactoryConfig, each with integer columns such as Gold,
 * Hp and Slot and three Fix64 columns, and indexes which key unlocks each slot. After the base
 * initialization, OnInitialized walks every row and maps its zero-based slot to a key, and
 * GetSlotCount and GetSlotUnlockLevel read that map. Rows load their columns lazily: each property
 * getter calls Initialize, which fills all twelve fields once through the setters. Instance is
 * assigned in EndInit, after base.EndInit has run.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(ConfigName.ShapeFactoryConfig)]
	public class ShapeFactoryConfigCategory : ACategory<ShapeFactoryConfig>
    {
		/// <summary>
		/// Maps a zero-based slot to the key of the first row visited with that slot; later rows
		/// with the same slot are ignored by the ContainsKey check.
		/// </summary>
		private Dictionary<int, int> m_Slot2Level;

		public static ShapeFactoryConfigCategory Instance = null;

		protected override void OnInitialized()
        {
            base.OnInitialized();

			m_Slot2Level = new Dictionary<int, int>();
			dict.Foreach(key =>
            {
				// The Slot column is one-based in the data, so a row with Slot 1 lands at index 0.
				// Example: keys 1, 5 and 10 visited in that order with Slot 1, 1 and 2 give {0:1,
				// 1:10}, so GetSlotCount returns 2 and slot 1 unlocks at key 10.
				int slot = dict[key].Slot - 1;
				
				if (!m_Slot2Level.ContainsKey(slot))
                {
					m_Slot2Level.Add(slot, key);
				}
			});
		}

		/// <summary>
		/// Counts distinct slots, not rows, because rows that share a slot add only one entry.
		/// </summary>
		public int GetSlotCount()
        {
			return m_Slot2Level.Count;
		}

		/// <summary>
		/// The slot is zero-based, matching the map keys. A slot no row declares returns 0; with
		/// the map above, slot 2 gives 0.
		/// </summary>
		public int GetSlotUnlockLevel(int slot)
        {
			if (m_Slot2Level.TryGetValue(slot, out int level))
            {
				return level;
            }

			return 0;
		}

		public override System.Type ConfigType
		{
			get
			{
				return typeof(ShapeFactoryConfig);
			}
		}

		public override string ConfigFile 
		{
			get
			{
				return "Shape/ShapeFactoryConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ShapeFactoryConfig : IConfig
	{
		#region 配置项
		protected int m_Gold;
		protected int m_Diamond;
		protected int m_Exp;
		protected int m_Exchange;
		protected int m_Hp;
		protected int m_Atk;
		protected int m_Def;
		protected int m_Res;
		protected int m_Slot;
		protected Fix64 m_InitCd;
		protected Fix64 m_ShapeCd;
		protected Fix64 m_AttrPercent;
		#endregion

		#region 获取
		public int Gold
		{
			get
			{
				Initialize();
				return this.m_Gold;
			}
			protected set{ this.m_Gold = value;}
		}
		public int Diamond
		{
			get
			{
				Initialize();
				return this.m_Diamond;
			}
			protected set{ this.m_Diamond = value;}
		}
		public int Exp
		{
			get
			{
				Initialize();
				return this.m_Exp;
			}
			protected set{ this.m_Exp = value;}
		}
		public int Exchange
		{
			get
			{
				Initialize();
				return this.m_Exchange;
			}
			protected set{ this.m_Exchange = value;}
		}
		public int Hp
		{
			get
			{
				Initialize();
				return this.m_Hp;
			}
			protected set{ this.m_Hp = value;}
		}
		public int Atk
		{
			get
			{
				Initialize();
				return this.m_Atk;
			}
			protected set{ this.m_Atk = value;}
		}
		public int Def
		{
			get
			{
				Initialize();
				return this.m_Def;
			}
			protected set{ this.m_Def = value;}
		}
		public int Res
		{
			get
			{
				Initialize();
				return this.m_Res;
			}
			protected set{ this.m_Res = value;}
		}
		public int Slot
		{
			get
			{
				Initialize();
				return this.m_Slot;
			}
			protected set{ this.m_Slot = value;}
		}
		public Fix64 InitCd
		{
			get
			{
				Initialize();
				return this.m_InitCd;
			}
			protected set{ this.m_InitCd = value;}
		}
		public Fix64 ShapeCd
		{
			get
			{
				Initialize();
				return this.m_ShapeCd;
			}
			protected set{ this.m_ShapeCd = value;}
		}
		public Fix64 AttrPercent
		{
			get
			{
				Initialize();
				return this.m_AttrPercent;
			}
			protected set{ this.m_AttrPercent = value;}
		}
		#endregion

		public ShapeFactoryConfig()
		{
			m_HasBonus =false;
		}

		/// <summary>
		/// 子类可以复写这个方法！返回值表示是否真的执行！如果你的子类不调用这个方法，请返回false
		/// </summary>
		/// <returns></returns>
		public override bool Initialize()
		{
			if(m_Initialized)
			{
				return false;
			}
			Gold = QueryInt("Gold");
			Diamond = QueryInt("Diamond");
			Exp = QueryInt("Exp");
			Exchange = QueryInt("Exchange");
			Hp = QueryInt("Hp");
			Atk = QueryInt("Atk");
			Def = QueryInt("Def");
			Res = QueryInt("Res");
			Slot = QueryInt("Slot");
			InitCd = QueryFix64("InitCd");
			ShapeCd = QueryFix64("ShapeCd");
			AttrPercent = QueryFix64("AttrPercent");

            return base.Initialize();
        }
	}
}
