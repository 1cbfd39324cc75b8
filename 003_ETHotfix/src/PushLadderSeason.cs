/*
 * Handles the ladder-season push by rejoining the role to the ladder, then sending message 504
 * with a shared DData whose type is p1.
 */
using ETModel;

namespace ETHotfix {
    public class PushLadderSeason : IPushHandler {
        public override string Name => "PushLadderSeason";

        public override async ETTask Run(Role role, DData args) {
            await LadderComponentSystem.Join(LadderComponent.Instance, role);
            role.SendMessage(504, m_Version);
        }

        private DData m_Version = new DData("type", "p1");
    }
}
