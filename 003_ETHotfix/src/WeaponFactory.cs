using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Makes the weapon a unit fires extra shots with; the id is the damage type its bullets hit as.
    /// </summary>
    public static class WeaponFactory
    {
        public static object Create(SubUnit owner, long damageType)
        {
            return new Weapon { Owner = owner, DamageType = damageType };
        }
    }
}
