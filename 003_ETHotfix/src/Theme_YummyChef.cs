/*
 * Shop theme that adds the bought quantity to the role's ProgValue after each successful purchase.
 */
using ETModel;

namespace ETHotfix
{
    public class Theme_YummyChef : Theme_HomoTask
    {
        public override string DoShop(Role role, int no, int num = 1)
        {
            string error = base.DoShop(role, no, num);
            // A null error means the base shop succeeded.
            if (error is null)
            {
                Theme theme = role.GetTheme(Index);
                theme.ProgValue += num;
            }
            return error;
        }
    }
}
