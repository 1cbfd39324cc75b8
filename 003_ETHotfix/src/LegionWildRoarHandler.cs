/*
 * Legion log handler bound to mailbox type key "p4"; all behaviour is inherited.
 */
namespace ETHotfix
{
	public class LegionWildRoarHandler : ALegionLogHandler
	{
        public override string Type => "p4";
    }
}
