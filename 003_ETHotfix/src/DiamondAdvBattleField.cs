/*
 * Runs a diamond-adventure battle identified by a Level and Node pair. The pair comes from
 * OnConfig (an int array) or from FillData. OnEnterBattle uses the pair to look up the enemy
 * level, runs the base entry, fixes the battle time and logs the pair.
 */
using ETModel;

namespace ETHotfix
{
    public class DiamondAdvBattleField : NormalBattleField
    {
        public override BattleType BattleType => BattleType.DiamondAdv;

        public override TeamType TeamType => TeamType.BoosDaily;

        public override bool IsMoveEnter => false;
        
        public override bool BeforeBattleResult => this.BattleInfo?.Player?.IsUnlock(123) ?? false;

        public int Level { get; private set;}
        public int Node { get; private set;}

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            // The lookup is keyed by both Level and Node. If no config is found, ExtMonsterLv
            // keeps its current value.
            DiamondAdventureDataConfig config = DiamondAdventureDataConfigCategory.Instance.GetConfig(this.Level, this.Node);
            if (config != null)
            {
                this.ExtMonsterLv = config.EnmyLevel;
            }
            // ExtMonsterLv is set before the base entry runs, so it is already in place during
            // that call.
            base.OnEnterBattle();
            // This is assigned after the base call, so it replaces any battle time the base entry
            // set.
            BattleTime = 180;
            FillLogDb.SetInt("dLv", Level);
            FillLogDb.SetInt("dNode", Node);
        }
        public override void FillData(DData data)
        {
            base.FillData(data);
            // The keys match the ones logged in OnEnterBattle. Both values default to 0 when the
            // key is absent.
            this.Level = data.QueryInt("dLv", 0);
            this.Node = data.QueryInt("dNode", 0);
        }
        public override void OverBattle()
        {
            base.OverBattle();
        }
        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                // This expects at least two ints, in the order level then node. Null args leave
                // Level and Node unchanged.
                int[] configId = (int[])args;
                this.Level = configId[0];
                this.Node = configId[1];
            }
        }
    }
}
