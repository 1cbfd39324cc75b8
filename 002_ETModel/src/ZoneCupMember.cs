/*
 * Stores one registered cup team under its guid, with its number, its first-round score, team
 * data, consecutive wins and opponent.
 */
using System;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 杯赛战队信息
    /// </summary>
    public class ZoneCupMember : AGameplayEntity
    {
        /// <summary>
        /// 战队ID
        /// </summary>
        public string Guid => m_Index;

        /// <summary>
        /// 排名等级（从1开始，0表示没排名没报名）
        /// </summary>
        public int No
        {
            // Filled from the dan argument of ZoneCupMemberContainer.AddMember; the container uses
            // No-1 as the member's array slot, so numbers run from 1 to 256.
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        /// <summary>
        /// 得分：1轮16强的分数
        /// </summary>
        public int Score
        {
            // Filled from the score argument of ZoneCupMemberContainer.AddMember.
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        /// <summary>
        /// 成员使用的宠物
        /// </summary>
        public DData Team { get => GetData("p3"); set => SetData("p3", value); }

        /// <summary>
        /// 8强赛连胜
        /// </summary>
        public int WinTimes
        {
            get => GetInt("p4", 0);
            set => SetInt("p4", value);
        }

        /// <summary>
        /// 对手
        /// </summary>
        public int Opponent
        {
            get => GetInt("p5", 0);
            set => SetInt("p5", value);
        }

        public ZoneCupMember(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }
    }
}
