/*
 * Looks up picture reward tiers and tells whether a role can claim the next one.
 */
using System;
using ETModel;
namespace ETHotfix
{
    [Config(-1073741568)]
    public class UnitPictureRewardConfigCategory : ACategory<UnitPictureRewardConfig>
    {

        public static UnitPictureRewardConfigCategory Instance;

        public bool HaveNewReward(Role role)
        {
            // The next tier's row is keyed PictureRewardLevel + 1. With no row for it the answer
            // is false; otherwise the role's picture score must reach that row's NeedScore.
            int score = role.GetPictureScore();
            UnitPictureRewardConfig config = this.Get(role.Profile.PictureRewardLevel + 1);
            return config != null && score >= config.NeedScore;
        }

        public override Type ConfigType { get { return typeof(UnitPictureRewardConfig); } }
        public override string ConfigFile { get { return "Unit/UnitPictureRewardConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
