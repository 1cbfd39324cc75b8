/*
 * Holds a theme boss damage target row with Group, Day and a base Damage, expanded after load into
 * one threshold per entry of CommonConfig.ThemeBossFills. GetBonusIndex turns a damage total into
 * the highest threshold reached.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class ThemeBossTargetConfig : IConfig
	{
		protected int m_Group;
		protected int m_Day;
		protected int m_Damage;

		/// <summary>
		/// 各档伤害值
		/// </summary>
		public List<long> DamageList
        {
			get; private set;
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

			DamageList = new List<long>();
			int count = CommonConfig.ThemeBossFills.Length;
			for(int i = 0;i < count;i++)
            {
				long damage = Damage;
				// Each threshold is Damage times MathUtil.Pow(4) times the fill entry, multiplied
				// as long so the product is not held to int range.
				damage = (long)damage * ((long)MathUtil.Pow(4)) * CommonConfig.ThemeBossFills[i];
				DamageList.Add(damage);
			}
		}

		/// <summary>
		/// Expects ascending thresholds: returns the last index whose threshold is at most damage,
		/// or -1 below the first, e.g. thresholds 100, 200, 300 and damage 250 give 1.
		/// </summary>
		public int GetBonusIndex(long damage)
        {
			int result = -1;
			for (int i = 0; i < DamageList.Count; i++)
			{
				if (damage < DamageList[i]) break;
				result = i;
			}
			return result;
		}

		public int GetMaxBonusIndex()
        {
			return DamageList.Count - 1;
        }

		public long GetDamage(int index)
        {
			if(DamageList != null && DamageList.Count > index)
            {
				return DamageList[index];
            }
			return 0;
        }

		public long GetMaxDamage()
        {
			if (DamageList != null && DamageList.Count > 0)
			{
				return DamageList[DamageList.Count - 1];
			}
			// With no thresholds, MathUtil.Pow(8) is returned instead.
			return MathUtil.Pow(8);
		}

		public ThemeBossTargetConfig()
		{
			this.m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;
			
			this.Group = this.QueryInt("Group");
			this.Day = this.QueryInt("Day");
			this.Damage = this.QueryInt("Damage");
			return base.Initialize();
		}

		public int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}

		public int Day
		{
			get
			{
				Initialize();
				return m_Day;
			}
			protected set
			{
				m_Day = value;
			}
		}

		public int Damage
		{
			get
			{
				Initialize();
				return m_Damage;
			}
			protected set
			{
				m_Damage = value;
			}
		}
	}
}
