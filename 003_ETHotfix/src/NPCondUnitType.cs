/*
 * Tests whether a target belongs to a chosen unit category, as a behaviour-tree condition. Values
 * 10001 to 10008 from ExtCondUnitType select special checks against unit data, attack type or
 * monster type. Any other Value is cast to UnitType and matched by MathUnitType. The result is
 * inverted unless Operator is "Equal".
 */
using System;
using ETModel;
using NPBehave;
using Self.FixMath;
using Self.RuntimeTree;

namespace ETHotfix
{
    /// <summary>
    /// Category ids that NPCondUnitType checks before falling back to a UnitType cast.
    /// </summary>
    public class ExtCondUnitType
    {
        public const int Boss = 10001;
        public const int ArmyBass = 10002;
        public const int Orchin = 10003;
        public const int Elite = 10004;
        public const int Mutiny = 10005;
        //物理
        public const int Physics = 10006;
        //魔法
        public const int Magic = 10007;
        //7-15级魔物
        public const int HignMonster = 10008;
    }
    
    [Serializable]
    [NodeMenuLabel("单位类型")]
    public class NPCondUnitType: NPBaseCondition
    {
        [Popup("GetUnitTypes",true)]
        [CustomLabel("类型")]
        public int Value=0;
        
        public PopupValues<int> GetUnitTypes
        {
            get
            {
                return BehaviourHelper.GetUnitTypes();
            }
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // An unavailable condition, or one with no target, returns false no matter what
            // Operator is.
            if (UnAvailable) return false;
            if (target == null) return false;
            
            bool val;
            if (Value == ExtCondUnitType.Boss)
            {
                val = target.UnitData.IsBoss;
            }
            else if (Value == ExtCondUnitType.ArmyBass)
            {
                val = target.UnitData.IsMainArmy;
            }
            else if (Value == ExtCondUnitType.Orchin)
            {
                val = target.RefData.MonsterType == MonsterType.Orchin;
            }
            else if (Value == ExtCondUnitType.Elite)
            {
                val = target.RefData.MonsterType == MonsterType.Elite;
            }
            else if (Value == ExtCondUnitType.Mutiny)
            {
                // Mutiny passes only when none of these holds: boss, castle, castle target, same
                // camp as the tree's own unit, an active mutiny time, a positive CantMutiny
                // attribute, or a CantMutiny flag in the reference data.
                val = target.IsBoss || target.IsCastle ||target.IsCastleTarget || target.RealCamp == RuntimeTree.SubUnit.RealCamp
                      || target.BattleField.BattleUnit.GetMutinyTime(target.Id) > 0 
                      || target.UnitData.UnitAttr.Get("CantMutiny") > Fix64.zero 
                      || target.RefData.Other.QueryBoolean("CantMutiny", false);
                val = !val;
            }else if (Value == ExtCondUnitType.Physics)
            {
                val = target.UnitData.AtkType == AtkType.Physics;
            }else if (Value == ExtCondUnitType.Magic)
            {
                val = target.UnitData.AtkType == AtkType.Magic;
            }
            else if (Value == ExtCondUnitType.HignMonster)
            {
                // Relies on MonsterType ordering: every member at or after HighMonster7 counts.
                val = (int)target.RefData.MonsterType >= (int)MonsterType.HighMonster7;
            }
            else
            {
                val = target.UnitData.MathUnitType((UnitType) Value);
            }
            // For example, Value 10001 on a boss gives true with Operator "Equal" and false with
            // any other operator.
            if (Operator != "Equal") 
                val = !val;
            return val;
        }
    }
}
