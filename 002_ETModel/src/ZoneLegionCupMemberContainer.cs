/*
 * Holds league contestants under the Members key, plus a 16-slot array that maps each contestant's
 * number to its entity. The array is rebuilt only by RefreshMembers and emptied by Clear.
 * AddMember does not touch the array, so RefreshMembers must run after adding before
 * GetMember(int) can find the new entry.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	public class ZoneLegionCupMemberContainer : AGameplayContainer
	{
		public override string DataKey => ZoneLegionCup.SaveKey.Members;


		public readonly List<ZoneLegionCupMember> Ranks = new List<ZoneLegionCupMember>(16);

		public readonly ZoneLegionCupMember[] Members = new ZoneLegionCupMember[16];


		public ZoneLegionCupMemberContainer(DDomain domain, DData db = null) : base(domain, db)
		{
		}


		protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
		{
			return new ZoneLegionCupMember(this, index, entityDB, isDirty);
		}


		public override void Clear()
		{
			base.Clear();
			
			Ranks.Clear();
			Array.Clear(Members);
		}


		public void RefreshMembers()
		{
			Array.Clear(Members);
			foreach (ZoneLegionCupMember member in Values)
				Members[member.No - 1] = member;
		}


		public ZoneLegionCupMember GetMember(string guid)
		{
			return Query(guid) as ZoneLegionCupMember;
		}


		public ZoneLegionCupMember GetMember(int no)
		{
			// Numbers of 0 or below return null; a number above 16 falls outside the array.
			if (no <= 0)
				return null;
			return Members[no - 1];
		}


		public ZoneLegionCupMember AddMember(string index, int dan, int score)
		{
			return New(index, new DData("p1", dan, "p2", score)) as ZoneLegionCupMember;
		}
	}
}
