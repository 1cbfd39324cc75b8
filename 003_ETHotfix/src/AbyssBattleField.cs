/*
 * Runs an abyss-mode battle that carries a level, a number, a list of attribute-upgrade codes and
 * one spell id. FillData reads these four values from a DData record, and OnEnterBattle then logs
 * them, fixes the battle time and applies them, so FillData must run first for them to take
 * effect. Attribute codes become named global attributes on heroes in the player camp, and the
 * spell becomes a skill on the player castle.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    //普通PVE战场(战斗开始时存在全部玩家英雄)
    public class AbyssBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.Abyss;
        public override TeamType TeamType => TeamType.Abyss;
        public override bool BeforeBattleResult => true;

        public int Level { get; set; }
        public int No { get; set; }
        public List<int> AttrUpList { get; set; }
        public int Spell { get; set; }
        protected override void OnAwake()
        {
            base.OnAwake();
        }
        protected override void OnEnterBattle()
        {

            // The four values are logged before base.OnEnterBattle runs.
            this.FillLogDb.SetInt("lv", this.Level);
            this.FillLogDb.SetInt("no", this.No);
            this.FillLogDb.Set("attrs", this.AttrUpList);
            this.FillLogDb.SetInt("spell", this.Spell);
            base.OnEnterBattle();
            // Set after the base call, so any time the base class assigns there is replaced by
            // 180.
            BattleTime = 180;
            this.RefreshAttrs();
            this.RefreshSpell();
        }

        public override void FillData(DData data)
        {
            base.FillData(data);
            this.Level = data.QueryInt("lv", 0);
            this.No = data.QueryInt("no", 0);
            // The attrs entry may be missing; RefreshAttrs returns early when the list is null or
            // empty.
            this.AttrUpList = data.QueryIntList("attrs", false);
            this.Spell = data.QueryInt("spell", 0);
        }
        private void RefreshAttrs()
        {
            if (this.AttrUpList == null || this.AttrUpList.Count <= 0)
            {
                return;
            }

            // Counts how often each code appears, e.g. [5, 5, 305] gives {5: 2, 305: 1}.
            Dictionary<int, int> attrDict = new Dictionary<int, int>();
            for (int i = 0; i < this.AttrUpList.Count; i++)
            {
                int tempVal = this.AttrUpList[i];
                if (!attrDict.ContainsKey(tempVal))
                {
                    attrDict[tempVal] = 0;
                }
                attrDict[tempVal]++;
            }

            var heros = this.GetCampTeams(BattleCamp.Player);
            if (heros != null)
            {
                for (int i = 0; i < heros.Count; i++)
                {
                    var hero = heros[i];
                    if (hero != null)
                    {
                        for (int j = 0; j < this.AttrUpList.Count; j++)
                        {
                            int attr = this.AttrUpList[j];

                            if (attrDict.ContainsKey(attr))
                            {
                                // A code is taken out of the count once it is used, so a code
                                // repeated in the list gives one bonus scaled by its count rather
                                // than one bonus per occurrence.
                                int add = attrDict[attr];
                                attrDict.Remove(attr);
                                // Codes of zero or below are counted but grant nothing.
                                if (attr > 0)
                                {
                                    // The hundreds part picks a UnitJob and the rest picks a
                                    // config row, with job rows offset by 100. E.g. 305 gives job
                                    // 3 and config id 105, named after that job plus cfg.Key,
                                    // while 7 gives config id 7, named "Hero" plus cfg.Key.
                                    int job = attr / 100;
                                    attr %= 100;
                                    var cfg = AbyssAttrConfigCategory.Instance.Get(attr + (job > 0 ? 100 : 0));
                                    if (cfg != null)
                                    {
                                        var attrName = cfg.Key;
                                        if (job > 0)
                                        {
                                            attrName = $"{((UnitJob)job).ToString()}" + attrName;
                                        }
                                        else
                                        {
                                            attrName = $"Hero" + attrName;
                                        }
                                        // The config value is multiplied by the repeat count, e.g.
                                        // a value of 10 with count 2 adds 20.
                                        var val = cfg.Value * add;
                                        SingleComponent<GlobalAttrHelper>.Instance.Invoke(hero.BattleData, attrName, val, 37L);
                                    }
                                }

                            }
                        }
                    }

                }
            }


        }
        private void RefreshSpell()
        {
            // A spell id of zero or less means no spell; any other id is added to the player
            // castle as a skill.
            if (this.Spell <= 0)
            {
                return;
            }
            this.PlayerTeam.Castle.AddSkill(this.Spell, true);
        }
    }
}
