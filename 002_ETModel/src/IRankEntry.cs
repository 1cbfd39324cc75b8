using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IRankEntry
	{
		string Guid { get; set; }
		int Payload { get; set; }
		int Rank { get; set; }
		long Score { get; set; }
		long SortValue { get; set; }
	}
}
