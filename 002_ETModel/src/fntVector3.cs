namespace ETModel
{
	/// <summary>
	/// The fixed-point 3D vector that generated config files alias as Fix64Vec3. No config
	/// column uses it yet, so it has no members.
	/// </summary>
	public struct fntVector3
	{
	}
}
