/*
 * GM command for theme and activity tests, dispatched on the integer "type". Cases 1 and 2 remove
 * a role's activities or themes and refresh them through ActivityComponent or ThemeComponent. Case
 * 3 adds progress to themes whose ThemeId is 13, and case 4 drops rank data. Cases 5 and 6 send
 * requests through DebugComponentSystem.SendArea with the command name "activity_oper".
 * ProcessArea handles types 5 and 6 for a given area service.
 */
using System;
using System.Linq;
using ETModel;
namespace ETHotfix
{
  /// <summary>
  /// 主题玩法GM测试
  /// type  1 - 采集类玩法GM接口
  ///       2 - 充值活动GM接口
  ///       3 - 玩法进度
  ///       4 - 清玩法数据
  ///       5 - 幸运轮盘活动
  /// {"cmd":"activity_oper","type":3}
  /// {"cmd":"activity_oper","type":1, "id":165}
  /// {"cmd":"activity_oper","type":5, "num":1000}
  /// {"cmd":"activity_oper","type":2, "id":121} 清充值数据 ，不和其他东西冲突
  /// {"cmd":"activity_oper","type":2} 清充值数据 ，和一周返利的周卡相关道具清了
  /// {"cmd":"activity_oper","type":4, "id":121}
  /// {"cmd":"activity_oper","type":6} 进入幸运测试 带幸运礼物变量
  /// {"cmd":"activity_oper","type":6, "num":500, id:id}  测试幸运榜
  /// GM:
  /// {"type": "activity_oper", "pc": 1000, "ps": [{"type":6, "id": 205, "num": 300},  {"type":5}]}
  /// {"cmd":"activity_oper"}
  /// </summary>
  public class activity_oper : IGMCommand
  {
    public override async ETTask<DData> Handle(Player player, DData args)
    {
      switch (args.QueryInt("type"))
      {
        case 1: //采集玩法
          int _TId = args.QueryInt("id");
          if (_TId > 0) //按ID
          {
            string _TString = _TId.ToString();
            // The activity is removed before Refresh is called for the same id, and SendChanged
            // then reports that key.
            player.Role.RemoveActivity(_TString);
            SingleComponent<ActivityComponent>.Instance.Refresh(player.Role, _TId);
            player.Activities.SendChanged(_TString);
          }
          else //全部
          {
            // The keys are copied to an array first because RemoveActivity changes the container
            // during the loop. Each key must parse as an int, or Int32.Parse throws.
            string[] _ActivityKeys = ((DContainer) player.Role.Activities).Keys.ToArray<string>();
            for (int i = 0; i < _ActivityKeys.Length; ++i)
            {
              string _Key = _ActivityKeys[i];
              player.Role.RemoveActivity(_Key);
              SingleComponent<ActivityComponent>.Instance.Refresh(player.Role, Int32.Parse(_Key));
              player.Activities.SendChanged(_Key);
            }
          }
          break;
        case 2: //主题活动
          int _bTId = args.QueryInt("id");
          if (_bTId > 0)
          {
            Theme _Theme = player.Role.GetTheme(_bTId);
            if (_Theme != null)
            {
              player.Role.RemoveTheme(_Theme);
            }

            // Refresh runs even when the role had no theme with this id.
            SingleComponent<ThemeComponent>.Instance.Refresh(player.Role, _bTId);
          }
          else
          {
            // The values are copied first for the same reason: RemoveTheme alters Themes while the
            // loop runs.
            object[] array = ((DContainer) player.Role.Themes).Values.ToArray<object>();
            for (int i = 0; i < array.Length; ++i)
            {
              Theme _Theme = (Theme) array[i];
              player.Role.RemoveTheme(_Theme);
              SingleComponent<ThemeComponent>.Instance.Refresh(player.Role, _Theme.ID);
            }

            // Clearing all themes also removes each week card config's Balance and DeadLine
            // entries from Charge. The single id path leaves those entries in place.
            foreach (var config in ThemeWeekCardConfigCategory.Instance.Values)
            {
              player.Role.Charge.Remove(config.Balance);
              player.Role.Charge.Remove(config.DeadLine);
            }
          }
          break;
        case 3: // GM加玩法进度
          int _Num = args.QueryInt("num");

          // Progress goes only to ThemeId 13 themes the role already has, and the ThemeRush module
          // receives the raw "num" amount.
          foreach (var themeConfig in ThemesConfigCategory.Instance.Values)
          {
            if (themeConfig.ThemeId == 13)
            {
              var _Theme = player.Role.GetTheme(themeConfig.Id);

              if (_Theme != null)
              {
                var module = SingleComponent<ThemeComponent>.Instance.GetModule<ThemeRushModule>("ThemeRush");

                module.AddProgress(_Theme, _Num);
              }
            }
          }

          break;
        case 4: // 清玩法排行榜
          int _TId1 = args.QueryInt("id");

          if (_TId1 > 0)
          {
            var _Theme = player.Role.GetTheme(_TId1);
            if (_Theme != null && _Theme.GetConfig().ThemeId == 144)
            {
              // A ThemeId 144 theme drops one rank for each of its 7 steps, each keyed by the step
              // start time derived from the theme's StartTime. Steps are skipped when no rank
              // handler exists.
              for (int i = 0; i < 7; i++)
              {
                var _StartTime = _Theme.GetConfig().GetStepTime(_Theme.StartTime, i);

                var handle = SingleComponent<ThemeComponent>.Instance.GetRankHandler(_TId1);

                if (handle != null)
                {
                  Api.Rank.Drop(handle.RankType, _TId1, _StartTime);
                }
              }
            }
            else
            {
              SingleComponent<ThemeComponent>.Instance.DropRank(_TId1);
            }
          }
          else
          {
            SingleComponent<ThemeComponent>.Instance.DropRank();
          }

          // This rank is dropped on every type 4 call, whatever the id.
          Api.Rank.Drop(RankType.MONSTERDISPELBOTTLE, 0L);
          
          break;
        case 5:
          // The whole argument set is forwarded, and the reply is returned directly in place of
          // the usual success.
          return await DebugComponentSystem.SendArea(SingleComponent<DebugComponent>.Instance, 2, "activity_oper", args);
        case 6: //幸运礼物
          var configs = ThemesConfigCategory.Instance.GetThemeList(205);
          
          if (configs != null)
          {
            // "num" defaults to 1000 and caps how many top records of rank 1001 are read.
            int _Num1 = args.QueryInt("num", 1000);
            foreach (var config in configs)
            {
              var themeHandler = SingleComponent<ThemeComponent>.Instance.GetHandler(config.Id);
              if (themeHandler.IsOpening())
              {
                var rankRecords = await Api.Rank.QueryTopRecordsAsync(1001, _Num1, 0);//幸运礼物固定
                if (rankRecords != null)
                {
                  foreach (var record in rankRecords)
                  {
                    // Each ranked record triggers three type 6 requests for this theme, with its
                    // role set from the record's Guid. The requests run one after another because
                    // each is awaited.
                    int times = 3;
                    var data = new DData("type", 6, "id", config.Id, "role", record.Guid.UID());
                    while (times-- > 0)
                    {
                      await DebugComponentSystem.SendArea(SingleComponent<DebugComponent>.Instance, 2, "activity_oper", data);
                    }
                  }
                }
              }
            }
          }
          
          break;
      }
      return ResponseUtil.Success;
    }

    /// <summary>
    /// Type 5 resets the area theme service through its proxy, and type 6 forwards the arguments to
    /// its lucky code exchange and returns that reply. Other types just return success.
    /// </summary>
    public override async ETTask<DData> ProcessArea(PlayServiceConfig service, DData args)
    {
      switch (args.QueryInt("type"))
      {
        case 5: //幸运轮盘测试
          var proxy = SingleComponent<AreaPlayServiceComponent>.Instance.GetProxy<AreaThemeServiceProxy>(service.Id);
          // A missing proxy ends the call with success.
          if (proxy == null)
            break;
          var _Id = args.QueryInt("id");
          // An id of zero or less calls the parameterless ResetAsync, while a positive id is
          // passed through.
          if (_Id <= 0)
          {
            await proxy.ResetAsync();
          }
          else
          {
            await proxy.ResetAsync(_Id);
          }
          break;
        case 6: //幸运礼包抽奖
          var t = SingleComponent<AreaPlayServiceComponent>.Instance.GetProxy<AreaThemeServiceProxy>(service.Id); 
          return await t.CMD_G2AS_AREA_LUCKY_CODE_EXCHANGE(args);
      }
      
      return ResponseUtil.Success;
    }
  }
}
