/*
 * Two attribute kinds, Common (0) and Condition (2), with 1 unused.
 */
namespace ETHotfix
{
	public enum ArtifactAttrType
	{
		Common = 0,
		Condition = 2,
	}
}
