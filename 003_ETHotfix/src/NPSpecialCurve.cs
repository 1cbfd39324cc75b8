/*
 * Serializable keyframed curves of time/value pairs; SingleSpecialCurveList wraps them as an
 * editor field list, the type NPShootTarget passes to Shoot.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Serializable]
    public class NPSpecialCurve
    {
        public List<CurveKeyFrame> Keyframes = new List<CurveKeyFrame>();
    }

    [Serializable]
    public class CurveKeyFrame
    {
        public float time;
        public float value;
    }

    [Serializable]
    public class SingleSpecialCurveList : NPBehave.SerializedFieldList<NPSpecialCurve>
    {
    }
}
