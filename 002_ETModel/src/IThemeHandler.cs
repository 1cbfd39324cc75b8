using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IThemeHandler
	{
		void Dispose();
		string DoBonus(Role role, int no);
		string DoBonusGroupTasks(Role role, int group);
		string DoBonusTask(Role role, int task);
		string DoBonusTasks(Role role);
		string DoBuy(Role role, int no, int num);
		string DoBuyScore(Role role, int num);
		string DoFreeBonus(Role role, int no);
		string DoShop(Role role, int no, int num = 1);
		int ID { get; }
		bool IsOpening();
		long StartTime { get; }
		void Stop(Role role, Theme theme);
		void Sync(Role role);
	}
}
