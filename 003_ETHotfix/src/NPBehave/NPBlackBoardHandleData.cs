using System;

namespace NPBehave
{
    /// <summary>
    /// A blackboard key and the value a node writes to it or compares it with.
    /// </summary>
    [Serializable]
    public class NPBlackBoardHandleData
    {
        public bool writeOrCompareToBlackBoard;
        public string blackBoardKey;
        public object blackBoardValue;
    }
}
