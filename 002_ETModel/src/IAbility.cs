/*
 * Contract for one ability: whether it is active, its AbilityTag, and calls to end it and to run
 * its dispose step.
 */
namespace ETModel
{
    public interface IAbility
    {
        bool IsActive { get; }

        AbilityTag AbilityTag { get; }

        void EndAbility();

        void OnDispose();
    }
}
