namespace ETHotfix
{
    /// <summary>
    /// MathUtil's number helpers in the extension form callers use (value.Long2Int()).
    /// </summary>
    public static class MathUtilExtension
    {
        public static int Long2Int(this long value)
        {
            return MathUtil.Long2Int(value);
        }

        public static int GetNumByNo(this int value, int no)
        {
            return MathUtil.GetNumByNo(value, no);
        }

        public static int SetNumByNo(this int value, int no, int newValue)
        {
            return MathUtil.SetNumByNo(value, no, newValue);
        }
    }
}
