/*
 * Handles zone role command 9216: the base class supplies the role and the me string, which go
 * with the arguments to CupMatchSystem.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CS2G_ZONECUP_VOTE : AInnerZoneRoleCommand
    {
        public override ushort MsgID { get => 9216; }

        protected override ETTask<DData> Process(Role role,string me, DData args)
        {
            return CupMatchSystem.CMD_CS2G_ZONECUP_VOTE(
                 SingleComponent<CupMatchComponent>.Instance,role,me,args);
        }
    }
}
