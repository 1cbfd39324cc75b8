/*
 * After base setup, puts Charger-type units on the chasing-skill layer and all other units on the
 * dash-skill layer.
 */
namespace ETHotfix
{
    public sealed class ChargerUnit : SubUnit
    {
        public override void Awake(UnitData data, Fix3 worldPos)
        {
            base.Awake(data, worldPos);
            Logic.SetUnitLayer(UnitType == UnitType.Charger ? LayerType.ChasingSkill : LayerType.DashSkill);
        }
    }
}
