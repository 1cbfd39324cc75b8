/*
 * Byte-sized awaiter states; Pending is zero, so a default value reads as pending.
 */
namespace ETModel
{
    public enum AwaiterStatus : byte
    {
        Pending = 0, 
        Succeeded = 1, 
        Faulted = 2 
    }
}
