using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IBulletChatHandler
	{
		int Room { get; }
		string Check(Role role, BulletChat chat);
		void Receive(int dist, BulletChat chat);
		void Send(Role role, BulletChat chat);
	}
}
