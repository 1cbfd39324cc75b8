/*
 * When a role enters the world, hands the role to the shop component's OnEnterWorld and returns a
 * task that is already complete.
 */
namespace ETHotfix
{
    [ETModel.AsyncEventAttribute]
    public class EnterWorld_Shop : ETModel.AAsyncEvent<ETModel.AsyncEvent.EnterWorld>
    {
        protected override async ETModel.ETTask Run(ETModel.AsyncEvent.EnterWorld arg)
        {
            ShopComponentSystem.OnEnterWorld(ETModel.SingleComponent<ETModel.ShopComponent>.Instance, arg.Role);
            await ETModel.ETTask.CompletedTask;
        }
    }
}
