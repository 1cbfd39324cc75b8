/*
 * Takes a LeaveWorld from the pool, sets its role and awaits publication. The using declaration
 * disposes it only after the handlers finish.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 角色离开世界
    /// </summary>
    public class LeaveWorld : Pool<LeaveWorld>
    {
        public Role Role;
    
        public static async ETTask Publish(Role role)
        {
            using LeaveWorld a = Pool<LeaveWorld>.Take(true);
            a.Role = role;
            await Game.EventSystem.Publish(a); 
        }
    }
}
