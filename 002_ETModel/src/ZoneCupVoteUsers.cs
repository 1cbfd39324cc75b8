/*
 * Packs each user's vote into one int, with the target in the low two bits and the count in the
 * bits above them.
 */
namespace ETModel
{
    public class ZoneCupVoteUsers: AGameplayObject
    {
        public override string DataKey => "p3";

        public ZoneCupVoteUsers(DDomain domain, DData db = null) : base(domain, db)
        {
        }
        
        /// <summary>
        /// 设置玩家投注信息
        /// </summary>
        /// <param name="role">角色ID</param>
        /// <param name="target">0=未投注,1=一号胜利者,2=二号胜利者</param>
        /// <param name="num">投票上限</param>
        public void SetVote(string role, int target, int num)
        {
            // Count 5 with target 2 stores 22, which GetVote splits back into (2, 5). target must
            // stay within 0 to 3 and the count below 536870912, or bits spill into the count or
            // into the sign.
            SetInt(role, (num << 2) + target);
        }

        /// <summary>
        /// 获得玩家投注信息
        /// </summary>
        /// <param name="role">角色ID</param>
        /// <return>(target, num)</return>
        public (int, int) GetVote(string role)
        {
            var value  = GetInt(role, 0);
            var target = (value & 3);
            var num    = (value >> 2);
            return (target, num);
        }
    }
}
