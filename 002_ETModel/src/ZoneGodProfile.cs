/*
 * Single synced object under domain key "p1" that stores the round number and state in its own
 * "p1" and "p2" entries, both defaulting to 0.
 */
using System;

namespace ETModel
{
	/// <summary>
	/// 昆仑镜数据
	/// </summary>
	public class ZoneGodProfile : AGameplayObject
	{
		public override string DataKey => "p1";

		/// <summary>
		/// 届数
		/// </summary>
		public long Version
		{
			get => GetLong("p1", 0);
			set => SetLong("p1", value);
		}

		/// <summary>
		/// 状态
		/// </summary>
		public int State
		{
			get => GetInt("p2", 0);
			set => SetInt("p2", value);
		}


		public ZoneGodProfile(DDomain domain, DData db) : base(domain, db)
		{
		}
	}
}
