/*
 * A component attached to a session that keeps a reference to its Player and drops that reference
 * when disposed.
 */
using ETModel;

namespace ETModel
{
    public class PlayerProxy : Component
    {
        public Player Player;

        protected override void OnDisposed()
        {
            base.OnDisposed();
            Player = null;
        }
    }
}
