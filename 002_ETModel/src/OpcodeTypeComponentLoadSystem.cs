namespace ETModel
{
	/// <summary>
	/// A reloaded hotfix brings its own [Message] classes, so the maps are built again.
	/// </summary>
	[ObjectSystem]
	public class OpcodeTypeComponentLoadSystem : LoadSystem<OpcodeTypeComponent>
	{
		public override void Load(OpcodeTypeComponent self)
		{
			self.Load();
		}
	}
}
