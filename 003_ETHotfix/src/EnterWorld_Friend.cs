/*
 * When a role enters the world, loads its friend application version and then its chat version.
 * Nothing is awaited, so the task completes at once.
 */
using ETModel;
namespace ETHotfix
{
    /// <summary>
    /// 进入游戏
    /// </summary>
    [AsyncEvent]
    public class EnterWorld_Friend : AAsyncEvent<AsyncEvent.EnterWorld>
    {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg)
        {
            // 加载申请版本
            arg.Role.LoadFriendApplyVersion();
            // 聊天版本
            arg.Role.LoadFriendChatVersion();
            await ETTask.CompletedTask;
        }
    }
}
