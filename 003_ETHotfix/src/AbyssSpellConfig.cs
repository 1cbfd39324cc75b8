/*
 * Holds Abyss spell rows from "Abyss/AbyssSpellConfig", each with an integer Weight and the flags
 * IsBuff and IsDisable. The category registers itself in Instance after base.EndInit. A row parses
 * all three columns on its first getter call.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class AbyssSpellConfigCategory : ACategory<AbyssSpellConfig>
	{
		public static AbyssSpellConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(AbyssSpellConfig);

		public override string ConfigFile => "Abyss/AbyssSpellConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class AbyssSpellConfig: IConfig
	{
		protected System.Int32 m_Weight;
	
		protected System.Boolean m_IsBuff;
	
		protected System.Boolean m_IsDisable;
	
	
		public System.Int32 Weight { get { Initialize(); return m_Weight; } protected set { m_Weight = value; } }
	
		public System.Boolean IsBuff { get { Initialize(); return m_IsBuff; } protected set { m_IsBuff = value; } }
	
		public System.Boolean IsDisable { get { Initialize(); return m_IsDisable; } protected set { m_IsDisable = value; } }
	

		public AbyssSpellConfig()
		{
			// False, because this row reads no bonus columns.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			// A repeat call after the flag is set returns false and leaves the stored values
			// untouched.
			if (m_Initialized)
			{
				return false;
			}
		
			Weight = QueryInt("Weight");
		
			IsBuff = QueryBoolean("IsBuff");
		
			IsDisable = QueryBoolean("IsDisable");
		
			return base.Initialize();
		}

	}
}
