/*
 * Loads score shop rows and draws three distinct row ids, weighted by each row's Weight, for one
 * shop offering.
 */
using System.Collections.Generic;
using ETModel;
using System.Linq;

namespace ETHotfix
{
    [Config(1 << 31 | 1 << 30 | 1 << 8)]
    public class DiceMapScoreShopConfigCategory : ACategory<DiceMapScoreShopConfig>
    {
        public static DiceMapScoreShopConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        public List<int> GetRandomScoreShop()
        {
            // The weight table is rebuilt on every call because picks are removed from it below.
            var weightDict = new Dictionary<int,int>();
            dict.Foreach((key, value) =>
            {
                weightDict.Add(value.Id, value.Weight);
            });

            var allPropList = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                var config = RandomX.I.Select(weightDict);
                allPropList.Add(config);
                // Removing each pick keeps the three returned ids distinct.
                weightDict.Remove(config);
            }
            return allPropList;
        }

        public override System.Type ConfigType => typeof(DiceMapScoreShopConfig);

        public override string ConfigFile => "DiceMap/DiceMapScoreShopConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
