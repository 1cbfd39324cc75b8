/*
 * Holds one row of a legion member box table: a group type, a class id, an amount and a weight.
 * Each getter calls Initialize, so the first read loads all four columns, and
 * LegionMemberBoxConfigCategory groups rows by Type.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class LegionMemberBoxConfig: IConfig
	{
		protected Int32 m_Type;
		/// <summary>
		/// Within a group, GetBoxBonuNum matches rows by ClassId to find the Amount.
		/// </summary>
		protected Int32 m_ClassId;
		protected Int32 m_Amount;
		protected Int32 m_Weight;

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
		public Int32 ClassId
		{
			get
			{
				this.Initialize();
				return this.m_ClassId;
			}
			protected set
			{
				this.m_ClassId = value;
			}
		}
		public Int32 Amount
		{
			get
			{
				this.Initialize();
				return this.m_Amount;
			}
			protected set
			{
				this.m_Amount = value;
			}
		}
		public Int32 Weight
		{
			get
			{
				this.Initialize();
				return this.m_Weight;
			}
			protected set
			{
				this.m_Weight = value;
			}
		}
		public LegionMemberBoxConfig()
		{
			this.m_HasBonus = false;
		}
		public override Boolean Initialize()
		{
			if (this.m_Initialized)
				return false;

			Type = this.QueryInt("Type");
			ClassId = this.QueryInt("ClassId");
			Amount = this.QueryInt("Amount");
			Weight = this.QueryInt("Weight");

			return base.Initialize();
		}
	}
}
