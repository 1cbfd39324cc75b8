/*
 * After base setup, puts every guard unit on the Partner unit layer.
 */
namespace ETHotfix
{
    /// <summary>
    /// 守卫单位
    /// </summary>
    public sealed class GuardUnit : SubUnit
    {
        public override void Awake(UnitData data, Fix3 worldPos)
        {
            base.Awake(data, worldPos);
            Logic.SetUnitLayer(LayerType.Partner);
        }
    }
}
