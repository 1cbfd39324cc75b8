/*
 * Holds runtime trees keyed by int and disposes every one when the component is disposed. On
 * awake, OnStartBattle runs immediately if a non-local battle is already under way, and is
 * otherwise subscribed to StartBattle; its body is empty.
 */
using UnityEngine;
using ETModel;
using Demo;
using System.Collections.Generic;
using System;

namespace ETHotfix
{
    public class UnitBehaviourComponent : BattleComponent
    {
        private SubUnit m_Unit;
        private Dictionary<int, ETRuntimeTree> m_AllRuntimeTree;

        protected override void OnAwake()
        {
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_AllRuntimeTree = new Dictionary<int, ETRuntimeTree>();
            if (BattleField.BattleType != BattleType.Local && BattleField.InBattle)
            {
                OnStartBattle();
                return;
            }
            BattleMsgExtend.Subscribe(this, BattleEvent.StartBattle, OnStartBattle);
        }

        protected override void OnDisposed()
        {
            foreach (var tree in m_AllRuntimeTree.Values)
            {
                tree.Dispose();
            }
            // Nulling the dictionary means any use of it after disposal throws instead of reaching
            // disposed trees.
            m_AllRuntimeTree = null;
            base.OnDisposed();
        }

        private void OnStartBattle()
        {
        }
    }
}
