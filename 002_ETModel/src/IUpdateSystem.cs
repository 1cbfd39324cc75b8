/*
 * Contract with a single Run method that takes its target as an untyped object.
 */
namespace ETModel
{
	public interface IUpdateSystem
	{
		void Run(object o);
	}
}
