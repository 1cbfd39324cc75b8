/*
 * Declares server-wide achievement config types: an abstract category that only subclasses can
 * create, and a row whose Value returns the virtual Cond, so overriding Cond also changes Value.
 */
using ETModel;
namespace ETHotfix
{
    /// <summary>
    /// 全服成就配置
    /// </summary>
    public abstract class ServerAchieveConfigCategory : ACategory<ServerAchieveConfig>
    {
        protected ServerAchieveConfigCategory() { }
    }

    /// <summary>
    /// 全服成就配置
    /// </summary>
    public class ServerAchieveConfig : IConfig
    {
        public virtual long Cond
        {
            get;
            protected set;
        }

        public long Value
        {
            get
            {
                return Cond;
            }
        }

        public ServerAchieveConfig()
        {

        }
    }
}
