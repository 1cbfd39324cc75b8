using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class WebAdminAwakeSystem : AwakeSystem<WebAdminComponent>
	{
		public override void Awake(WebAdminComponent self)
		{
			WebAdminSystem.Awake(self);
		}
	}

	[ObjectSystem]
	public class WebAdminLoadSystem : LoadSystem<WebAdminComponent>
	{
		public override void Load(WebAdminComponent self)
		{
			WebAdminSystem.Load(self);
		}
	}

	public static partial class WebAdminSystem
	{
		/// <summary>
		/// The built-in accounts have no password, so no login reaches them: Root runs the internal
		/// calls, Agent the requests of /admin/api/ that carry no session token, Auditor the audit
		/// requests (black users and chat by role, black ips, filter words, role and party names,
		/// role mail: the operations HttpAuditServer calls; attachment mail: the hive bonus's 3006).
		/// </summary>
		public static void Awake(this WebAdminComponent self)
		{
			self.Root = AdminUser.Create("root", null, WebAdminPrivilege.Root, WebAdminPermission.Root);
			self.Agent = AdminUser.Create("agent", null, WebAdminPrivilege.Admin, WebAdminPermission.Admin);
			self.Auditor = AdminUser.Create("auditor", null, WebAdminPrivilege.Normal, 0);
			self.Auditor.SetPermission(AdminPermission.CommonOper);
			self.Auditor.SetPermission(AdminPermission.BlackUser);
			self.Auditor.SetPermission(AdminPermission.BlackIp);
			self.Auditor.SetPermission(AdminPermission.FilterWord);
			self.Auditor.SetPermission(AdminPermission.GMToolUserName);
			self.Auditor.SetPermission(AdminPermission.RoleMailMessage);
			self.Auditor.SetPermission(AdminPermission.RoleMailAttach);
			self.Proxy = new WebAdminApi();
			// Drops the sessions whose token has expired, once a minute.
			self.Scanner = Scanner.Delay(60000, 60, self.Scan, nameof(WebAdminComponent));
		}

		/// <summary>
		/// After a hotfix reload the api and the session scan are this assembly's.
		/// </summary>
		public static void Load(this WebAdminComponent self)
		{
			self.Proxy = new WebAdminApi();
			self.Scanner?.Set(self.Scan);
		}

		public static List<T> GetTasks<T>(this WebAdminComponent self) where T : AdminTask
		{
			List<T> list = new List<T>();
			foreach (var task in self.Tasks.Values)
			{
				if (task is T t)
				{
					list.Add(t);
				}
			}
			return list;
		}
	}
}
