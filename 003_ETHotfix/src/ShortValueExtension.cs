namespace ETHotfix
{
    /// <summary>
    /// Short (abbreviated) forms of values for packing into sort keys; see MathUtil.ShortValue.
    /// </summary>
    public static class ShortValueExtension
    {
        public static int ShortInt(this int value)
        {
            return MathUtil.ShortInt(value);
        }

        public static int ShortLong(this long value)
        {
            return MathUtil.ShortLong(value);
        }
    }
}
