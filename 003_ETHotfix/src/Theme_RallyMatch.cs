/*
 * Rank task theme that reports itself unsupported and never starts a timer.
 */
using ETModel;

namespace ETHotfix
{
    public class Theme_RallyMatch : Theme_RankTask
    {
        public override bool Support => false;

        protected override void StartTimer()
        {
        }
    }
}
