/*
 * Loads the Abyss attribute table from the "Abyss/AbyssAttrConfig" resource. The category class
 * names the row type and the file, and publishes itself through a static Instance once base
 * initialization ends. Each row reads its Key, Value, Weight and IsAll columns lazily, the first
 * time any property getter runs.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class AbyssAttrConfigCategory : ACategory<AbyssAttrConfig>
	{
		public static AbyssAttrConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(AbyssAttrConfig);

		public override string ConfigFile => "Abyss/AbyssAttrConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			// Assigned only after base.EndInit returns, so Instance is not updated if that call
			// throws. A second category of this type that finishes loading later overwrites it.
			Instance = this;
		}
	}

	public class AbyssAttrConfig: IConfig
	{
		protected System.String m_Key;
	
		protected Fix64 m_Value;
	
		protected System.Int32 m_Weight;
	
		protected System.Boolean m_IsAll;
	
	
		/// <summary>
		/// The setter only stores the value and does not call Initialize, so Initialize can assign
		/// through it without re-entering itself.
		/// </summary>
		public System.String Key { get { Initialize(); return m_Key; } protected set { m_Key = value; } }
	
		public Fix64 Value { get { Initialize(); return m_Value; } protected set { m_Value = value; } }
	
		public System.Int32 Weight { get { Initialize(); return m_Weight; } protected set { m_Weight = value; } }
	
		public System.Boolean IsAll { get { Initialize(); return m_IsAll; } protected set { m_IsAll = value; } }
	

		public AbyssAttrConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			// Once m_Initialized is set, getters skip parsing: this returns false and the getter
			// returns the stored field.
			if (m_Initialized)
			{
				return false;
			}
		
			Key = QueryString("Key");
		
			Value = QueryFix64("Value");
		
			Weight = QueryInt("Weight");
		
			IsAll = QueryBoolean("IsAll");
		
			return base.Initialize();
		}

	}
}
