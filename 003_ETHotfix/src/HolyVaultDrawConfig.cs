/*
 * One weighted entry of a holy vault draw. Type picks the draw group, Index identifies the entry
 * inside it, and ClassId and Amount are what the category looks up for a class. Weight is this
 * entry's share when its group draws. As with the other rows, its getters load the values lazily
 * through Initialize.
 */
using ETModel;
using System;

namespace ETHotfix
{
	public class HolyVaultDrawConfig: IConfig
	{
		protected int m_Type;
		protected int m_Index;
		protected int m_ClassId;
		protected int m_Amount;
		protected int m_Weight;

		public int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
		public int Index { get { Initialize(); return m_Index; } protected set { m_Index = value; } }
		public int ClassId { get { Initialize(); return m_ClassId; } protected set { m_ClassId = value; } }
		public int Amount { get { Initialize(); return m_Amount; } protected set { m_Amount = value; } }
		public int Weight { get { Initialize(); return m_Weight; } protected set { m_Weight = value; } }

		
		public HolyVaultDrawConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized ) 
			{
				return false;
			}
			
			this.Type = QueryInt("Type");
			this.Index = QueryInt("Index");
			this.ClassId = QueryInt("ClassId");
			this.Amount = QueryInt("Amount");
			this.Weight = QueryInt("Weight");
			
			return base.Initialize();
		}
	}
}
