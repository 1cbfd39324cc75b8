/*
 * Builds one shared resource package from a local config folder, the main config folder and a
 * config zip, passed to the union base in that order.
 */
namespace ETModel
{
	/// <summary>
	/// 服务端资源
	/// </summary>
    public class ServerResources : UnionPackage
    {
		static ServerResources s_Instance;
	    public new static ServerResources I
	    {
		    get => s_Instance;
	    }

	    public static void Initialize()
	    {
		    var newInstance = new ServerResources();
		    // Exchange swaps in the new instance atomically and returns the previous one, which is
		    // then disposed; on the first call it returns null and nothing is disposed.
		    System.Threading.Interlocked.Exchange(ref s_Instance, newInstance)?.Dispose();
	    }

		public ServerResources() :
		    this(
				new FolderPackage("../Config.local"),
				new FolderPackage("../Config"),
				new ZipPackage("../Config/Config.zip",App.Options.GetTempPath("config"))
			)
	    {
		    
	    }

		public ServerResources(params ResourcePackage[] packages):base("ServerResources",packages)
	    {
		    
	    }
    }
}
