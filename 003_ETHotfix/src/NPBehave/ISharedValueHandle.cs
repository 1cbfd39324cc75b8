namespace NPBehave
{
    /// <summary>
    /// Puts the value of a shared value of a type the behaviour-tree library does not know into a
    /// blackboard; registered with SharedValueHelper.
    /// </summary>
    public interface ISharedValueHandle
    {
        void SetTargetBlackboardUseBlackboardValue(ASharedValue blackboardValue, Blackboard blackboard, string key);
    }
}
