/*
 * Holds team records under the "teams" key, looked up by an integer team type. New and Remove hand
 * each single change to the static BindProxy hook, with true or false, before OnAdd or OnRemove.
 * Amount and Usage are public state that nothing here writes, and this class has no Bind or Clear
 * override to reset them.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class TeamContainer : IRoleContainer
    {
        public override string DataKey { get { return "teams"; } }

        public int Amount { get; set; }

        public Dictionary<int, List<int>> Usage = new Dictionary<int, List<int>>();
        public TeamContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new TeamEns(this, index, entityDB);
        }

        public TeamEns Get(int type)
        {
            return Query(type) as TeamEns;
        }

        public static Action<TeamContainer, TeamEns, bool> BindProxy;
        public override DEntity New(string index, DData entityDB)
        {
            TeamEns ens = New(index, entityDB, false) as TeamEns;
            if (null == ens) return null;
            BindProxy?.Invoke(this, ens, true);
            OnAdd(ens);
            return ens;
        }

        public override DEntity Remove(string index)
        {
            TeamEns ens = Remove(index, false) as TeamEns;
            if (null == ens) return null;
            BindProxy?.Invoke(this, ens, false);
            OnRemove(ens);
            return ens;
        }
    }
}
