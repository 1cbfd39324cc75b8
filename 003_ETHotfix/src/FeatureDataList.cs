using NPBehave;
using System;
using Action = NPBehave.Action;

namespace ETHotfix
{
    /// <summary>
    /// 其他特征(通用)字段列表
    /// </summary>
	[Serializable]
    public class FeatureDataList : SerializedFieldList<FeatureData> 
    {
            
    }

}
