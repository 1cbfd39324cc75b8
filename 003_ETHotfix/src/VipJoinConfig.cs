/*
 * Holds a VipJoinConfig entry with a single text column, Type, which QueryString reads the first
 * time the getter runs Initialize. The constructor sets m_HasBonus to false.
 */
using System;

namespace ETHotfix
{
	public class VipJoinConfig : ETModel.IConfig
	{
		protected string m_Type;

		public string Type
		{
			get
			{
				Initialize();
				return m_Type;
			}
			protected set
			{
				m_Type = value;
			}
		}

		public VipJoinConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if(m_Initialized)
			{
				return false;
			}

			Type = QueryString("Type");

			return base.Initialize();
		}
	}
}
