/*
 * Tracks unlocked maps and active nodes on collection steles. Node keys read as map*10000 + x*100
 * + y, and the neighbor helpers step y by 1 and x by 100. TryUnclokMap raises MaxMap once enough
 * nodes of the current map are active, and the Check methods return an error text key, or null
 * when the action is allowed.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public static class CollectionSteleExtension
    {
        public static void TryUnclokMap(this CollectionStele self)
        {
            var mapcount = CollectionSteleConfigCategory.Instance.MaxId;
            // MaxMap doubles as the config id of the map being cleared and stops at MaxId; each
            // call raises it by at most one.
            if (self.MaxMap >= mapcount) return;
            int actived = 0;
            CollectionSteleConfig config = CollectionSteleConfigCategory.Instance.Get(self.MaxMap);
            foreach (var node in CollectionSteleMapConfigCategory.Instance.GetMapInfo(config.Id).Nodes.Values)
            {
                if (self.IsNodeActive(CollageHelper.GetNodeKey(self.MaxMap, node.Coordinate())))
                    actived++;
            }
            if (actived >= config.UnlockNum)
                self.MaxMap++;
        }

        public static string CheckNodeActive(this CollectionStele self, int key, bool isTip = false)
        {
            int map = GetMap(key);
            // Checks run in this order, so only the first failing reason is returned.
            if (self.MaxMap < map) 
                return "Collection_Stele_Lock";
            int nodeType = CollectionSteleMapConfigCategory.Instance.GetMapNodeType(key);
            if (nodeType <= 0) 
                return "Collection_Stele_EmptyNode";
            if (self.IsNodeActive(key)) 
                return "Collection_Stele_NodeActived";
            CollectionSteleNodeConfig config = CollectionSteleNodeConfigCategory.Instance.Get(nodeType);
            if (config == null) 
                return "Collection_Stele_EmptyNode";
            // Begin nodes skip the neighbor rule; any other node needs an adjacent active node
            // above, below, left or right.
            if (!config.Begin && !self.CheckNodeCondition(key))
                return "Collection_Stele_FrontLock";
            if (!self.Domain.CheckCost(config.CostItem, config.CostNum)) 
                return "NotEnough_Item";
            return null;
        }

        public static string CheckMapReset(this CollectionStele self, int map)
        {
            if (self.MaxMap < map) return "Data_Error";
            // Reset is refused while RestTimes is still later than the current game time.
            if (self.RestTimes > DateMgr.Game.Now) 
                return "Collection_Stele_ResetCool";
            return null;
        }

        private static readonly Func<int, int>[] s_Neighbors = new Func<int, int>[]{ GetTop, GetBottom, GetLeft, GetRight};
        public static bool CheckNodeCondition(this CollectionStele self, int key)
        {
            foreach (var neighbor in s_Neighbors)
            {
                if (self.IsNodeActive(neighbor(key))) 
                    return true;
            }
            return false;
        }

        public static bool CheckNode(this CollectionStele self, int map, UnityEngine.Vector2Int coordinate)
        {
            var key = CollageHelper.GetNodeKey(map, coordinate);
            return self.IsNodeActive(key);
        }

        /// <summary>
        /// Example: key 30512 gives map 3, x 5, y 12; its top neighbor is 30513 and its left
        /// neighbor 30612.
        /// </summary>
        public static int GetMap(this int key) => key / 10000;
        public static int GetX(int key) => key % 10000 / 100;
        public static int GetY(int key) => key % 100;
        public static int GetTop(int key) => key + 1;
        public static int GetBottom(int key) => key - 1;
        public static int GetLeft(int key) => key + 100;
        public static int GetRight(int key) => key - 100;

    }
}
