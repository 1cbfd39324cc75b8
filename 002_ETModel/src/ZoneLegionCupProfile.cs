/*
 * Single synced object under the Profile key with round number, state and last number, plus one
 * int array per final group stored under KEY(group).
 */
using System;

namespace ETModel
{
	public class ZoneLegionCupProfile : AGameplayObject
	{
		public override string DataKey => ZoneLegionCup.SaveKey.Profile;

		/// <summary>
		/// 届数，调试用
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

		/// <summary>
		/// 本届会长的编号
		/// </summary>
		public int LastNumber
		{
			get => GetInt("p3", 0);
			set => SetInt("p3", value);
		}


		public ZoneLegionCupProfile(DDomain domain, DData db = null) : base(domain, db)
		{
		}


		public void SetFinalGroup(int group, int[] array)
		{
			Set(KEY(group), array);
		}


		public int[] GetFinalGroup(int group)
		{
			return GetIntArray(KEY(group));
		}


		public void SetFinalGroupSlot(int group, int slot, int value)
		{
			// Requires the group's array to be stored already and slot to lie within it; the whole
			// array is written back through Set.
			var k = KEY(group);
			var array = GetIntArray(k);
			array[slot] = value;
			Set(k, array);
		}


		public int GetFinalGroupSlot(int group, int slot)
		{
			var array = GetIntArray(KEY(group));
			// Returns 0 when the group has no stored array.
			return array?[slot] ?? 0;
		}
	}
}
