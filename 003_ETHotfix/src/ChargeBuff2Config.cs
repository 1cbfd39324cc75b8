/*
 * Registers the ChargeBuff2 table and defines its rows: five integer columns and a Fix64 Grow
 * value. All are read by name on the first getter call through Initialize, which then defers to
 * base.Initialize. The category sets the static Instance after base.EndInit.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ChargeBuff2ConfigCategory : ACategory<ChargeBuff2Config>
	{
		public static ChargeBuff2ConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof (ChargeBuff2Config);} }

		public override string ConfigFile { get { return "ChargeBuff2Config";} }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ChargeBuff2Config : IConfig
	{
		protected int m_No;
		protected int m_Level;
		protected int m_Value;
		protected int m_Upper;
		protected int m_Init;
		/// <summary>
		/// The only non-array Fix64 column in this set, read by QueryFix64 rather than by an array
		/// helper.
		/// </summary>
		protected Fix64 m_Grow;

		public int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }
		public int Value { get { Initialize(); return m_Value; } protected set { m_Value = value; } }
		public int Upper { get { Initialize(); return m_Upper; } protected set { m_Upper = value; } }
		public int Init { get { Initialize(); return m_Init; } protected set { m_Init = value; } }
		public Fix64 Grow { get { Initialize(); return m_Grow; } protected set { m_Grow = value; } }

		public ChargeBuff2Config()
		{
			// False since these rows carry no bonus columns.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			No = QueryInt("No");
			Level = QueryInt("Level");
			Value = QueryInt("Value");
			Upper = QueryInt("Upper");
			Init = QueryInt("Init");
			Grow = QueryFix64("Grow");
			
			return base.Initialize();
		}
	}
}
