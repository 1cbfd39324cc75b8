using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Day-start times (DateTime ticks) that override the weekend rule: listed holidays count as
    /// holidays, listed workdays as workdays.
    /// </summary>
    public class AntiAddictionComponent : SingleComponent<AntiAddictionComponent>
    {
        public HashSet<long> HoliDays = new HashSet<long>();
        public HashSet<long> WorkDays = new HashSet<long>();
    }
}
