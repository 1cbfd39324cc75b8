/*
 * Holds trial nodes under the "trialnode" key and picks each child's class from the Type field of
 * its stored data. Numeric ids become keys through RadixHelper.UID. The pub queries scan every
 * node to find pub nodes by the unit they hold.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class TrialNodeContainer : IRoleContainer
    {
        public override string DataKey { get { return "trialnode"; } }
        public TrialNodeContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            // A missing Type reads as 0 and goes through the same switch. Any value outside the
            // listed cases builds a plain TrialNodeEns.
            TrialNodeType type = (TrialNodeType)entityDB.QueryInt("Type", 0);
            switch (type)
            {
                case TrialNodeType.Pve:
                case TrialNodeType.Elite:
                case TrialNodeType.Boss:
                    return new TrialBattleNodeEns(this, index, entityDB, isDirty);
                case TrialNodeType.Shop:
                    return new TrialShopNodeEns(this, index, entityDB, isDirty);
                case TrialNodeType.Pub:
                    return new TrialPubNodeEns(this, index, entityDB, isDirty);
                default:
                    return new TrialNodeEns(this, index, entityDB, isDirty);
            }
        }

        public TrialNodeEns GetNodeByIID(long iid)
        {
            return Query(RadixHelper.UID(iid)) as TrialNodeEns;
        }

        /// <summary>
        /// Scans the nodes in order and returns the first pub node that holds unitIId, or null.
        /// </summary>
        public TrialPubNodeEns GetPubNodeEns(long unitIId)
        {
            foreach (TrialNodeEns trialEns in Values)
            {
                if(trialEns is TrialPubNodeEns && (trialEns as TrialPubNodeEns).UnitIId == unitIId)
                {
                    return trialEns as TrialPubNodeEns;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps each pub node's UnitIId to its UnitId; Dictionary.Add throws if two pub nodes hold
        /// the same UnitIId.
        /// </summary>
        public Dictionary<long, int> GetPubHeroIId()
        {
            Dictionary<long, int> heroIIds = new Dictionary<long, int>();
            foreach (TrialNodeEns trialEns in Values)
            {
                if (trialEns is TrialPubNodeEns)
                {
                    heroIIds.Add((trialEns as TrialPubNodeEns).UnitIId, (trialEns as TrialPubNodeEns).UnitId);
                }
            }
            return heroIIds;
        }
    }
}
