namespace ETModel
{
	/// <summary>
	/// 网络验证
	/// </summary>
	public class AuthComponent: Component
	{
		//验证计时器
		public long Timer;
	}
}
