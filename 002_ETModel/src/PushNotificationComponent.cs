/*
 * Singleton component pairing a push notification implementation with a chain timer; disposing it
 * disposes and clears the timer first.
 */
namespace ETModel
{
    //notify什么时候要发送什么通知
    public class PushNotificationComponent: SingleComponent<PushNotificationComponent>
    {
        public ChainTimer Timer; //检查是否到设置的发送时间
        public IPushNotification PN;

        protected override void OnDisposed()
        {
            Timer?.Dispose();
            Timer = null;
            base.OnDisposed();
        }
    }
}
