/*
 * Clears the new markers on cosmetics (message 1213). A positive id clears one item of the given
 * type. Otherwise type is read as a set of bits, and each selected category is reset by passing 0.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class FIGURE_NEWFLAG : RoleCommand
    {
        public override ushort GetMsgID() { return 1213; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int type = args.QueryInt("type");
            int id = args.QueryInt("id");
            if(id > 0)
            {
                SetSingle(player, type, id);
            }
            else
            {
                SetAll(player, type);
            }
            return ResponseUtil.Success;
        }

        void SetAll(Player player, int state)
        {
            // Only head icon, head frame and chat frame have a bulk path, checked with CheckBit 1,
            // 2 and 3. The checks are independent, so one request can reset several categories.
            if (state.CheckBit(1))
            {
                player.Profile.SetNewHeadIcon(0);
            }
            if (state.CheckBit(2))
            {
                player.Profile.SetNewHeadFrame(0);
            }
            if (state.CheckBit(3))
            {
                player.Profile.SetNewChatFrame(0);
            }
        }

        void SetSingle(Player player, int type, int id)
        {
            // Types 1 to 3 match CMD_FIGURE_CHANGE, with 4 for legion icon and 5 for dress added.
            // Any other type does nothing, and the command still reports success.
            switch (type)
            {
                case 1:
                    player.Profile.SetNewHeadIcon(id);
                    break;
                case 2:
                    player.Profile.SetNewHeadFrame(id);
                    break;
                case 3:
                    player.Profile.SetNewChatFrame(id);
                    break;
                case 5:
                    player.Profile.SetNewDress(id);
                    break;
                case 4:
                    player.Profile.SetNewLegionIcon(id);
                    break;
            }
        }
    }
}
