/*
 * Holds one random-event row for a dice map cell type. A row has the cell type, a weight, a main
 * argument, an integer array of sub-arguments, a flag for hiding the result text, and up to three
 * rewards given as id and value. Each getter calls Initialize first, so the eleven fields load
 * together on first read, and m_Initialized stops repeated loading. The constructor marks the row
 * as having bonus columns.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 骰子格子类型==随机事件
	/// </summary>
	public class DiceMapRandomEventConfig : IConfig
	{
		/// <summary>对应的骰子格子类型</summary>
		protected int m_Type;
		
		/// <summary>优先级权重</summary>
		protected int m_Weight;
		
		/// <summary>应用给这个格子的主参数</summary>
		protected int m_Arg;
		
		/// <summary>应用给这个格子的子参数</summary>
		protected int[] m_SubArgs;
		
		/// <summary>不在骰子格子选中后显示结果描述</summary>
		protected bool m_NotShow;
		
		/// <summary>奖励1</summary>
		protected int m_BonusId1;
		
		/// <summary>奖励1数值</summary>
		protected int m_BonusNum1;
		
		/// <summary>奖励2</summary>
		protected int m_BonusId2;
		
		/// <summary>奖励2数值</summary>
		protected int m_BonusNum2;
		
		/// <summary>奖励3</summary>
		protected int m_BonusId3;
		
		/// <summary>奖励3数值</summary>
		protected int m_BonusNum3;
		
				
		/// <summary>对应的骰子格子类型</summary>
		public int Type
		{
			// Lazy read used by every property, so the value comes from Initialize, not from the
			// constructor.
			get
			{
				Initialize();
				return m_Type;
			}
			protected set => m_Type = value;
		}

				
        /// <summary>优先级权重</summary>
		public int Weight
		{
			get
			{
				Initialize();
				return m_Weight;
			}
			protected set => m_Weight = value;
		}

				
        /// <summary>应用给这个格子的主参数</summary>
		public int Arg
		{
			get
			{
				Initialize();
				return m_Arg;
			}
			protected set => m_Arg = value;
		}

				
        /// <summary>应用给这个格子的子参数</summary>
		public int[] SubArgs
		{
			// Returns the stored array itself, so a caller writing into it changes this row for
			// every later reader.
			get
			{
				Initialize();
				return m_SubArgs;
			}
			protected set => m_SubArgs = value;
		}

				
        /// <summary>在骰子格子选中后不显示结果描述</summary>
		public bool NotShow
		{
			get
			{
				Initialize();
				return m_NotShow;
			}
			protected set => m_NotShow = value;
		}

				
        /// <summary>奖励1</summary>
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set => m_BonusId1 = value;
		}

				
        /// <summary>奖励1数值</summary>
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set => m_BonusNum1 = value;
		}

				
        /// <summary>奖励2</summary>
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set => m_BonusId2 = value;
		}

				
        /// <summary>奖励2数值</summary>
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set => m_BonusNum2 = value;
		}

				
        /// <summary>奖励3</summary>
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set => m_BonusId3 = value;
		}

				
        /// <summary>奖励3数值</summary>
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set => m_BonusNum3 = value;
		}
		
		/// <summary>
		/// m_HasBonus is set at construction, so it holds before any field is loaded.
		/// </summary>
		public DiceMapRandomEventConfig()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false once initialized. Otherwise it reads all columns and returns the base
		/// result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Type = QueryInt("Type");
			Weight = QueryInt("Weight");
			Arg = QueryInt("Arg");
			// SubArgs is the only array column and is read with QueryIntArrayS rather than
			// QueryInt.
			SubArgs = QueryIntArrayS("SubArgs");
			NotShow = QueryBoolean("NotShow");
			// Rewards here have no type column, only an id and a value.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}
	}
}
