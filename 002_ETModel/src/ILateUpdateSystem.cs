namespace ETModel
{
	public interface ILateUpdateSystem
	{
		void Run(object o);
	}
}
