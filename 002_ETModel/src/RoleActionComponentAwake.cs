/*
 * Awake system that passes the given Player to RoleActionComponent.Awake.
 */
namespace ETModel
{
    [ObjectSystem]
    public class RoleActionComponentAwake : AwakeSystem<RoleActionComponent, Player>
    {
        public override void Awake(RoleActionComponent self, Player a)
        {
            self.Awake(a);
        }
    }
}
