/*
 * Carries the writer that receives output for one REPL call and a flag that turns off the script
 * path.
 */
namespace ETModel
{
    /// <summary>
    /// Repl运行参数
    /// </summary>
    public class ReplOptions
    {
        /// <summary>
        /// 是否禁用脚本
        /// </summary>
        public bool Disable;
        public IReplWriter Writer;
        public ReplOptions(IReplWriter writer, bool disable = false) { Writer = writer; Disable = disable; }
    }
}
