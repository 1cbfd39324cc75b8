using System;
using ETModel;

namespace ETHotfix
{
	public abstract class ThemeDisplayBaseConfigCategory : ThemeConfigCategory
	{
	}

	/// <summary>
	/// Display gift entry that adds a unit, a hero list and a dress to the base gift fields.
	/// </summary>
	[Serializable]
	public class ThemeDisplayBaseConfig : ThemeConfig
	{
		/// <summary>
		/// 角色Id
		/// </summary>
		public virtual int UnitId { get; protected set; }

		/// <summary>
		/// 英雄列表
		/// </summary>
		public virtual int[] Heroes { get; protected set; }

		/// <summary>
		/// 时装
		/// </summary>
		public virtual int Dress { get; protected set; }
	}
}
