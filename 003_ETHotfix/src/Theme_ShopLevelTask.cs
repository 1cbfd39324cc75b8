/*
 * Runs the base shop purchase and, only when it returns no error, follows it with DoBonusTasks and
 * returns that result; a purchase error is returned unchanged.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 限时活动购进度条购物后，完成配置的任务（购物任务+冲榜任务）
    /// </summary>
    public class Theme_ShopLevelTask : Theme_HomoTask
    {
        public override string DoShop(Role role, int no, int num = 1)
        {
            var err = base.DoShop(role, no, num);
            if (err != null)
            {
                return err;
            }
            return DoBonusTasks(role);
        }
    }
}
