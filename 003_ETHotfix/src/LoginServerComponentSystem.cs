/*
 * Hooks the login server component into the awake and load lifecycle, forwarding each to
 * LoginServerComponentSystem; on load it passes false as the second argument.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class LoginServerAwakeSystem: AwakeSystem<LoginServerComponent>
    {
        public override void Awake(LoginServerComponent self)
        {
            LoginServerComponentSystem.Awake(self);
        }
    }
    
    [ObjectSystem]
    public class LoginServerLoadSystem: LoadSystem<LoginServerComponent>
    {
        public override void Load(LoginServerComponent self)
        {
            LoginServerComponentSystem.Load(self, false);
        }
    }
}
