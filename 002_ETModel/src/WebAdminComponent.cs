/*
 * Single component with the root, agent and auditor accounts, session and user tables by string
 * key, tasks by long id, and a proxy that runs tasks.
 */
using MongoDB.Driver;
using System.Collections.Generic;

namespace ETModel
{
    public class WebAdminComponent : SingleComponent<WebAdminComponent>
    {
        /// <summary>
        /// 超级账户
        /// </summary>
        public AdminUser Root;
        /// <summary>
        /// 代理商账户
        /// </summary>
        public AdminUser Agent;
        /// <summary>
        /// 审核员账号
        /// </summary>
        public AdminUser Auditor;
        public Scanner Scanner;
        public IWebAdminApi Proxy;
        public Dictionary<string, AdminUser> Sessions = new Dictionary<string, AdminUser>();
        public Dictionary<string, AdminUser> Users = new Dictionary<string, AdminUser>();
        public Dictionary<long, AdminTask> Tasks = new Dictionary<long, AdminTask>();

        public void Execute(AdminTask task)
        {
            // Proxy must be assigned before Execute is called, or the call throws
            // NullReferenceException.
            Proxy.Execute(task);
        }
    }
}
