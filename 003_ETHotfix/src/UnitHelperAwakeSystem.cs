/*
 * Forwards the framework Awake call for UnitHelper to UnitHelper.Awake.
 */
using ETModel;
using UnityEngine;

namespace ETHotfix
{
	[ObjectSystemAttribute]
	public class UnitHelperAwakeSystem : AwakeSystem<UnitHelper>
	{
		public override void Awake(UnitHelper self)
		{
			self.Awake();
		}
	}
}
