/*
 * Registers the destroy system and both awake systems for AuthComponent. Each one forwards to the
 * matching AuthComponentSystem method.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class AuthComponentDestorySystem : DestroySystem<AuthComponent>
    {
        public override void Destroy(AuthComponent self)
        {
            self.Destory();
        }
    }

    [ObjectSystem]
    public class AuthComponentAwakeSystem : AwakeSystem<AuthComponent>
    {
        public override void Awake(AuthComponent self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class AuthComponentAwakeSystem2 : AwakeSystem<AuthComponent, int>
    {
        /// <summary>
        /// The int is a number of seconds. Destroy later cancels that timer if it is still pending.
        /// </summary>
        public override void Awake(AuthComponent self, int value)
        {
            self.Awake(value);
        }
    }
}
