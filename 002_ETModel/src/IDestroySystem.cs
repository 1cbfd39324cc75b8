namespace ETModel
{
	public interface IDestroySystem
	{
		void Run(object o);
	}
}
