using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// The battle records of one battle type: BattleRecordComponent keeps one per Type, restores,
	/// saves and clears them all together, and asks it for a group's list and a stored replay.
	/// </summary>
	public abstract class IBattleRecordHandler
	{
		public abstract Int32 Type { get; }

		public abstract void Restore(MultiTask task);

		public abstract void Save(MultiTask task);

		public abstract void Clear(MultiTask task);

		public abstract void Remove(String guid);

		public abstract DData LoadRecords(Int32 group);

		public abstract ETTask<byte[]> QueryAsync(Int64 group, String id, Boolean byPower = false);

		public abstract String Insert(String guid, Int32 group, DData data, Int64 power);
	}
}
