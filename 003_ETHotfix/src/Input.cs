/*
 * Defines player battle commands that carry a frame, are written as compact JSON, are rebuilt from
 * that JSON and are executed against a battle field. Serialize records the runtime type name in
 * InputType, and Deserialize reads that field back to choose the concrete class. BattleField is
 * left out of the JSON, so it has to be set on a rebuilt input before Execute. Each Execute
 * reports through its bool result whether the command applied.
 */
using System;
using System.Text.RegularExpressions;
using ETModel;
using LitJson.Extensions;

namespace ETHotfix
{
    using ET = ETModel;

    /// <summary>战斗输入</summary>
    [Serializable]
    public abstract class ABattleInput
    {
        public int Frame { get; protected set; } // 帧

        public string InputType { get; protected set; }

        [JsonIgnore]
        public BaseBattleField BattleField;

        private static readonly Regex s_Regex = new Regex("\\s+|\\t|\\r|\\n");

        public void SetFrame(int frame)
        {
            this.Frame = frame;
        }

        /// <summary>执行输入</summary>
        public virtual bool Execute()
        {
            return false;
        }        

        public virtual string Serialize()
        {
            // Type.ToString gives the namespace-qualified name that Deserialize later passes to
            // Type.GetType.
            this.InputType = this.GetType().ToString();
            string data = BattleJsonHelper.ToJson(this);
            // Removing whitespace keeps the serialized command on one line with no spacing.
            data = s_Regex.Replace(data, string.Empty); // 剔除空白符
            return data;
        }

        public static ABattleInput Deserialize(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            ET.DData ddData = new DData(data);
            // Type.GetType returns null for a name it cannot resolve, and null is then returned;
            // empty data also gives null.
            Type type = Type.GetType(ddData.QueryString("InputType"));
            if (null != type)
            {
                return BattleJsonHelper.FromJson(type, data) as ABattleInput;
            }
            return null;
        }
    }

    public class InputHomeGuardAssist : ABattleInput
    {
        public long Id;            // 等级id（Unit 类型），装备id（Equip类型）
        public int AssistLevel;    // 辅助等级

        public InputHomeGuardAssist() : base()
        {
        }

        public InputHomeGuardAssist(long id, int level) : base()
        {
            this.Id = id;
            this.AssistLevel = level;
        }

        public override bool Execute()
        {
            // Only a HomeGuardBattleField accepts this input, and the assist level has to match
            // before anything changes.
            HomeGuardBattleField hgField = this.BattleField as HomeGuardBattleField;
            if (hgField == null)
            {
                return false;
            }
            // 修改之前先检查辅助等级是否一致
            if (!hgField.CheckAssistLevel(this.AssistLevel))
            {
                return false;
            }
            
            // An Id up to 1000 is read as an equipment config id (e.g. 5 is equip 5); above 1000
            // it is a unit level id (e.g. 2001). An equipment id with no config returns false.
            if (Id <= 1000)
            {
                var equipConfig = HomeGuardEquipConfigCategory.Instance.Get((int)Id);
                if (equipConfig != null)
                {
                    return hgField.UpdateEquip(equipConfig);
                }
            }
            else
            {
                return hgField.UpdateUnitLevel(this.Id);
            }

            return false;
        }
    }

    public class InputMultiTactics : ABattleInput
    {
        public System.Collections.Generic.List<int> Tactics; // 战障
        public System.Collections.Generic.List<bool> IsOpen; // 开启

        public InputMultiTactics() : base()
        {

        }

        public InputMultiTactics(System.Collections.Generic.List<int> tactics, System.Collections.Generic.List<bool> isOpen) : base()
        {
            this.Tactics = tactics;
            this.IsOpen = isOpen;
        }

        public override bool Execute()
        {
            // Tactics and IsOpen are paired by index, so null lists or unequal lengths reject the
            // whole command.
            if (this.Tactics == null || this.IsOpen == null || this.Tactics.Count != this.IsOpen.Count)
            {
                return false;
            }

            for (int i = 0; i < this.Tactics.Count; i++)
            {
                TacticsSet tactic = (TacticsSet)this.Tactics[i];
                // Only entries whose state differs are written, and the method returns true even
                // when none did.
                if (this.BattleField.BattleInfo.GetTacticsSet(tactic) != this.IsOpen[i])
                {
                    this.BattleField.BattleInfo.SetTacticsSet(tactic, this.IsOpen[i]);
                }
            }
            return true;
        }
    }

