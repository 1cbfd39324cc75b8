/*
 * Keeps per-key lists of int and data pairs, together with a scanner and a count.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class MessageTrackerComponent : SingleComponent<MessageTrackerComponent>
    {
        public Dictionary<int, List<KeyValuePair<int, DData>>> Datas = new Dictionary<int, List<KeyValuePair<int, DData>>>();

        public Scanner Scanner;
        public int Count;
    }
}
