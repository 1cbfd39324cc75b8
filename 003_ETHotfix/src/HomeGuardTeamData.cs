/*
 * Rebuilds a home-guard team from its data record: the team is reset, then its name, player flag,
 * shape, team number and records are read from the record. Fixed attributes are refreshed before
 * the units are built. The resulting TotalPower is written back into the record as "fpower".
 * RefreshTeam orders the slot entries by slot number, fills the lookup maps and binds each unit to
 * its slot.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class HomeGuardTeamData : BattleTeamData
    {
        public override void Refresh()
        {
            RefreshHomeGuardTeamData(Data);
        }

        private void RefreshHomeGuardTeamData(DData data)
        {
            Reset(true);
            Data = data;
            Name = data.QueryString("Name");
            // A team counts as a player's only with a positive ActorId and no robot flag.
            IsPlayer = Data.QueryLong("ActorId") > 0 && !Data.QueryBoolean("IsRobot");
            DData teamDb = data.QueryData("team");
            m_Shape = teamDb.QueryInt("Shape");
            m_TeamNo = TeamConfig.GetTeam((TeamType)teamDb.QueryInt("TeamType"));
            InitShape();
            m_Records = data.QueryData("Records");

            RefreshFixedAttrs();
            RefreshTeam();
            
            Data.SetLong("fpower", TotalPower);
        }

        protected override void RefreshTeam()
        {
            List<DData> slotDbList = Data.QueryData("team").QueryDataList("SlotInfos", false);
            // A missing slot list leaves the team with no units.
            if (slotDbList != null)
            {
                SortHelper.SortQ(slotDbList, (DData slotDb) => {
                    ulong value = 0;
                    // The slot number fills the low 20 bits of the sort key.
                    SortHelper.SetSortValueBits(ref value, 0, 20, slotDb.QueryInt("Slot"));
                    return value;
                }, false);
                for (int i = 0, len = slotDbList.Count; i < len; i++)
                {
                    DData slotDb = slotDbList[i];
                    int slot = slotDb.QueryInt("Slot");
                    int uid = slotDb.QueryInt("UnitId");
                    long iid = slotDb.QueryLong("IID");
                    // An id of zero or below is replaced by a generated one and stored back in the
                    // slot record, so a later refresh reuses it.
                    if (iid <= 0)
                    {
                        iid = BattleField.IDGenerater.Get();
                        slotDb.SetLong("IID", iid);
                    }
                    m_IID2Slot[iid] = slot;
                    m_ID2Unit[uid] = iid;
                    var unitData = UnitData.Create<HomeGuardUnitData>(this, this, slotDb);
                    m_Units[iid] = unitData;
                    BindUnit(slot, unitData, true);
                }
            }
        }
    }
}
