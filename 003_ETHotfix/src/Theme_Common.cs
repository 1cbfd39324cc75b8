using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 通用主题
    /// </summary>
    public class Theme_Common : AThemeHandler
    {
       
    }
}
