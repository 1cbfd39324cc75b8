/*
 * Takes an EnterWorld from the pool and sets its role before publishing. The using declaration
 * disposes it only after the awaited publish ends, so handlers see the role.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 角色进入世界
    /// </summary>
    public class EnterWorld : Pool<EnterWorld>
    {
        public Role Role;
        
        public static async ETTask Publish(Role role)
        {
            using EnterWorld a = Pool<EnterWorld>.Take(true);
            a.Role = role;
            await Game.EventSystem.Publish(a); 
        }
    }
}
