/*
 * Forwards each MatchTeamComponent load event to the component's own Load method.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class MatchTeamComponentLoadSystem: LoadSystem<MatchTeamComponent>
	{
		public override void Load(MatchTeamComponent self)
		{
			self.Load();	
		}
	}
}
