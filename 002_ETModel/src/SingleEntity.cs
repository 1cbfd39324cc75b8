/*
 * Applies the same single-instance pattern to Entity: each constructed T overwrites the static
 * Instance, OnDisposed clears it, and any write to IsFromPool throws.
 */
namespace ETModel
{
    [HideInMongo]
    public abstract class SingleEntity<T> : Entity where T : SingleEntity<T>
    {
        private static T s_Instance;

        public static T Instance => s_Instance;

        public SingleEntity()
        {
            s_Instance = (T)(object)this;
        }

        public override bool IsFromPool { get { return this.m_IsFromPool; } set { throw new System.InvalidOperationException($"单例对象{typeof(T)}不能从对象池创建。"); } }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            s_Instance = null;
        }
    }
}
