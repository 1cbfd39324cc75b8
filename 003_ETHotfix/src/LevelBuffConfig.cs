/*
 * Loads the level buff table from Chapters/LevelBuffConfig through a SingleTon category. Each row
 * holds an int array of buff numbers, a float array of values and a Disable flag, all filled on
 * first property access.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LevelBuffConfigCategory: ACategory<LevelBuffConfig>
	{
		public static LevelBuffConfigCategory Instance;
	
		public override System.Type ConfigType { get { return typeof(LevelBuffConfig);}}
			
		public override string ConfigFile { get { return "Chapters/LevelBuffConfig"; } }
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class LevelBuffConfig: IConfig
	{
		/// <summary>
		/// The Buff and Value getters return these array references as stored, so changing an
		/// element through a getter changes the row itself.
		/// </summary>
		protected int[] m_Buff;
		protected float[] m_Value;
		protected bool m_Disable;

		/// <summary>
		/// 关卡BUFF编号
		/// </summary>
		public int[] Buff { get { Initialize(); return m_Buff; } protected set { m_Buff = value; } }
		
		/// <summary>
		/// 百分数
		/// </summary>
		public float[] Value { get { Initialize(); return m_Value; } protected set { m_Value = value; } }
		
		/// <summary>
		/// 是否禁用
		/// </summary>
		public bool Disable { get { Initialize(); return m_Disable; } protected set { m_Disable = value; } }
		
		
		public LevelBuffConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			// The arrays come from QueryIntArrayS and QueryFloatArrayS; nothing here checks that
			// the two have the same length.
			Buff = QueryIntArrayS("Buff");
			Value = QueryFloatArrayS("Value");
			Disable = QueryBoolean("Disable");
			
			return base.Initialize();
		}
	}
}
