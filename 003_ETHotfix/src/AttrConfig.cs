/*
 * One row of the attribute table, loaded lazily: Initialize fills the fields from named columns
 * once, and each getter calls it first. Static helpers classify attribute keys. CheckFixBattle
 * tells whether an attribute binds to one of a small set of core stats, following extended
 * attributes through ExtAttrConfigCategory. GetNameKey and GetNameKeyEx fold percent, G_ and Ext
 * variants onto a base key; GetIcon builds icon names from GetNameKey. SummonBindAttrs and
 * SummonExtAttrs list the keys summons can affect.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class AttrConfig: IConfig
	{
		#region 表格缓存

		protected string m_Key;
		protected bool m_IsValue;
		protected bool m_IsPlus;
		protected bool m_IsSpecial;
		protected bool m_Debuff;
		protected string m_Name;
		protected int m_Kind;
		protected UnitAttrKind m_UnitAttrKind;
		/// <summary>
		/// The base attribute this row maps to; CheckFixBattle tests this value rather than Key.
		/// </summary>
		protected string m_BindAttr;
		protected bool m_IsPrint;

		#endregion
		
		public static bool CheckFixBattle(string attr)
		{
			// A key found in AttrConfigCategory is judged only by its BindAttr.
			var config = AttrConfigCategory.Instance.GetConfig(attr);
			if (config != null)
			{
				return s_FixBattleAttrs.Contains(config.BindAttr);
			}

			// A key missing from the attribute table may be an extended attribute, whose KeyStr is
			// checked recursively. A key unknown to both tables gives false.
			var config2 = ExtAttrConfigCategory.Instance.GetConfig(attr);
			//是否g属性拓展
			return config2 != null && CheckFixBattle(config2.KeyStr);
		}

		/// <summary>
		/// 是否为战前属性
		/// </summary>
		/// <param name="attr"></param>
		/// <returns></returns>
		public static bool CheckFixBattle(int attr)
		{
			// Looks up by row id and, unlike the string overload, does not follow extended
			// attributes.
			var config = AttrConfigCategory.Instance.Get(attr);
			return config != null && s_FixBattleAttrs.Contains(config.BindAttr);
		}

		//召唤物可影响的属性
		public static HashSet<string> SummonBindAttrs = new()
		{
			"Hp", "Atn", "Def", "Int", "Res", "AtkSpeed", "Crit", "CritResist",
			"CritDamage", "HitValue", "DodgeValue", "AtnReduce", "IntReduce",
			//当这条属性加入后，需要关注受属性影响的属性
			"Damage", "ToAirDamage", "ToLandDamage", "BossDamage", "LadderDamage",
			"Cure", "CureDec", "ShieldPercent", "ShieldDec",
			//支持记录直接的限制属性，后续要支持高级的可根据需求修改
			"DefThrough", "ResThrough", "DefendThrough", "ToLandDamageReduce", "ToAirDamageReduce",
			"BossDamageDec"
		};

		//召唤物可影响的特殊属性
		public static HashSet<string> SummonExtAttrs = new()
		{
			"Floor3TargetDamage"
		};

		public static string GetIcon(string arrt)
		{
			// The folded key is lower-cased. For example, G_AtkPercent gives uattr_atk.
			return "uattr_" + GetNameKey(arrt).ToLower();
		}

		/// <summary>
		/// BindAttr values that count as pre-battle stats for CheckFixBattle.
		/// </summary>
		private static readonly HashSet<string> s_FixBattleAttrs = new()
		{
			"Hp", "Atn", "Def", "Int", "Res", "Atk", "Defend",
			"AtkPercent", "DefendPercent"
		};

		public string Key
		{
		    get
            {
                this.Initialize();
                return this.m_Key;
            }
		    protected set
            {
                this.m_Key = value;
            }
		}

		public bool IsValue
		{
		    get
            {
                this.Initialize();
                return this.m_IsValue;
            }
		    protected set
            {
                this.m_IsValue = value;
            }
		}

		public bool IsPlus
		{
		    get
            {
                this.Initialize();
                return this.m_IsPlus;
            }
		    protected set
            {
                this.m_IsPlus = value;
            }
		}

		public bool IsSpecial
		{
		    get
            {
                this.Initialize();
                return this.m_IsSpecial;
            }
		    protected set
            {
                this.m_IsSpecial = value;
            }
		}

		public bool Debuff
		{
		    get
            {
                this.Initialize();
                return this.m_Debuff;
            }
		    protected set
            {
                this.m_Debuff = value;
            }
		}

		public string Name
		{
		    get
            {
                this.Initialize();
                return this.m_Name;
            }
		    protected set
            {
                this.m_Name = value;
            }
		}

		public int Kind
		{
		    get
            {
                this.Initialize();
                return this.m_Kind;
            }
		    protected set
            {
                this.m_Kind = value;
            }
		}

		public UnitAttrKind UnitAttrKind
		{
		    get
            {
                this.Initialize();
                return this.m_UnitAttrKind;
            }
		    protected set
            {
                this.m_UnitAttrKind = value;
            }
		}

		public string BindAttr
		{
		    get
            {
                this.Initialize();
                return this.m_BindAttr;
            }
		    protected set
            {
                this.m_BindAttr = value;
            }
		}

		public bool IsPrint
		{
		    get
            {
                this.Initialize();
                return this.m_IsPrint;
            }
		    protected set
            {
                this.m_IsPrint = value;
            }
		}


		public AttrConfig()
		{
			this.m_HasBonus = false;
		}
		
		public static string GetNameKey(string name)
        {
	        // Keys not listed are returned unchanged.
	        string res = name switch
	        {
		        "SlotNum" => "Num",
		        "ArmyNum" => "Num",
		        "HpPercent" => "Hp",
		        "AtkPercent" => "Atk",
		        "DefPercent" => "Def",
		        "ResPercent" => "Res",
		        "G_HpPercent" => "Hp",
		        "G_AtkPercent" => "Atk",
		        "G_DefPercent" => "Def",
		        "G_ResPercent" => "Res",
		        "ExtHpPercent" => "Hp",
		        "ExtAtkPercent" => "Atk",
		        "ExtDefPercent" => "Def",
		        "ExtResPercent" => "Res",
		        "ExtHp" => "Hp",
		        "ExtAtk" => "Atk",
		        "ExtDef" => "Def",
		        "ExtRes" => "Res",
		        "ArmyAttack" => "Atk",
		        "G_DefendPercent" => "Def",
		        _ => name,
	        };

	        return res;
        }

		public static string GetNameKeyEx(string name)
        {
			// Differs from GetNameKey by also folding Atn and Int onto Atk and by mapping
			// G_DefendPercent to Defend instead of Def. For example, Int gives Atk here but stays
			// Int in GetNameKey.
			string res = name switch
			{
				"SlotNum" => "Num",
				"ArmyNum" => "Num",
				"HpPercent" => "Hp",
				"AtkPercent" => "Atk",
				"DefPercent" => "Def",
				"ResPercent" => "Res",
				"G_HpPercent" => "Hp",
				"G_AtkPercent" => "Atk",
				"G_DefPercent" => "Def",
				"G_ResPercent" => "Res",
				"ExtHpPercent" => "Hp",
				"ExtAtkPercent" => "Atk",
				"ExtDefPercent" => "Def",
				"ExtResPercent" => "Res",
				"ExtHp" => "Hp",
				"ExtAtk" => "Atk",
				"ExtDef" => "Def",
				"ExtRes" => "Res",
				"ArmyAttack" => "Atk",
				"Atn" => "Atk",
				"Int" => "Atk",
				"G_DefendPercent" => "Defend",
				_ => name,
			};
			return res;
		}

		public override bool Initialize()
		{
			// Rows initialize once; later calls return false without reading columns.
			if (this.m_Initialized)
			{
				return false;
			}
			// Assignments use the setters, which do not call Initialize, so there is no re-entry.
			Key = QueryString("Key");
			IsValue = QueryBoolean("IsValue");
			IsPlus = QueryBoolean("IsPlus");
			IsSpecial = QueryBoolean("IsSpecial");
			Debuff = QueryBoolean("Debuff");
			Name = QueryString("Name");
			Kind = QueryInt("Kind");
			// Parsed as an enum; AttrConfigCategory groups rows by this value.
			UnitAttrKind = QueryEnum<UnitAttrKind>("UnitAttrKind");
			BindAttr = QueryString("BindAttr");
			IsPrint = QueryBoolean("IsPrint");
			return base.Initialize();
		}
	}
}
