using System.Collections.Generic;

namespace ETModel
{
	public interface IDAConsumer
	{
		void Track(string eventName, Dictionary<string, object> data);

		void UserSet(Dictionary<string, object> data);
	}
}
