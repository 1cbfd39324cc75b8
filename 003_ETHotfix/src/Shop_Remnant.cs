/*
 * Purchases in this shop keep the base daily task progress and also add weekly task 2003 by the
 * quantity.
 */
using ETModel;

namespace ETHotfix
{
    public class Shop_Remnant : AShopHandler
    {
        public Shop_Remnant(ShopsConfig config) : base(config)
        {
        }

        protected override void AddTaskProg(Role role, int num)
        {
            base.AddTaskProg(role, num);
            RoleExtension.AddWeeklyTaskProg(role, 2003, num);
        }
    }
}
