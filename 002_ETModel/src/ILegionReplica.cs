using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface ILegionReplica
	{
		string DataKey { get; }
		DData ExportToMaster();
	}
}
