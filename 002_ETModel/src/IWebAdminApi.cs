/*
 * Runs named admin commands on DData arguments, optionally for a user, or an AdminTask.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IWebAdminApi
	{
		ETTask<DData> Execute(string cmd, DData args);
		ETTask<DData> Execute(AdminUser user, string cmd, DData args);
		void Execute(AdminTask task);
	}
}
