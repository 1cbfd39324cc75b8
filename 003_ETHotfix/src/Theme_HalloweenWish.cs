/*
 * Halloween wish pool, which reuses the ice snow wish behaviour and only swaps the mail title and
 * content keys.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 万圣节许愿池
    /// </summary>
    public class Theme_HalloweenWish : Theme_IceSnowWish
    {
        public const string Mail_HalloweenWishTittle = "Mail_HalloweenWishTittle";
        public const string Mail_HalloweenWishContent = "Mail_HalloweenWishContent";

        /// <summary>
        /// These keys replace the mail keys of the base class.
        /// </summary>
        public override string MailWishTittle { get { return Mail_HalloweenWishTittle; } }

        public override string MailWishContent { get { return Mail_HalloweenWishContent; } }
    }
}
