/*
 * Hooks CommandComponent into the ObjectSystem lifecycle by passing Awake and Load straight to the
 * component's own methods.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class RoleCommandAwakeSystem : AwakeSystem<CommandComponent>
    {
        public override void Awake(CommandComponent self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class RoleCommandLoadSystem : LoadSystem<CommandComponent>
    {
        public override void Load(CommandComponent self)
        {
            self.Load();
        }
    }
}
