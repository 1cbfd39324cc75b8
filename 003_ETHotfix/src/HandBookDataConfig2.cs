/*
 * One row of the second handbook table: a System number and three bonus slots, each an ItemType
 * read through QueryEnum plus an id and a count, loaded on the first getter access. The text
 * helpers build keys from the row Id alone, without touching the loaded columns. GetTaskConfigs
 * asks HandBookTaskConfig2Category for the tasks filed under this Id.
 */
using System.Collections.Generic;
using ETModel;
using System;

namespace ETHotfix
{
    public class HandBookDataConfig2: IConfig
    {
	    protected Int32 m_System;
	    protected ETModel.ItemType m_BonusType1;
	    protected Int32 m_BonusId1;
	    protected Int32 m_BonusNum1;
	    protected ETModel.ItemType m_BonusType2;
	    protected Int32 m_BonusId2;
	    protected Int32 m_BonusNum2;
	    protected ETModel.ItemType m_BonusType3;
	    protected Int32 m_BonusNum3;
	    protected Int32 m_BonusId3;

        public List<HandBookTaskConfig2> GetTaskConfigs()
        {
            // Reaches the task category through its static Instance field, so a null Instance
            // would throw here.
            return HandBookTaskConfig2Category.Instance.GetConfigs(this.Id);
        }

        public string GetName()
        {
            // Each text helper prefixes the Id with a fixed tag. For Id 12 this gives FN_12 here,
            // and FC_12, FS_12 and FD_12 in the next three helpers.
            return $"FN_{this.Id}";
        }

        public string GetUnlockCondition()
        {
            return $"FC_{this.Id}";
        }

        public string GetSimpleUnlock()
        {
            return $"FS_{this.Id}";
        }

        public string GetDesc()
        {
            return $"FD_{this.Id}";
        }

        /// <summary>
        /// 这个类的配置数据必
        /// </summary>
        public Int32 System
		{
			get{ Initialize(); return this.m_System; }
			protected set{ this.m_System = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public ETModel.ItemType BonusType1
		{
			get{ Initialize(); return this.m_BonusType1; }
			protected set{ this.m_BonusType1 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusId1
		{
			get{ Initialize(); return this.m_BonusId1; }
			protected set{ this.m_BonusId1 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusNum1
		{
			get{ Initialize(); return this.m_BonusNum1; }
			protected set{ this.m_BonusNum1 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public ETModel.ItemType BonusType2
		{
			get{ Initialize(); return this.m_BonusType2; }
			protected set{ this.m_BonusType2 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusId2
		{
			get{ Initialize(); return this.m_BonusId2; }
			protected set{ this.m_BonusId2 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusNum2
		{
			get{ Initialize(); return this.m_BonusNum2; }
			protected set{ this.m_BonusNum2 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public ETModel.ItemType BonusType3
		{
			get{ Initialize(); return this.m_BonusType3; }
			protected set{ this.m_BonusType3 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusNum3
		{
			get{ Initialize(); return this.m_BonusNum3; }
			protected set{ this.m_BonusNum3 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusId3
		{
			get{ Initialize(); return this.m_BonusId3; }
			protected set{ this.m_BonusId3 = value; }
		}

		public HandBookDataConfig2()
		{
			// Second handbook rows set the base m_HasBonus flag true, like the pool rows.
			m_HasBonus = true;
		}

        public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// The BonusType columns go through QueryEnum, so their cells must name
			// ETModel.ItemType members. The third pair reads its count before its id, which
			// changes nothing because each field is set on its own.
			this.System = QueryInt("System");
			this.BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusType2 = QueryEnum<ETModel.ItemType>("BonusType2");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusType3 = QueryEnum<ETModel.ItemType>("BonusType3");
			this.BonusNum3 = QueryInt("BonusNum3");
			this.BonusId3 = QueryInt("BonusId3");

			return base.Initialize();
		}
	}
}
