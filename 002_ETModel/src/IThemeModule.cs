/*
 * Empty interface with no members, implemented only to mark a type.
 */
namespace ETModel
{
	public interface IThemeModule
	{
	}
}
