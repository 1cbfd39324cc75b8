/*
 * Equips a cosmetic chosen by type and id (message 1212) after checking that the player owns it: 1
 * is head icon, 2 head frame, 3 chat frame and 6 title. Each branch returns its own error key when
 * the item is not owned. Any other type returns an error with an empty key.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_FIGURE_CHANGE : RoleCommand
    {
        public override ushort GetMsgID() { return 1212; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int type = args.QueryInt("type");
            int id = args.QueryInt("id");
            switch (type)
            {
                case 1:
                    {
                        if (!player.Profile.HasHeadIcon(id))
                        {
                            return ResponseUtil.CommonError("Head_Icon_Unlock");
                        }
                        player.Figure.Icon = id;
                        // Equips of types 1 to 3 are reported to TA; the title branch logs
                        // nothing.
                        TA.LogFigureIconEquip(player, id);
                    }
                    break;
                case 2:
                    {
                        if (!player.Profile.HasHeadFrame(id))
                        {
                            return ResponseUtil.CommonError("Head_Frame_Unlock");
                        }
                        player.Figure.Frame = id;
                        TA.LogFigureHeadEquip(player, id);
                    }
                    break;
                case 3:
                    {
                        if (!player.Profile.HasChatFrame(id))
                        {
                            return ResponseUtil.CommonError("Chat_Frame_Unlock");
                        }
                        // The chat frame is stored on Profile, while the other three choices are
                        // stored on Figure.
                        player.Profile.ChatFrame = id;
                        TA.LogFigureChatEquip(player, id);
                    }
                    break;
                case 6:
                    {
                        var ens = player.Appellation.GetEns(id);
                        // A title needs an owned appellation entry whose CanAdditive(true) passes.
                        // The null test must come first because ens is null for ids that are not
                        // owned.
                        if (ens == null || !ens.CanAdditive(true))
                        {
                            return ResponseUtil.CommonError("Appellation_Unlock");
                        }
                        player.Figure.Title = id;
                    }
                    break;
                default:
                    return ResponseUtil.CommonError("");
            }
            return ResponseUtil.Success;
        }
    }
}
