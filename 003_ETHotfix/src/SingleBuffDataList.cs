using System;
namespace ETHotfix
{
    //所有增益的类型
    [Serializable]
    public class SingleBuffDataList : NPBehave.SerializedFieldList<SingleBuffData>
    {
    }
}
