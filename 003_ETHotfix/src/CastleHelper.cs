/*
 * Turns castle and shape config tables into values the battle uses. Shape and artisan attribute
 * bonuses go into a caller's dictionary, and castle node data is looked up per slot by a key built
 * from the castle model and slot. Each node getter falls back to a fixed value when no config row
 * exists. GetChildPos lays out several projectile start points in a small grid, mirrored for the
 * enemy side.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;
using FP = global::Fix64;
using FP3 = global::Fix3;

namespace ETHotfix
{
    [HideInHierarchy]
    public class CastleHelper : SingleComponent<CastleHelper>
    {
        /// <summary>
        /// Fills attrs from the shape config of reform at the shape's star and exchange, creating
        /// the dictionary when none is passed. The same dictionary is returned so callers can chain
        /// several sources into it.
        /// </summary>
        public Dictionary<string, FP> GetShapeAttrs(int reform, ShapeEns shapeEns, FP exchange, Dictionary<string, FP> attrs = null)
	    {
		    if (attrs == null)
		    {
			    attrs = new Dictionary<string, FP>();
		    }
		    ShapesConfigCategory.Instance.Get(reform).GetAttrs(attrs, shapeEns.Star, exchange, "");

		    return attrs;
	    }

	    /// <summary>
	    /// Adds flat hero stats for the factory level. The same AttrPercent goes to the attack,
	    /// defense and hp percents only when it is positive, and an unknown level adds nothing.
	    /// </summary>
	    public void FillArtisanAttr(int level, Dictionary<string, FP> attrs)
        {
            ShapeFactoryConfig config = ShapeFactoryConfigCategory.Instance.Get(level);
            if (config == null)
            {
                return;
            }

            attrs.AddValue("HeroHp", (FP)config.Hp);
            attrs.AddValue("HeroAtk", (FP)config.Atk);
            attrs.AddValue("HeroDef", (FP)config.Def);
            attrs.AddValue("HeroRes", (FP)config.Res);
            if (config.AttrPercent > FP.zero)
            {
                attrs.AddValue("G_AtkPercent", config.AttrPercent);
                attrs.AddValue("G_DefendPercent", config.AttrPercent);
                attrs.AddValue("G_HpPercent", config.AttrPercent);
            }
        }

        /// <summary>
        /// The key is model times 1000 plus slot: model "12" with slot 3 gives 12003. A model that
        /// does not parse becomes 0, leaving just the slot.
        /// </summary>
        public CastleNodeConfig GetCastleConfig(string model, int slot)
        {
            int index = slot;
            int.TryParse(model, out int key);
            index = key * 1000 + index;
            return CastleNodeConfigCategory.Instance.Get(index);
        }
        
	    public string GetCastleNode(string model, int slot)
        {
            CastleNodeConfig config = GetCastleConfig(model, slot);
            if (config != null)
            {
                return config.Place;
            }
            
            return string.Empty;
        }

        public FP3 GetCastleNodeOffset(string model, int slot)
        {
            CastleNodeConfig config = GetCastleConfig(model, slot);
            if (config != null)
            {
                return config.Offset;
            }
            
            return FP3.zero;
        }

        public int GetCastleFloor(string model, int slot)
        {
            CastleNodeConfig config = GetCastleConfig(model, slot);
            if (config != null)
            {
                return config.Floor;
            }
            
            return 0;
        }

        public int GetCastleColumn(string model, int slot)
        {
            CastleNodeConfig config = GetCastleConfig(model, slot);
            if (config != null)
            {
                return config.Column;
            }
            
            return 0;
        }
        
        /// <summary>
        /// A missing node row gives -10 here rather than 0.
        /// </summary>
        public int GetCastleOrder(string model, int slot)
        {
            CastleNodeConfig config = GetCastleConfig(model, slot);
            if (config != null)
            {
                return config.Order;
            }
            
            return -10;
        }

        /// <summary>
        /// 获取多个子弹的起始位置
        /// </summary>
        /// <param name="index">索引</param>
        public UnityEngine.Vector3 GetChildPos(string castleModel, bool isEnemy, int index, int maxNum)
        {
            // Enemy positions are mirrored on x.
            int x = isEnemy? -1 : 1;
            UnityEngine.Vector3 offsetPos = UnityEngine.Vector3.zero;
            var offset = SingleComponent<CastleHelper>.Instance.GetCastleConfig(castleModel, (int)CastleNode.Multiple);
            // The Multiple node's offset gives the row step in x and y and the column step in x,
            // taken from its z. A missing or zero offset uses the built-in steps.
            if (offset != null && offset.Offset != FP3.zero)
            {
                offsetPos = offset.Offset.Vector3;
            }
            else
            {
                offsetPos.x = -0.4f;
                offsetPos.y = 0;
                offsetPos.z = 0.15f;
            }
            UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
            int row = 3;
            // Three points fit in a row, and a single projectile uses index 4, which is row 1,
            // column 1. With the default steps: x = -0.4 + 0.15 - 0.12 = -0.37, y = 0.08 - 0.035 =
            // 0.045, z = 0.021, and x becomes 0.37 for the enemy.
            if (maxNum <= 1)
            {
                index = row + 1;
            }
            int rowNum = index / row;
            int columnNum = index % row;
            pos.x += rowNum * offsetPos.x + columnNum * offsetPos.z - 0.12f;
            pos.y += rowNum * offsetPos.y + columnNum * 0.08f - 0.035f;
            pos.z = columnNum * 0.02f + rowNum * 0.001f;
            pos.x *= x;
            return pos;
        }
    }
}
