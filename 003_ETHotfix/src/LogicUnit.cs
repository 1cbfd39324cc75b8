/*
 * Base for logic units: disposal clears the inherited m_Unit after base cleanup, ClearModel
 * removes the SpineBoneComponent, and the other virtual hooks do nothing until overridden.
 */
using ETModel;

namespace ETHotfix
{
	[HideInHierarchy]
	public class LogicUnit : BasicUnit
	{
		protected override void OnAwake()
		{
			base.OnAwake();
		}

		protected override void OnDisposed()
		{
			base.OnDisposed();
			m_Unit = null;
		}
		public virtual void PreDispose() { }
		/// <summary>
		/// 客户端特有
		/// </summary>
		public virtual void ClearModel()
		{
			RemoveComponent<SpineBoneComponent>();
		}
		public virtual void LoadGameObject(SpawnType spawnType)
		{

		}
		/// <summary>
		/// 刷新模型大小
		/// </summary>
		public virtual void RefreshScale()
		{

		}
		public virtual void SetUnitLayer(LayerType layerType)
		{

		}
		public virtual void SetUnitLayerByValue(int value)
		{

		}
	}
}
