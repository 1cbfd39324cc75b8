/*
 * Resource log record that adds the currency source, type, current amount and change amount to the
 * role fields of LogBase.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    /// <summary>
    /// 资源日志
    /// </summary>
    public class LogSource<T> : LogBase<T> where T : LogSource<T>, new()
    {
        /// <summary>
        /// 货币来源
        /// </summary>
        public string From { get; set; }
        /// <summary>
        /// 货币类型
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 当前
        /// </summary>
        public long Current { get; set; }
        /// <summary>
        /// 获取/消费
        /// </summary>
        public long Num { get; set; }

        public virtual void Log(Role role, long current, long num, string from, bool isGot)
        {
            Current = current;
            Num = num;
            From = from;
            // Type is 1 for a gain and 2 for a spend. Log(role) then fills the role fields and
            // starts the save.
            Type = isGot ? 1 : 2;
            Log(role);
        }
    }
}
