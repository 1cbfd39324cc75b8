/*
 * Carries the settings for one draw as a value type. Every constructor ends in the six-argument
 * one, which sets the counts, guards, special card and highest quality and leaves every other
 * field at its default. SetExtra and AddExtProp then fill in the optional parts.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public struct DrawParam
    {
        public int NormalTimes;
        public int NormalGuard;
        public int SpecialTimes;
        public int SpecialGuard;
        public int OrangeSSSProps;
        public int OrangeSSSTimes;
        public int OrangeSSSGuard;
        public int OrangeSSTimes;
        public int OrangeSSGuard;
        public int DimmingTimes;
        public int DimmingGuard;
        public int SpecialCard;
        public int MaxQuality;
        public bool AccuPurple;
        public bool IsFree;

        public bool TaskSpecialTenDraw;
        public int[] TaskSpecialIndexArr;
        public HornType HornType;
        public int LogCamp;
        public Dictionary<int, int> ExtProps;

        /// <summary>
        /// The two shorter overloads that take no maxQuality pass 3, so only this overload and the
        /// six-argument one set a different cap.
        /// </summary>
        public DrawParam(int normalTimes, int normalGuard, int maxQuality)
            : this(normalTimes, normalGuard, 0, 0, 0, maxQuality)
        {
        }

        public DrawParam(int normalTimes, int normalGuard)
            : this(normalTimes, normalGuard, 0, 0, 0, 3)
        {
        }

        public DrawParam(int normalTimes, int normalGuard, int specialTimes, int specialGuard, int specialCard)
            : this(normalTimes, normalGuard, specialTimes, specialGuard, specialCard, 3)
        {
        }

        public DrawParam(int normalTimes, int normalGuard, int specialTimes, int specialGuard, int specialCard, int maxQuality)
        {
            // Clearing the whole struct first leaves every field not assigned below at zero, false
            // or null, ExtProps included.
            this = default(DrawParam);
            NormalTimes = normalTimes;
            NormalGuard = normalGuard;
            MaxQuality = maxQuality;
            SpecialCard = specialCard;
            SpecialTimes = specialTimes;
            SpecialGuard = specialGuard;
        }

        public void SetExtra(int logCamp, HornType hornType = HornType.DrawPurple, bool isFree = false)
        {
            LogCamp = logCamp;
            HornType = hornType;
            IsFree = isFree;
        }

        /// <summary>
        /// Adds weight to any earlier total for the same id. For example, AddExtProp(5, 10) then
        /// AddExtProp(5, 3) leaves ExtProps[5] at 13. Because DrawParam is a struct, calling this
        /// on a copy changes only that copy's fields, although copies made after the dictionary
        /// exists share the same dictionary.
        /// </summary>
        public void AddExtProp(int id, int weight)
        {
            if (ExtProps == null)
            {
                ExtProps = new Dictionary<int, int>();
            }
            if (!ExtProps.ContainsKey(id))
            {
                ExtProps[id] = 0;
            }
            ExtProps[id] += weight;
        }
    }
}
