/*
 * Tags for what a gather assignment covers, numbered 0 to 3, and the traits a requirement can
 * check; GatherAssignNeedType takes implicit values from Quality (0) up to Attr (4).
 */
using System.ComponentModel;

namespace ETHotfix
{
    public enum GatherAssignTag
    {
        [Description("神器")]
        Artifact = 0,
        [Description("英雄")]
        Unit = 1,
        [Description("材料")]
        Mat = 2,
        [Description("资源")]
        Res = 3
    }
    public enum GatherAssignNeedType
    {
        [Description("品质")]
        Quality,
        [Description("星级")]
        Star,
        [Description("种族")]
        Race,
        [Description("职业")]
        Job,
        [Description("属性")]
        Attr,
    }
}
