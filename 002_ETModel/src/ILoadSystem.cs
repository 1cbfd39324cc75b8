namespace ETModel
{
	public interface ILoadSystem
	{
		void Run(object o);
	}
}
