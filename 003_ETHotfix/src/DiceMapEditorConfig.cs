using NLog;

namespace ETHotfix
{
	public class DiceMapEditorConfig : ETModel.IConfig
	{
		/// <summary>
		/// These are forty separate fields rather than an array, each tied to one column named X_
		/// plus its number. Code that wants the value for a given number must use the property with
		/// that number, since there is no indexer.
		/// </summary>
		protected int m_X_1;
		protected int m_X_2;
		protected int m_X_3;
		protected int m_X_4;
		protected int m_X_5;
		protected int m_X_6;
		protected int m_X_7;
		protected int m_X_8;
		protected int m_X_9;
		protected int m_X_10;
		protected int m_X_11;
		protected int m_X_12;
		protected int m_X_13;
		protected int m_X_14;
		protected int m_X_15;
		protected int m_X_16;
		protected int m_X_17;
		protected int m_X_18;
		protected int m_X_19;
		protected int m_X_20;
		protected int m_X_21;
		protected int m_X_22;
		protected int m_X_23;
		protected int m_X_24;
		protected int m_X_25;
		protected int m_X_26;
		protected int m_X_27;
		protected int m_X_28;
		protected int m_X_29;
		protected int m_X_30;
		protected int m_X_31;
		protected int m_X_32;
		protected int m_X_33;
		protected int m_X_34;
		protected int m_X_35;
		protected int m_X_36;
		protected int m_X_37;
		protected int m_X_38;
		protected int m_X_39;
		/// <summary>
		/// X_40 is the last column. Adding X_41 needs a new field, a property and a QueryInt line,
		/// and the column name string must match exactly.
		/// </summary>
		protected int m_X_40;
		
		public int X_1
		{
			get
			{
				// Reading X_1 first triggers the load of all forty columns. Later reads stop at
				// the m_Initialized check once that flag is set.
				Initialize();
				return m_X_1;
			}
			// The protected setter writes the field directly without calling Initialize, which is
			// why Initialize can use it without recursing into itself.
			protected set
			{
				m_X_1 = value;
			}
		}
		
		public int X_2
		{
			get
			{
				Initialize();
				return m_X_2;
			}
			protected set
			{
				m_X_2 = value;
			}
		}
		
		public int X_3
		{
			get
			{
				Initialize();
				return m_X_3;
			}
			protected set
			{
				m_X_3 = value;
			}
		}
		
		public int X_4
		{
			get
			{
				Initialize();
				return m_X_4;
			}
			protected set
			{
				m_X_4 = value;
			}
		}
		
		public int X_5
		{
			get
			{
				Initialize();
				return m_X_5;
			}
			protected set
			{
				m_X_5 = value;
			}
		}
		
		public int X_6
		{
			get
			{
				Initialize();
				return m_X_6;
			}
			protected set
			{
				m_X_6 = value;
			}
		}
		
		public int X_7
		{
			get
			{
				Initialize();
				return m_X_7;
			}
			protected set
			{
				m_X_7 = value;
			}
		}
		
		public int X_8
		{
			get
			{
				Initialize();
				return m_X_8;
			}
			protected set
			{
				m_X_8 = value;
			}
		}
		
		public int X_9
		{
			get
			{
				Initialize();
				return m_X_9;
			}
			protected set
			{
				m_X_9 = value;
			}
		}
		
		public int X_10
		{
			get
			{
				Initialize();
				return m_X_10;
			}
			protected set
			{
				m_X_10 = value;
			}
		}
		
		public int X_11
		{
			get
			{
				Initialize();
				return m_X_11;
			}
			protected set
			{
				m_X_11 = value;
			}
		}
		
		public int X_12
		{
			get
			{
				Initialize();
				return m_X_12;
			}
			protected set
			{
				m_X_12 = value;
			}
		}
		
		public int X_13
		{
			get
			{
				Initialize();
				return m_X_13;
			}
			protected set
			{
				m_X_13 = value;
			}
		}
		
		public int X_14
		{
			get
			{
				Initialize();
				return m_X_14;
			}
			protected set
			{
				m_X_14 = value;
			}
		}
		
		public int X_15
		{
			get
			{
				Initialize();
				return m_X_15;
			}
			protected set
			{
				m_X_15 = value;
			}
		}
		
		public int X_16
		{
			get
			{
				Initialize();
				return m_X_16;
			}
			protected set
			{
				m_X_16 = value;
			}
		}
		
		public int X_17
		{
			get
			{
				Initialize();
				return m_X_17;
			}
			protected set
			{
				m_X_17 = value;
			}
		}
		
		public int X_18
		{
			get
			{
				Initialize();
				return m_X_18;
			}
			protected set
			{
				m_X_18 = value;
			}
		}
		
		public int X_19
		{
			get
			{
				Initialize();
				return m_X_19;
			}
			protected set
			{
				m_X_19 = value;
			}
		}
		
		public int X_20
		{
			get
			{
				Initialize();
				return m_X_20;
			}
			protected set
			{
				m_X_20 = value;
			}
		}
		
		public int X_21
		{
			get
			{
				Initialize();
				return m_X_21;
			}
			protected set
			{
				m_X_21 = value;
			}
		}
		
		public int X_22
		{
			get
			{
				Initialize();
				return m_X_22;
			}
			protected set
			{
				m_X_22 = value;
			}
		}
		
