/*
 * Three groups of equipment attributes; Base is 0 and the default.
 */
namespace ETModel
{
    public enum EquipAttrType
    {
        Base,
        Group,
        Other,
    }
}
