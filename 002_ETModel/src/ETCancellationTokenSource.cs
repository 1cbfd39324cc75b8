/*
 * A component that owns one ETCancellationToken. Its awake systems create the token, and the long
 * overload also starts CancelAfter, which cancels once TimerComponent's wait ends. Cancelling runs
 * the token's callbacks, clears Token and disposes the component.
 */
using System;

namespace ETModel
{
    [ObjectSystem]
    public class ETCancellationTokenSourceAwakeSystem : AwakeSystem<ETCancellationTokenSource>
    {
        public override void Awake(ETCancellationTokenSource self)
        {
            self.Token = ETCancellationToken.Create(true);
        }
    }

    [ObjectSystem]
    public class ETCancellationTokenSourceAwake2System : AwakeSystem<ETCancellationTokenSource, long>
    {
        public override void Awake(ETCancellationTokenSource self, long afterTimeCancel)
        {
            self.Token = ETCancellationToken.Create(true);
            self.CancelAfter(afterTimeCancel).Coroutine();
        }

    }

    [HideInHierarchy]
    public class ETCancellationTokenSource : Component
    {
        /// <summary>
        /// 是否是放,可被消
        /// </summary>
        public bool IsCancellationRequested
        {
            get
            {
                if(this.Token == null) {
                    // A cleared Token means the source was cancelled or disposed, so it reports
                    // true.
                    return true;
                }
                return this.Token.IsCancel();
            }
        }
        
        public ETCancellationToken Token { get; set; }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            this.DoCancel();
        }

        /// <summary>
        /// 多少毫秒之后取消
        /// </summary>
        /// <param name="afterTimeCancel"></param>
        public async ETVoid CancelAfter(long afterTimeCancel)
        {
            await Game.Scene.GetComponent<TimerComponent>().WaitAsync(afterTimeCancel);
            this.DoCancel();
        }

        private void DoCancel()
        {
            this.Token?.Cancel();
            // Token is cleared before Dispose so that OnDisposed does not dispose a token that
            // Cancel has already recycled.
            this.Token = null;
            this.Dispose();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            if(this.Token != null)
            {
                this.Token.Dispose();
                this.Token = null;
            }
        }
    }
}
