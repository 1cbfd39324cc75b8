/*
 * Keeps the saved settings of a blackboard condition decorator: the key and value from the
 * condition handle, the operator and the stop rule. CreateDecoratorNode builds the runtime
 * BlackboardCondition around the given child and caches it, so GetNode returns null until that
 * call has run.
 */
using System;

namespace NPBehave
{
    [Serializable]
    public class NPBlackboardConditionNodeData : ANPNodeDataBase
    {
        public Operator op = Operator.IsEqual;
        public Stops stop = Stops.ImmediateRestart;
        
        public NPBlackBoardHandleData condition = new NPBlackBoardHandleData{writeOrCompareToBlackBoard = true};

        [NonSerialized] private BlackboardCondition m_BlackboardConditionNode;

        public override Decorator CreateDecoratorNode(RuntimeTree runtimeTree, Node node)
        {
            m_BlackboardConditionNode = new(condition.blackBoardKey, op, condition.blackBoardValue, stop, node);
            return m_BlackboardConditionNode;
        }

        public override Node GetNode()
        {
            return m_BlackboardConditionNode;
        }
    }
}
