/*
 * Holds one row of the shape table: item, model, skill, quality, growth group, decomposition
 * output and base attribute arrays. Each property getter calls Initialize, so columns are read on
 * first access. The helper methods link a row to other categories: item quality selects chip costs
 * in ShapeChipConfigCategory, and Group selects the star rows in ShapesStarConfigCategory that
 * scale the base attributes. The named constants are shape IDs.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{	
	public class ShapesConfig: DecomposeConfig
	{
		public const int ShapeDefault = 100;
		public const int ShapeShip = 101;
		public const int ShapeLion = 102;
		public const int ShapeTank = 103;
		public const int ShapeDream = 104;
		public const int ShapeElephant = 105;
		public const int ShapeTooth = 106;
		public const int ShapeDemon = 107;
		public const int ShapeMachinery = 108;
		public const int ShapeElf = 109;
		public const int ShapeHuman = 110;
		public const int ShapeViolence = 111;
		public const int ShapeSanctuary = 112;
		public const int ShapeDragon = 113;
		public const int ShapeFrozen = 114;
		public const int ShapeGhostShark = 115;
		public const int ShapeCruiseShip = 116;
		
		/// <summary>
		/// A shape counts as disabled if its own Disable column is set or if ItemOpenConfigCategory
		/// does not report its Item as enabled.
		/// </summary>
		public bool IsDisable()
		{
			return Disable || !ItemOpenConfigCategory.Instance.IsEnable(Item);
		}
		
		/// <summary>
		/// The chip count is looked up by the quality of the shape's item. It is 0 when no chip row
		/// exists for that quality.
		/// </summary>
		public int GetComposeChip()
		{
			var quality = (int)ItemConfigCategory.Instance.GetItemQuality(Item);
			var config = ShapeChipConfigCategory.Instance.Get(quality);
			return config?.GetComposeNum() ?? 0;
		}

		/// <summary>
		/// Passes star + 1 to the chip row, so star 2 asks GetStarChipNum(3). It returns 0 when no
		/// chip row exists for the quality.
		/// </summary>
		public int GetUpgradeStarChip(int star)
		{
			var quality = (int)ItemConfigCategory.Instance.GetItemQuality(Item);
			var config = ShapeChipConfigCategory.Instance.Get(quality);
			return config?.GetStarChipNum(star+1) ?? 0;
		}

        public int GetMaxStar()
        {
            return ShapesStarConfigCategory.Instance.GetMaxStar(Group);
        }

	    public ShapesStarConfig GetStarConfig(int star)
	    {
	        return ShapesStarConfigCategory.Instance.GetConfig(Group, star);
        }

        /// <summary>
        /// Same as GetAttrs at the group's maximum star, with the default exchange of one hundred.
        /// </summary>
        public void GetAttrsOfMax(Dictionary<string, Fix64> attrs)
        {
            GetAttrs(attrs, ShapesStarConfigCategory.Instance.GetMaxStar(Group));
        }

	    /// <summary>
	    /// Uses an exchange of one hundred, which the overload below turns into a factor of 1.
	    /// </summary>
	    public void GetAttrs(Dictionary<string, Fix64> attrs, int star)
	    {
	        GetAttrs(attrs, star, Fix64.hundred);
	    }

	    /// <summary>
	    /// Each BaseAttr[i] gets exchange/100 × BaseValue[i] × the star row's BaseValue[i], passed
	    /// to AddValue under the key prefix + name. Example: exchange 50, base 200 and star
	    /// multiplier 1.5 give 150. With no star row the multiplier is 1. BaseValue and the star
	    /// row's BaseValue must be at least as long as BaseAttr. A null attrs adds nothing.
	    /// </summary>
	    public void GetAttrs(Dictionary<string, Fix64> attrs, int star, Fix64 exchange, string prefix = "")
	    {
            var group = Group;
	        var starCfg = ShapesStarConfigCategory.Instance.GetConfig(group, star);

            if (attrs != null)
            {
                exchange = exchange / 100f;
                var len = BaseAttr.Length;
                for (int i = 0; i < len; i++)
                {
                    attrs.AddValue(prefix + BaseAttr[i], exchange * BaseValue[i] * (starCfg?.BaseValue[i] ?? 1f));
                }
            }
        }

		
		protected bool m_SS;
		/// <summary>
		/// SS
		/// </summary>
		public bool SS
		{
			get 
			{
				Initialize();
				return m_SS; 
			}
			protected set
			{
				m_SS = value;
			}
		}
		
		/// <summary>
		/// Stored as a string, but ShapesConfigCategory parses it with int.Parse, so enabled rows
		/// need a numeric model.
		/// </summary>
		protected string m_Model;
		/// <summary>
		/// SD模型
		/// </summary>
		public string Model
		{
			get 
			{
				Initialize();
				return m_Model; 
			}
			protected set
			{
				m_Model = value;
			}
		}
		
		protected int m_Item;
		/// <summary>
		/// 物品ID
		/// </summary>
		public int Item
		{
			get 
			{
				Initialize();
				return m_Item; 
			}
			protected set
			{
				m_Item = value;
			}
		}
		
		protected int m_Skill;
		/// <summary>
		/// 技能
		/// </summary>
		public int Skill
		{
			get 
			{
				Initialize();
				return m_Skill; 
			}
			protected set
			{
				m_Skill = value;
			}
		}
		
		protected int m_Sort;
		/// <summary>
		/// 排序
		/// </summary>
		public int Sort
		{
			get 
			{
				Initialize();
				return m_Sort; 
			}
			protected set
			{
				m_Sort = value;
			}
		}
		
		protected AtkType m_AtkType;
		/// <summary>
		/// 攻击方式
		/// </summary>
		public AtkType AtkType
		{
			get 
			{
				Initialize();
				return m_AtkType; 
			}
			protected set
			{
				m_AtkType = value;
			}
		}
		
		protected float m_Scale;
		/// <summary>
		/// 缩放/碰撞距离
		/// </summary>
		public float Scale
		{
			get 
			{
				Initialize();
				return m_Scale; 
			}
			protected set
			{
				m_Scale = value;
			}
		}
		
		protected int m_Quality;
		/// <summary>
		/// 品质
		/// </summary>
		public int Quality
		{
			get 
			{
				Initialize();
				return m_Quality; 
			}
			protected set
			{
				m_Quality = value;
			}
		}
		
		/// <summary>
		/// Selects this shape's rows in ShapesStarConfigCategory. It is used for both the maximum
		/// star and the per-star multipliers.
		/// </summary>
		protected int m_Group;
		/// <summary>
		/// 成长组
		/// </summary>
		public int Group
		{
			get 
			{
				Initialize();
				return m_Group; 
			}
			protected set
			{
				m_Group = value;
			}
		}
		
		protected int m_DItem;
		/// <summary>
		/// 分解物品
		/// </summary>
		public override int DItem
		{
			get 
			{
				Initialize();
				return m_DItem; 
			}
			protected set
			{
				m_DItem = value;
			}
		}
		
		protected int m_DItemNum;
		/// <summary>
		/// 分解数量
		/// </summary>
		public override int DItemNum
		{
			get 
			{
				Initialize();
				return m_DItemNum; 
			}
			protected set
			{
				m_DItemNum = value;
			}
		}
		
		/// <summary>
		/// Positionally paired with BaseValue: the value for BaseAttr[i] is BaseValue[i].
		/// </summary>
		protected string[] m_BaseAttr;
		/// <summary>
		/// 基础属性
		/// </summary>
		public string[] BaseAttr
		{
			get 
			{
				Initialize();
				return m_BaseAttr; 
			}
			protected set
			{
				m_BaseAttr = value;
			}
		}
		
		protected float[] m_BaseValue;
		/// <summary>
		/// 基础属性值
		/// </summary>
		public float[] BaseValue
		{
			get 
			{
				Initialize();
				return m_BaseValue; 
			}
			protected set
			{
				m_BaseValue = value;
			}
		}
		
		protected bool m_IsLimit;
		/// <summary>
		/// 是否限时商品
		/// </summary>
		public bool IsLimit
		{
			get 
			{
				Initialize();
				return m_IsLimit; 
			}
			protected set
			{
				m_IsLimit = value;
			}
		}
		
		protected bool m_Disable;
		/// <summary>
		/// 是否禁用
		/// </summary>
		public bool Disable
		{
			get 
			{
				Initialize();
				return m_Disable; 
			}
			protected set
			{
				m_Disable = value;
			}
		}

		public ShapesConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Reads every column through the protected setters and then calls the base Initialize. It
		/// returns false without reading when m_Initialized is already set.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) return false;
			SS = QueryBoolean("SS");
			Model = QueryString("Model");
			Item = QueryInt("Item");
			Skill = QueryInt("Skill");
			Sort = QueryInt("Sort");
			AtkType = QueryEnum<AtkType>("AtkType");
			Scale = QueryFloat("Scale");
			Quality = QueryInt("Quality");
			Group = QueryInt("Group");
			DItem = QueryInt("DItem");
			DItemNum = QueryInt("DItemNum");
			BaseAttr = QueryStringArrayS("BaseAttr");
			BaseValue = QueryFloatArrayS("BaseValue");
			IsLimit = QueryBoolean("IsLimit");
			Disable = QueryBoolean("Disable");
			return base.Initialize();
		}

		
	}
}
