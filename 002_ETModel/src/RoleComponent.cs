/*
 * Empty singleton component marked with HideInHierarchy.
 */
namespace ETModel
{
	[HideInHierarchy]
	public class RoleComponent : SingleComponent<RoleComponent>
	{
		
	}
}
