/*
 * Holds an area training service's data, timers, a size-limited sorted member list and its battles
 * by int id.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class AreaTrainService : IPlayService
    {
        public int Id { get; init; }
        public AreaTrain Data;
        public ChainTimer Timer;
        public Scanner Scanner;

        public long TrainTimerId;
        public System.Action TrainTimer;
        public LimitSortedList<AreaTrainMember> SortedMembers;

        public long RobotTimerId;
        public System.Action RobotTimer;

        public Dictionary<int, AreaTrainBattle> Battles = new Dictionary<int, AreaTrainBattle>();

        /// <summary>
        /// Both helpers call their delegate only when one is set; before that they do nothing.
        /// </summary>
        public void ScanTrain() => TrainTimer?.Invoke();

        public void RefreshRobot() => RobotTimer?.Invoke();
    }
    /// <summary>
    /// One battle record: the camp and seat it belongs to, both sides, when it expires, and flags
    /// for win, sign and vip.
    /// </summary>
    public class AreaTrainBattle
    {
        public int Id;
        public int Camp;
        public int Seat;

        public string Attacker;
        public string AtkName;
        public long AtkPower;
        public string Defender;
        public string DefName;
        public long DefPower;

        public long ExpiredTime;
        public Fix64 Addition;
        public bool IsWin;
        public bool IsSign;
        public bool IsVip;
    }
}
