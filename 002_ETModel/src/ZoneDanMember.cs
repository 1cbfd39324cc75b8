/*
 * Stores one team entered in the rank match under its guid, with a score and a defeat count that
 * both read 0 until set; AddMember in the container sets the score when the team is added.
 */
using System;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 段位赛战队
    /// </summary>
    public class ZoneDanMember : AGameplayEntity
    {
        /// <summary>
        /// 战队ID
        /// </summary>
        public string Guid => m_Index;

        /// <summary>
        /// 得分
        /// </summary>
        public int Score
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        /// <summary>
        /// 失败次数
        /// </summary>
        public int Defeat
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        public ZoneDanMember(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }
    }
}
