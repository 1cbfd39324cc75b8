/*
 * Stores each voting role's choice as one int keyed by role, packing the vote target and the vote
 * count together.
 */
namespace ETModel
{
	/// <summary>
	/// 记录投票的玩家和投给的人
	/// </summary>
	public class ZoneLegionCupVoteUsers : AGameplayObject
	{
		public override string DataKey => ZoneLegionCup.SaveKey.VoteUsers;



		public ZoneLegionCupVoteUsers(DDomain domain, DData db = null) : base(domain, db)
		{
		}


		public void SetVote(string role, int target, int num)
		{
			// Target takes the low two bits, so it must be 0 to 3; e.g. target 2 and num 5 give
			// 22, and GetVote reads back 22 & 3 = 2 and 22 >> 2 = 5.
			var val = (num << 2) + target;
			SetInt(role, val);
		}
		

		public (int target, int num) GetVote(string role)
		{
			var val = GetInt(role, 0);
			var target = val & 0x3;
			var num = val >> 2;
			return (target, num);
		}
	}
}
