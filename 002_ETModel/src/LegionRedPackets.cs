/*
 * Container of legion red packets under data key "redpackets". Each child it creates from stored
 * data becomes a LegionRedPacket.
 */
namespace ETModel
{
    public class LegionRedPackets : ILegionContainer
    {
        public override string DataKey
        {
            get { return "redpackets"; }
        }

        public LegionRedPackets(DDomain domain, DData db,
            bool isDirty = true, bool fromDomain = true) :
            base(domain, db, isDirty, fromDomain)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new LegionRedPacket(this, index, entityDB, true);
        }
    }
}