    public class InputReleaseCastleSkill : ABattleInput
    {
        public int UnitId;
        public int SkillId;
        public InputReleaseCastleSkill() : base()
        {
        }
        public InputReleaseCastleSkill(int unitId, int skillId) : base()
        {
            this.UnitId = unitId;
            this.SkillId = skillId;
        }
        public override bool Execute()
        {
            // 释放技能参数，单位，技能id
            SubUnit unit = this.BattleField.PlayerTeam.GetSubUnitByUnitId(this.UnitId);
            if (unit == null || unit.IsDie) return false;
            var comp = unit.Logic.GetComponent<UnitSkillComponent>();
            if (comp == null) return false;
            var skillData = comp.GetSkillData(this.SkillId);
            return comp.ReleaseShapeSkill(skillData, false, true);
        }
    }

    public class InputReleaseSkill : ABattleInput
    {
        public int UnitId;

        public InputReleaseSkill() : base()
        {
        }

        public InputReleaseSkill(int unitId) : base()
        {
            this.UnitId = unitId;
        }

        public override bool Execute()
        {
            SubUnit unit = this.BattleField.PlayerTeam.GetSubUnitByUnitId(this.UnitId);
            if (unit == null || unit.IsDie) return false;

            var comp = unit.Logic.GetComponent<UnitSkillComponent>();
            // A missing UnitSkillComponent gives false through the ?? fallback.
            return comp?.ReleaseSkill(false, true) ?? false;
        }
    }

    public class InputReleasePosSkill : ABattleInput
    {
        public int UnitId;
        public int SkillId;
        public int X;
        public int Y;

        public InputReleasePosSkill() : base()
        {
        }

        public InputReleasePosSkill(int unitId, int skillId, global::Fix3 pos) : base()
        {
            UnitId = unitId;
            SkillId = skillId;
            // Coordinates are kept as ints scaled by 10000, so the JSON carries whole numbers: x
            // 1.2345 becomes 12345, and Execute divides back to 1.2345. Digits past the fourth
            // decimal are lost, and z is not stored.
            X = (pos.x * 10000).int_value;
            Y = (pos.y * 10000).int_value;
        }

        public override bool Execute()
        {
            SubUnit unit = this.BattleField.PlayerTeam.GetSubUnitByUnitId(this.UnitId);
            if (unit == null || unit.IsDie) return false;

            var skillData = unit.Logic.GetComponent<UnitSkillComponent>()?.GetSkillData(this.SkillId);
            // CheckSkill(false) has to return true; a missing skill component or missing skill
            // data also fails here through the null-conditional chain.
            if (skillData?.CheckSkill(false) != true)
            {
                return false;
            }
            global::Fix3 pos = global::Fix3.New(X / (float)10000, Y / (float)10000);
            skillData.ReleaseSkill(pos, false, true);

            return true;
        }
    }

    public class InputReleaseChargerSkill : ABattleInput
    {
        public System.Collections.Generic.List<int> UnitIds;

        public InputReleaseChargerSkill():base()
        {
        }

        public InputReleaseChargerSkill(System.Collections.Generic.List<int> unitIds):base()
        {
           
            this.UnitIds = unitIds;
        }

        public override bool Execute()
        {
            TeamData playerTeam = this.BattleField.PlayerTeam;
            bool isRelease = false;
            // Units are tried in list order, and the first successful ReleaseSkill ends the loop,
            // so at most one skill is released. Dead or unknown units are skipped.
            for (int i = 0; i < UnitIds.Count; i++)
            {
                SubUnit unit = playerTeam.GetSubUnitByUnitId(this.UnitIds[i]);
                if (unit == null || unit.IsDie) continue;
                if (unit.Logic.GetComponent<UnitSkillComponent>()?.ReleaseSkill(false, true) ?? false)
                {
                    isRelease = true;
                    break;
                }
            }
            return isRelease;
        }
    }

    public class InputTactics : ABattleInput
    {
        public int Tactics; // 战障
        public bool IsOpen; // 开启

        public InputTactics() : base()
        {

        }
        public InputTactics(int tactics, bool isOpen) : base()
        {
            this.Tactics = tactics;
            this.IsOpen = isOpen;
        }
        public override bool Execute()
        {
            TacticsSet tactic = (TacticsSet)this.Tactics;
            // Asking for the state the tactic already has returns false without writing anything,
            // unlike InputMultiTactics.
            if (this.BattleField.BattleInfo.GetTacticsSet(tactic) == this.IsOpen)
            {
                return false;
            }

            this.BattleField.BattleInfo.SetTacticsSet(tactic, this.IsOpen);
            return true;
        }
    }
}