		public int X_23
		{
			get
			{
				Initialize();
				return m_X_23;
			}
			protected set
			{
				m_X_23 = value;
			}
		}
		
		public int X_24
		{
			get
			{
				Initialize();
				return m_X_24;
			}
			protected set
			{
				m_X_24 = value;
			}
		}
		
		public int X_25
		{
			get
			{
				Initialize();
				return m_X_25;
			}
			protected set
			{
				m_X_25 = value;
			}
		}
		
		public int X_26
		{
			get
			{
				Initialize();
				return m_X_26;
			}
			protected set
			{
				m_X_26 = value;
			}
		}
		
		public int X_27
		{
			get
			{
				Initialize();
				return m_X_27;
			}
			protected set
			{
				m_X_27 = value;
			}
		}
		
		public int X_28
		{
			get
			{
				Initialize();
				return m_X_28;
			}
			protected set
			{
				m_X_28 = value;
			}
		}
		
		public int X_29
		{
			get
			{
				Initialize();
				return m_X_29;
			}
			protected set
			{
				m_X_29 = value;
			}
		}
		
		public int X_30
		{
			get
			{
				Initialize();
				return m_X_30;
			}
			protected set
			{
				m_X_30 = value;
			}
		}
		
		public int X_31
		{
			get
			{
				Initialize();
				return m_X_31;
			}
			protected set
			{
				m_X_31 = value;
			}
		}
		
		public int X_32
		{
			get
			{
				Initialize();
				return m_X_32;
			}
			protected set
			{
				m_X_32 = value;
			}
		}
		
		public int X_33
		{
			get
			{
				Initialize();
				return m_X_33;
			}
			protected set
			{
				m_X_33 = value;
			}
		}
		
		public int X_34
		{
			get
			{
				Initialize();
				return m_X_34;
			}
			protected set
			{
				m_X_34 = value;
			}
		}
		
		public int X_35
		{
			get
			{
				Initialize();
				return m_X_35;
			}
			protected set
			{
				m_X_35 = value;
			}
		}
		
		public int X_36
		{
			get
			{
				Initialize();
				return m_X_36;
			}
			protected set
			{
				m_X_36 = value;
			}
		}
		
		public int X_37
		{
			get
			{
				Initialize();
				return m_X_37;
			}
			protected set
			{
				m_X_37 = value;
			}
		}
		
		public int X_38
		{
			get
			{
				Initialize();
				return m_X_38;
			}
			protected set
			{
				m_X_38 = value;
			}
		}
		
		public int X_39
		{
			get
			{
				Initialize();
				return m_X_39;
			}
			protected set
			{
				m_X_39 = value;
			}
		}
		
		/// <summary>
		/// Every getter follows the same pattern of Initialize, then return the field. A field
		/// never read through its own property is still filled when any other property triggers the
		/// load.
		/// </summary>
		public int X_40
		{
			get
			{
				Initialize();
				return m_X_40;
			}
			protected set
			{
				m_X_40 = value;
			}
		}
		

		public DiceMapEditorConfig()
		{
			// m_HasBonus is false here, as in the other rows of this document that have no BonusId
			// columns.
			m_HasBonus = false;
		}
	
		public override bool Initialize()
	    {
	        // Returns false immediately when m_Initialized is already set, so none of the forty
	        // queries run again while the flag stays set.
	        if (m_Initialized)
	        {
	            return false;
	        }

			// Columns are read in numeric order, X_1 to X_40. If a QueryInt call throws, the
			// fields after it keep their default of zero and base.Initialize is not reached.
			X_1 = QueryInt("X_1");
			X_2 = QueryInt("X_2");
			X_3 = QueryInt("X_3");
			X_4 = QueryInt("X_4");
			X_5 = QueryInt("X_5");
			X_6 = QueryInt("X_6");
			X_7 = QueryInt("X_7");
			X_8 = QueryInt("X_8");
			X_9 = QueryInt("X_9");
			X_10 = QueryInt("X_10");
			X_11 = QueryInt("X_11");
			X_12 = QueryInt("X_12");
			X_13 = QueryInt("X_13");
			X_14 = QueryInt("X_14");
			X_15 = QueryInt("X_15");
			X_16 = QueryInt("X_16");
			X_17 = QueryInt("X_17");
			X_18 = QueryInt("X_18");
			X_19 = QueryInt("X_19");
			X_20 = QueryInt("X_20");
			X_21 = QueryInt("X_21");
			X_22 = QueryInt("X_22");
			X_23 = QueryInt("X_23");
			X_24 = QueryInt("X_24");
			X_25 = QueryInt("X_25");
			X_26 = QueryInt("X_26");
			X_27 = QueryInt("X_27");
			X_28 = QueryInt("X_28");
			X_29 = QueryInt("X_29");
			X_30 = QueryInt("X_30");
			X_31 = QueryInt("X_31");
			X_32 = QueryInt("X_32");
			X_33 = QueryInt("X_33");
			X_34 = QueryInt("X_34");
			X_35 = QueryInt("X_35");
			X_36 = QueryInt("X_36");
			X_37 = QueryInt("X_37");
			X_38 = QueryInt("X_38");
			X_39 = QueryInt("X_39");
			X_40 = QueryInt("X_40");
            // base.Initialize is called last, after all forty fields hold their column values, and
            // its return becomes the result of this load.
            return base.Initialize();
	    }

	}
}
