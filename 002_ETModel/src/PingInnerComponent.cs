/*
 * Stores a smoothed network delay and a failure count; no behavior here.
 */
namespace ETModel
{
    public class PingInnerComponent : Component
    {
        /// <summary>
        /// 平滑网络延迟
        /// </summary>
        public int Value;
        public int FailTimes;
    }
}
