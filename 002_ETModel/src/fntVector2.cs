namespace ETModel
{
	/// <summary>
	/// The fixed-point 2D vector that generated config files alias as Fix64Vec2. No config
	/// column uses it yet, so it has no members.
	/// </summary>
	public struct fntVector2
	{
	}
}
