/*
 * Registers one account for each member returned by Api.Rank.QueryMembersAsync(1001, 1, 999),
 * named top followed by the three-digit rank (rank 7 gives top007) and tied to the member's Dist
 * and Guid. It then prints successes over total; a null list prints nothing.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 包含外部网络请求的命令
    /// </summary>
    public partial class Repl
    {
        public async ETTask CreateTop999()
        {
            var list = await Api.Rank.QueryMembersAsync(1001, 1, 999);
            if (list != null)
            {
                int count = 0;
                for (int i = 0; i < list.Length; ++i)
                {
                    var item = list[i];
                    var role = await RoleSystem.RegisterAccount($"top{item.Rank:D3}", "123456", item.Dist, item.Guid);
                    if (role != null)
                        ++count;
                }
                Print($"共生成{count}/{list.Length}个账号");
            }
        }
    }
}
