/*
 * Drives one battle's lifecycle for its parent BattleMgr. It adds shared components to the
 * manager, registers event names on a newly created field, and turns a battle description DData
 * into a populated field. It also finishes and removes the field. AnalyzeFullData creates the
 * field through the manager, builds the player team and then the enemy team, and then applies
 * tactics, operations and fill data. OnFinishBattle finishes the field, awaits its custom
 * continuation, runs the caller's callback and then removes the battle. In this base, the check
 * and wait hooks report nothing pending and do nothing.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class BaseBattleProcess : Entity
    {
        public virtual bool IsPool
        {
            get { return true; }
        }

        public virtual bool IsLogic
        {
            get { return true; }
        }   

        public virtual void InitBattle()
        {
            // The components go on the parent BattleMgr rather than on this process, after the
            // castle data is initialised.
            Entity battleMgr = this.GetParent<BattleMgr>();
            CastleComponent.InitCastleData();
            battleMgr.AddComponent<SpineDataComponent>();
            battleMgr.AddComponent<BattleValueComponent>();
            battleMgr.AddComponent<MapComponent>();
            battleMgr.AddComponent<BehaviourComponent>();
            BehaviourHelper.GetAttrTargets();
        }

        public virtual void OnCreateBattle(BaseBattleField battleField)
        {
            // Adds six event names to the field's ExceptEvent collection; overrides keep them by
            // calling base first.
            battleField.MsgManager.ExceptEvent.Add("Cure");
            battleField.MsgManager.ExceptEvent.Add("ReleaseElectricSkill");
            battleField.MsgManager.ExceptEvent.Add("BattleOverEvent");
            battleField.MsgManager.ExceptEvent.Add("UnitDie");
            battleField.MsgManager.ExceptEvent.Add("CastleDie");
            battleField.MsgManager.ExceptEvent.Add("BattleUnitCheck");
        }

        public virtual async ETTask OnFinishBattle(BaseBattleField battleField,
            Action endAction = null,
            bool isBalance = true)
        {
            // The id is read before FinishBattle, so RemoveBattle at the end still has it whatever
            // finishing does to the field.
            long battleId = battleField.BattleId;
            battleField.FinishBattle();

            // The callback and the removal both wait until this continuation completes; the
            // null-conditional tolerates a missing parent manager.
            await battleField.BattleInfo.DoCustomContinue();
            
            endAction?.Invoke();
            var bt = GetParent<BattleMgr>();
            bt?.RemoveBattle(battleId);
        }

        public virtual void CreateTeam(BaseBattleField battleField, DData fullDb, bool isEnemy = true)
        {
            // Missing team data is skipped silently and creates no team.
            if (fullDb == null)
            {
                return;
            }

            battleField.CreateTeam(fullDb, isEnemy);
        }

        public virtual bool IsCheckBattle()
        {
            return false;
        }

        public virtual async ETTask CheckBattleEnd()
        {
        }

        public virtual async ETTask WaitBattleEnd()
        {
        }

        public bool CheckAnalyzeFullData(DData analyzeData, bool showTip = false)
        {
            // Null data, or data with fewer than four entries, counts as invalid; this is the same
            // guard that AnalyzeFullData applies.
            if (analyzeData == null || analyzeData.Count < 4)
            {
                if(showTip)
                    Log.Error($"传入了错误的战斗数据: {(analyzeData == null ? null: analyzeData)}");
                return false;
            }
            return true;
        }

        public virtual BaseBattleField AnalyzeFullData(DData analyzeData, long seed = 0, bool isLogic = false, bool showTip = true, ETModel.Player player = null)
        {
            if (analyzeData == null || analyzeData.Count < 4)
            {
                if(showTip)
                    Log.Error("传入了空的战斗数据");
                return null;
            }

            BattleMgr battleMgr = GetParent<BattleMgr>();

            // A seed of 0 means the data's "seed" entry is used, which itself falls back to 0.
            if (seed == 0)
            {
                seed = analyzeData.QueryLong("seed", 0);
            }

            var battleType = (BattleType) analyzeData.QueryInt("type");
            var battleField = battleMgr.CreateBattle(seed, battleType, isLogic);
            // The "fill" section is applied twice: PreFillOtherData runs before any team exists,
            // and FillOtherData runs after tactics and operations.
            battleField.PreFillOtherData(analyzeData.QueryData("fill"));
            battleField.BattleInfo.Player = player;
            
            var battleCamp = BattleCamp.Player;
            var teamDb = new DData(analyzeData.QueryData("team"));
            // The call goes through battleMgr.BattleProcess rather than this, so the process the
            // manager holds decides how teams are built; the player team uses isEnemy false.
            battleMgr.BattleProcess.CreateTeam(battleField, teamDb, false);
            // Enemy data comes from "eteam" when that key exists; otherwise it comes from the
            // field's GetTeamDb for the enemy camp with argument 1.
            battleCamp = BattleCamp.Enemy;
            
            //---修改支持通过字段指定敌方的信息
            if (analyzeData.ContainsKey("eteam"))
            {
                teamDb = analyzeData.QueryData("eteam");
            }
            else
            {
                teamDb = battleField.GetTeamDb(battleCamp, 1);
            }
            battleMgr.BattleProcess.CreateTeam(battleField, teamDb);
            // The rest is applied in order: multi-team data, tactics parsed from the "tactics"
            // string, then operations from the "opt" list.
            battleField.ReadMultiTeamData(analyzeData);
            var tactics = BattleHelper.GetTacticsList(analyzeData.QueryString("tactics"));
            battleField.BattleInfo.InitTactics(tactics);
            var opt = analyzeData.QueryStringList("opt");
            battleField.BattleInfo.AnalyzeOperate(opt);
            battleField.FillOtherData(analyzeData.QueryData("fill"));
            return battleField;
        }
    }
}
