/*
 * Base for battle components that carry a BaseBattleField and own child components. Children live
 * in a list that every add method fills and ClearComponents disposes in order; AddComponent also
 * maps each child by type, allowing at most one per type for GetComponent, ContainComponent and
 * RemoveComponent. Creation sets Parent and the battle field before OnInit, so OnInit can draw the
 * instance id from the field's IDGenerater, and then calls OnAwake; CreateWithId skips OnInit to
 * keep a given id. DoDispose tears down the children, clears messages for the id, then resets it.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    public abstract class BattleComponent : Component
    {
        /// <summary>
        /// 单场游戏控制器
        /// </summary>
        public BaseBattleField BattleField { get; protected set; }

        protected override void OnCreate()
        {
        }
        public void SetBattle(BaseBattleField battleField)
        {
            this.BattleField = battleField;
        }

        public virtual void OnInit()
        {
            // Without a battle field the InstanceId is left as it was.
            if (BattleField != null)
                this.InstanceId = BattleField.IDGenerater.Get();
        }

        protected virtual void OnAwake()
        {
        }

        /// <summary> 清除组件 </summary>
        protected virtual void ClearComponents()
        {
            // Children added by type are in this list too, so disposing it covers all of them,
            // while the type map is simply dropped.
            if (m_Components != null)
            {
                for (int i = 0; i < m_Components.Count; i++)
                    m_Components[i].Dispose();
                m_Components = null;
            }
            m_ComponentDict = null;
        }
        protected override void DoDispose()
        {
            this.ClearComponents();
            // Runs before InstanceId is reset so the message manager is cleared for this
            // component's own id.
            BattleField?.MsgManager?.Clear(this.InstanceId);
            this.InstanceId = 0;
            this.OnDisposed();
            if (this.IsFromPool) Game.ObjectPool.Recycle(this);
            // The battle field is released last, after OnDisposed and recycling.
            BattleField = null;
        }

        private List<BattleComponent> m_Components;
        private Dictionary<Type, BattleComponent> m_ComponentDict;


        /// <summary>
        /// 添加多个同类组件，更方便数据处理（同类的buff组件，不依赖组件去重复添加buff）
        /// </summary>
        public K AddMultiComponent<K>() where K : BattleComponent, new()
        {
            // The child goes only into the list, not the type map, so GetComponent,
            // ContainComponent and RemoveComponent do not see it and any number of one type may be
            // added.
            var component = BattleComponent.Create<K>(BattleField, this);

            if (m_Components == null) m_Components = new List<BattleComponent>();
            m_Components.Add(component);
            return component;
        }

        /// <summary> 移除多个组件 </summary>
        public void RemoveMultiComponent(BattleComponent component)
        {
            if (this.IsDisposed || m_Components == null) return;

            // Dispose is called even when the component was not in the list, and the type map is
            // not touched.
            m_Components.Remove(component);
            component.Dispose();
        }

        /// <summary> 是否包含组件 </summary>
        public bool ContainComponent<K>() where K : BattleComponent
        {
            // Only children added through AddComponent are counted.
            if (m_ComponentDict != null && m_ComponentDict.ContainsKey(typeof(K)))
                return true;
            return false;
        }

        /// <summary> 添加组件（注意同类型的多个组件只能保存一个，重复添加则抛出异常） </summary>
        public K AddComponent<K>() where K : BattleComponent, new()
        {
            if (m_ComponentDict == null) m_ComponentDict = new Dictionary<Type, BattleComponent>();

            Type type_key = typeof(K);
            // A second AddComponent for one type throws instead of replacing the first child.
            if (m_ComponentDict.ContainsKey(type_key))
            {
                throw new Exception($"AddComponent: component({typeof(K).Name})) already exist.");
            }
            var component = AddMultiComponent<K>();
            m_ComponentDict.Add(type_key, component);

            return component;
        }

        public BattleComponent AddComponent(Type type)
        {
            if (m_ComponentDict == null) m_ComponentDict = new Dictionary<Type, BattleComponent>();

            if (m_ComponentDict.ContainsKey(type))
            {
                throw new Exception($"AddComponent: component({type.Name})) already exist.");
            }
            // The instance is built by reflection, so type needs a public parameterless
            // constructor and must derive from BattleComponent or the cast throws; setup then
            // follows the same order as Create.
            var component = (BattleComponent)Activator.CreateInstance(type);
            component.Parent = this;
            component.SetBattle(BattleField);
            component.OnInit();
            component.OnAwake();
            if (m_Components == null) m_Components = new List<BattleComponent>();
            m_Components.Add(component);
            m_ComponentDict.Add(type, component);
            return component;
        }

        /// <summary>
        /// 移除组件
        /// </summary>
        public void RemoveComponent<K>() where K : BattleComponent
        {
            if (this.IsDisposed || m_ComponentDict == null) return;

            Type type = typeof(K);
            // An unregistered type returns silently.
            if (!m_ComponentDict.TryGetValue(type, out BattleComponent component)) return;

            m_ComponentDict.Remove(type);
            m_Components.Remove(component);
            component.Dispose();
        }

        /// <summary> 获取组件 </summary>
        public K GetComponent<K>() where K : BattleComponent
        {
            if (this.m_ComponentDict == null || !this.m_ComponentDict.TryGetValue(typeof(K), out BattleComponent component))
            {
                // Returns null when no child of exactly type K was added through AddComponent.
                return default(K);
            }
            return (K)component;
        }


        public static K Create<K>(BaseBattleField battleField, Component parent = null) where K : BattleComponent, new()
        {
            K builder = new K();
            builder.Parent = parent;
            builder.SetBattle(battleField);
            builder.OnInit();
            builder.OnAwake();
            return builder;
        }
        public static K CreateWithId<K>(BaseBattleField battleField, long id, Component parent = null) where K : BattleComponent, new()
        {
            K builder = new K();
            builder.Parent = parent;
            builder.SetBattle(battleField);
            // The id is set directly and OnInit is never called, so it is not overwritten from the
            // field's IDGenerater.
            builder.InstanceId = id;
            builder.OnAwake();
            return builder;
        }
    }
}
