/*
 * Keeps one static instance per closed type T; subclasses register it with SetInstance, and
 * disposing any instance resets it to null.
 */
namespace ETHotfix
{
    public abstract class SingleBattleComponent<T> : BattleComponent where T : BattleComponent
    {
        private static T s_Instance;
        public static T Instance
        {
            get { return s_Instance; }
        }
        protected override void OnDisposed()
        {
            base.OnDisposed();
            s_Instance = default;
        }

        protected void SetInstance(T inst)
        {
            s_Instance = inst;
        }
    }
}
