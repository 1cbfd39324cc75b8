/*
 * Two client commands update a role's push-notification settings: one stores a non-empty token on
 * the server profile and registers it with the push component under the player's Guid, and the
 * other saves an integer preference. Both reply with the shared success response whatever happens.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class CMD_UPLOAD_FIREBASETOKEN : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_UPLOAD_FIREBASETOKEN;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var token = args.QueryString("token");
            // UpdateToken is called without awaiting, so the reply is success even when the token
            // is empty and nothing is stored.
            UpdateToken(player, token);
            return ResponseUtil.Success;
        }

        async void UpdateToken(Player player, string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return;
            }

            player.Role.SerProfile.FirebaseToken = token;
            PushNotificationSystem.SetToken(SingleComponent<PushNotificationComponent>.Instance, player.Guid, token);
        }
    }

    public class CMD_SET_PUSHNOTIFICATION : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_SET_PUSHNOTIFICATION;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var v = args.QueryInt("v", 0);
            player.Role.Profile.PushNotificationSave = v;
            return ResponseUtil.Success;
        }
    }
}
