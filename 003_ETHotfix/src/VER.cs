using System;

namespace ETHotfix
{
    /// <summary>
    /// public static readonly 变量命名为 “是否启用下面功能”
    /// public static readonly 可作为开关使用
    /// 不暴露给上层的成员添加前缀 “_”
    /// </summary>
    public static class VER
    {
        public static bool Is(string version)
        {
            // The comparison ignores case.
            return "TDSHOOTER".Equals(version, StringComparison.OrdinalIgnoreCase);
        }        
        
        /// <summary>
        /// Disable, True and False are readonly and fixed. The public static fields below are not
        /// readonly and can be changed at runtime.
        /// </summary>
        public static readonly bool Disable = true;

        public static readonly bool True = true;

        public static readonly bool False = false;

        public static bool EnableQuestion = true;

        public static bool EnableJoinQQ = true;

        /// <summary>
        /// 启动充值功能
        /// </summary>
        public static bool EnableCharge = true;

        /// <summary>
        /// 是否支持dk区
        /// </summary>
        public static bool IsSupportZone = true;

        /// <summary>
        /// 玩家客户端禁开账号
        /// </summary>
        public static bool DisableRegister = false;

        /// <summary>
        /// 是否显示点券
        /// </summary>
        public static bool EnableShowVoucher = false;
        
        public static bool UseVoucherAsCash = false;
        
        /// <summary>
        /// 是否支持退款
        /// </summary>
        public static bool SupportRefund = false;

        public static bool UseChargedScore = true;

        public static bool UseVipFakeItem = false;
        
        /// <summary>
        /// 隐藏玩家信息中可见的chracter后8位字符
        /// </summary>
        public static bool HidePlayerGuid = false;
        
        /// <summary>
        /// 客户端渠道
        /// </summary>
        public static int Channel = 3;

        /// <summary>
        /// 展示概率
        /// </summary>
        public static bool ShowDrawProp = false;
        /// <summary>
        /// 用于一些国服大陆不可用的判断处理
        /// </summary>
        public static bool IsMainLand = true;
    }
}
