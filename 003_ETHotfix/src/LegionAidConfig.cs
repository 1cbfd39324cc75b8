/*
 * Holds one row of a legion aid table, all integers: a type, an item id and count, two lock
 * levels, a times value and a daily limit. Every getter calls Initialize, which reads all seven
 * columns on first use and afterwards returns false at the m_Initialized guard.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class LegionAidConfig: IConfig
	{
		protected Int32 m_Type;
		protected Int32 m_ItemId;
		protected Int32 m_Count;
		protected Int32 m_LockLevel;
		protected Int32 m_PlayerLockLevel;
		protected Int32 m_Times;
		protected Int32 m_DailyLimit;

		public Int32 Type
		{
			get
			{
				this.Initialize();
				return this.m_Type;
			}
			protected set
			{
				this.m_Type = value;
			}
		}
		public Int32 ItemId
		{
			get
			{
				this.Initialize();
				return this.m_ItemId;
			}
			protected set
			{
				this.m_ItemId = value;
			}
		}
		public Int32 Count
		{
			get
			{
				this.Initialize();
				return this.m_Count;
			}
			protected set
			{
				this.m_Count = value;
			}
		}
		public Int32 LockLevel
		{
			get
			{
				this.Initialize();
				return this.m_LockLevel;
			}
			protected set
			{
				this.m_LockLevel = value;
			}
		}
		public Int32 PlayerLockLevel
		{
			get
			{
				this.Initialize();
				return this.m_PlayerLockLevel;
			}
			protected set
			{
				this.m_PlayerLockLevel = value;
			}
		}
		public Int32 Times
		{
			get
			{
				this.Initialize();
				return this.m_Times;
			}
			protected set
			{
				this.m_Times = value;
			}
		}
		public Int32 DailyLimit
		{
			get
			{
				this.Initialize();
				return this.m_DailyLimit;
			}
			protected set
			{
				this.m_DailyLimit = value;
			}
		}
		public LegionAidConfig()
		{
			// m_HasBonus is false for this table, unlike the row types that carry bonus columns.
			this.m_HasBonus = false;
		}
		public override Boolean Initialize()
		{
			if (this.m_Initialized)
				return false;

			// Type is the key that LegionAidConfigCategory uses to group row ids in AidTypeDict.
			Type = this.QueryInt("Type");
			ItemId = this.QueryInt("ItemId");
			Count = this.QueryInt("Count");
			LockLevel = this.QueryInt("LockLevel");
			PlayerLockLevel = this.QueryInt("PlayerLockLevel");
			Times = this.QueryInt("Times");
			DailyLimit = this.QueryInt("DailyLimit");

			return base.Initialize();
		}
	}
}
