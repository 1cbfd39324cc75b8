/*
 * Wraps one ETCancellationToken in a battle component that creates the token on awake and disposes
 * itself when cancelled. IsCancellationRequested reports true once Token is null, which is the
 * case after Cancel or after disposal.
 */
using ETModel;

namespace ETHotfix
{

    public class BattleCancellationTokenSource : BattleComponent
    {
        public bool IsCancellationRequested
        {
            get
            {
                if (Token == null)
                {
                    return true;
                }
                return Token.IsCancel();
            }
        }

        public ETCancellationToken Token { get; set; }

        protected override void OnAwake()
        {
            Token = ETCancellationToken.Create(true);
        }

        public void Cancel()
        {
            DoCancel();
        }

        private void DoCancel()
        {
            Token?.Cancel();
            // Cleared before Dispose so that OnDisposed does not also dispose the token that was
            // just cancelled.
            Token = null;
            Dispose();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            Token?.Dispose();
            Token = null;
        }
    }
}
