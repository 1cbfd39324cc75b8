/*
 * Generic interface with one member that returns a value of type T.
 */
namespace NPBehave
{
	public interface ISharedValue<T>
	{
		T GetValue();
	}
}
