/*
 * Replica copy of a legion whose Flush does not cache exports for saving; instead it collects
 * replica parts marked dirty and exports them for the master.
 */
using System;
using System.Linq;

namespace ETModel
{
	public class LegionReplica : Legion
	{
		protected ArrayX<ILegionReplica> m_DirtyReplicas;

		public LegionReplica(string domainKey, DData data) : base(domainKey, data, true)
		{
			m_DirtyReplicas = ArrayX<ILegionReplica>.Create(2, false);
		}


		public override void Flush()
		{
			if (m_DirtyObjects.Count > 0)
			{
				for (int i = 0; i < m_DirtyObjects.Count; i++)
				{
					var obj = m_DirtyObjects[i];
					obj.Flush();
				}
				m_DirtyObjects.Clear();
				// The replica list is cleared only on a pass that had dirty objects, so call
				// ExportToMaster before Flush.
				m_DirtyReplicas.Clear();
				m_LastAccessTime = DateMgr.Game.Now;
			}
		}


		public override void AddReplicaDirty(ILegionReplica replica)
		{
			m_DirtyReplicas.Add(replica);
		}


		public override DData ExportToMaster()
		{
			if (m_DirtyReplicas.Count == 0)
				return null;
			var data = new DData(m_DirtyReplicas.Count);
			foreach (var replica in m_DirtyReplicas)
			{
				data.Set(replica.DataKey, replica.ExportToMaster());
			}
			return data;
		}
	}
}
