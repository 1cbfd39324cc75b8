/*
 * Maps the Abyss match table, read from "Abyss/AbyssMatchConfig", to rows that each hold a Start
 * and an End integer. The category exposes itself through Instance after EndInit, and each row
 * fills both fields on first property access.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class AbyssMatchConfigCategory : ACategory<AbyssMatchConfig>
	{
		public static AbyssMatchConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(AbyssMatchConfig);

		public override string ConfigFile => "Abyss/AbyssMatchConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class AbyssMatchConfig: IConfig
	{
		protected System.Int32 m_Start;
	
		protected System.Int32 m_End;
	
	
		public System.Int32 Start { get { Initialize(); return m_Start; } protected set { m_Start = value; } }
	
		/// <summary>
		/// The getter calls Initialize before returning, so reading End alone still parses both
		/// columns.
		/// </summary>
		public System.Int32 End { get { Initialize(); return m_End; } protected set { m_End = value; } }
	

		public AbyssMatchConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
		
			Start = QueryInt("Start");
		
			End = QueryInt("End");
		
			// The result is whatever base.Initialize returns, since this method adds no return
			// value of its own.
			return base.Initialize();
		}

	}
}
