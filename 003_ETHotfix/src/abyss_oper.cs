/*
 * GM command that adds abyss attribute or spell ids to a player's AbyssInfo lists. The "type"
 * field chooses which list. A positive "id" adds one entry after a config check, while id 0 adds
 * every attribute config marked IsAll or every spell config not marked IsDisable. Unknown types
 * change nothing, and every path returns success.
 */
using System;
using System.Collections.Generic;
using ETModel;
namespace ETHotfix
{
  /// <summary>
  /// 深渊活动GM 
  /// {"cmd":"abyss_oper_dev","type":"abyss_spell","id":0}
  /// {"cmd":"abyss_oper_dev","type":"abyss_attr","id":0}
  /// {"cmd":"abyss_oper_dev","type":"abyss_attr","id":11},id = 职业*10 + 属性ID
  /// </summary>
  public class abyss_oper : IGMCommand
  {
    public override async ETTask<DData> Handle(Player player, DData args)
    {
      switch (args.QueryString("type"))
      {
        case "abyss_attr":
          int _Attr = args.QueryInt("id");
          // The id packs job and attribute as job*10 + attribute. For example, 11 gives attribute
          // 1 for job 1, and 53 gives attribute 3 for job 5. Only jobs 0 to 5 pass the check
          // below.
          int _Attr_Id = _Attr % 10;
          int _Job = _Attr / 10;
          if (_Job < 0 || _Job >= 6)
          {
            Log.Error(string.Format("设置了错误的职业: {0}", (object) _Job));
            break;
          }
          AbyssAttrConfig _Config = AbyssAttrConfigCategory.Instance.Get(_Attr_Id);

          // Only a positive id must match a config, so id 0 skips this check and reaches the
          // fill-all branch.
          if (_Attr > 0 && _Config == null)
          {
            Log.Error(string.Format("不存在AbyssAttrConfig配置: {0}", (object) _Attr_Id));
            break;
          }
          if (player.AbyssInfo.AttrList == null)
          {
            player.AbyssInfo.AttrList = new List<int>();
          }
          if (_Attr > 0)
          {
            // The packed value is stored here, not the bare attribute id. List.Add does not reject
            // duplicates, so repeating the command appends the same value again.
            player.AbyssInfo.AttrList.Add(_Attr);
          }
          else
          {
            // The fill-all branch stores each qualifying config's plain Id.
            foreach (IConfig val in AbyssAttrConfigCategory.Instance.GetAll())
            {
              _Config = (AbyssAttrConfig) val;
              if (_Config.IsAll)
              {
                player.AbyssInfo.AttrList.Add(_Config.Id);
              }
            }
          }
          // Assigning the list back to itself goes through the AttrList setter instead of only
          // changing the list in place.
          player.AbyssInfo.AttrList = player.AbyssInfo.AttrList;
          break;
        case "abyss_spell":
          int _Spell = args.QueryInt("id");
          AbyssSpellConfig _Config_Spell = AbyssSpellConfigCategory.Instance.Get(_Spell);

          if (_Spell > 0 && _Config_Spell == null)
          {
            Log.Error(string.Format("不存在AbyssSpellConfig配置: {0}", (object) _Spell));
            break;
          }
          if (player.AbyssInfo.SpellList == null)
          {
            player.AbyssInfo.SpellList = new List<int>();
          }
          if (_Spell > 0)
          {
            // Spell ids are stored offset by 104300, so id 5 becomes 104305; the fill-all loop
            // uses the same offset.
            player.AbyssInfo.SpellList.Add(104300 + _Spell);
          }
          else
          {
            foreach (IConfig val in AbyssSpellConfigCategory.Instance.GetAll())
            {
              _Config_Spell = (AbyssSpellConfig) val;
              if (!_Config_Spell.IsDisable)
              {
                player.AbyssInfo.SpellList.Add(104300 + _Config_Spell.Id);
              }
            }
          }
          player.AbyssInfo.SpellList = player.AbyssInfo.SpellList;
          break;
      }
      return await ResponseUtil.SuccessTask();
    }
  }
}
