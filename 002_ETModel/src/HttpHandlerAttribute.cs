namespace ETModel
{
    /// <summary>
    /// Marks an AHttpHandler that serves the paths under Path ("/Dist/", "/admin/"...) on the app
    /// types given.
    /// </summary>
    public class HttpHandlerAttribute : BaseAttribute
    {
        public AppType AppType { get; }

        public string Path { get; }

        public HttpHandlerAttribute(AppType appType, string path)
        {
            this.AppType = appType;
            this.Path = path;
        }

        public HttpHandlerAttribute(int appType, string path) : this((AppType)appType, path)
        {
        }
    }
}
