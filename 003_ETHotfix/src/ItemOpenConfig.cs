/*
 * Holds one row that limits when an item is available: a server open time window, a Disable flag
 * and an EnableTime. All of them load lazily through Initialize on the first property access.
 */
using ETModel;

namespace ETHotfix
{
	public class ItemOpenConfig : IConfig
	{
		protected int m_Item;

		public int Item
		{
			get { Initialize(); return m_Item; }
			protected set { m_Item = value; } 
		}

		protected int m_ServerLower;

		public int ServerLower
		{
			get { Initialize(); return m_ServerLower; }
			protected set { m_ServerLower = value; } 
		}

		protected int m_ServerUpper;

		public int ServerUpper
		{
			get { Initialize(); return m_ServerUpper; }
			protected set { m_ServerUpper = value; } 
		}

		protected bool m_Disable;

		public bool Disable
		{
			get { Initialize(); return m_Disable; }
			protected set { m_Disable = value; } 
		}

		protected int m_EnableTime;

		public int EnableTime
		{
			get { Initialize(); return m_EnableTime; }
			protected set { m_EnableTime = value; } 
		}

		public ItemOpenConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// A bound of 0 or less means no limit on that side; the lower bound is inclusive and the
		/// upper is exclusive. Example: with ServerLower 100 and ServerUpper 200, the times 100 and
		/// 199 match but 99 and 200 do not.
		/// </summary>
		public bool IsMatch(long serverOpenTime)
		{
			if (ServerLower > 0 && serverOpenTime < ServerLower)
				return false;

			if (ServerUpper > 0 && serverOpenTime >= ServerUpper)
				return false;

			return true;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
				return false;

			Item = QueryInt("Item");
			ServerLower = QueryInt("ServerLower");
			ServerUpper = QueryInt("ServerUpper");
			Disable = QueryBoolean("Disable");
			EnableTime = QueryInt("EnableTime");
			return base.Initialize();
		}
	}
}
