/*
 * Integer ids for play service types, with display names for most of them; GetName looks an id up
 * in a fixed table.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public class PlayServiceType
    {
        public const int Default = 1;
        public const int Theme = 2;
        
        public const int Reserved = 10; // 跨服预留
        public const int TrainI = 11;
        public const int TrainII = 12;
        public const int TrainIII = 13;
        public const int TrainIV = 14;
        public const int TrainV = 15;  // 堡垒2.6 归国
        public const int TrainVI = 16; // 堡垒2.6 凯恩
        public const int TrainVII = 17; // 堡垒2.6 真栖魔宫
        public const int TrainVIII = 18; // 堡垒2.6 蛇吻栈桥
        public const int TrainIX = 19; // 堡垒2.6 腐气沼泽
        public const int TrainX = 20; // 堡垒2.6 恶魔号
        public const int GodFall = 51;
        
        /// <summary>
        /// Reserved has no entry here, so like any unlisted id it gets the fallback name built from
        /// its number.
        /// </summary>
        static readonly Dictionary<int,string> s_Names = new Dictionary<int,string>()
        {
            {Default,"基础服务"},
            {Theme,"全服活动"},
            {TrainI,"堡垒训练营1"},
            {TrainII,"堡垒训练营2"},
            {TrainIII,"堡垒训练营3"},
            {TrainIV,"堡垒训练营4"},
            {TrainV,"堡垒训练营5"},
            {TrainVI,"堡垒训练营6"},
            {TrainVII,"堡垒训练营7"},
            {TrainVIII,"堡垒训练营8"},
            {TrainIX,"堡垒训练营9"},
            {TrainX,"堡垒训练营10"},
            {GodFall,"神陨之墟"},
        };
        
        public static string GetName(int type)
        {
            if (s_Names.TryGetValue(type, out var name))
                return name;
            // Example: GetName(10) returns the fallback text followed by 10.
            return $"服务{type}";
        } 
    }
}
