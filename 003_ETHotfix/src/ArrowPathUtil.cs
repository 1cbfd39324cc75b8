/*
 * Shifts a target point along x for a shot aimed at a moving target. There is a float version for
 * Unity vectors and a Fix64 version for the fixed-point battle logic, and both follow the same
 * steps.
 */
using UnityEngine;

namespace ETHotfix
{
    public static class ArrowPathUtil
    {
        /// <summary>
        /// 锁定目标位置
        /// </summary>
        public static Vector2 LockDesWithState(int direct, float moveSpeed, float targetSpeed, Vector3 unitPos, Vector2 desPos)
        {
            // Zero speeds, or speeds equal within 0.00001, leave desPos unchanged, which also
            // keeps the denominator below nonzero.
            if (moveSpeed != 0f && targetSpeed != 0f)
            {
                if (System.Math.Abs(targetSpeed - moveSpeed) > 0.00001f)
                {
                    float a = desPos.x - unitPos.x;
                    float b = unitPos.y - desPos.y;
                    // c is the '+' root of (t²−m²)c² − 2t·c + (a²+b²) = 0, with t = targetSpeed
                    // and m = moveSpeed. Example m=2, t=1, a=3, b=0: c = (2+√112)/(−6) ≈ −2.10, so
                    // x moves by −2.10·direct.
                    float c = (2 * targetSpeed + Mathf.Sqrt(4 * targetSpeed * targetSpeed - 4 * (targetSpeed * targetSpeed - moveSpeed * moveSpeed) * (a * a + b * b))) / (2 * (targetSpeed * targetSpeed - moveSpeed * moveSpeed));
                    desPos.x += targetSpeed * c * direct;
                }
            }
            return desPos;
        }

        public static Fix3 LockDesWithState(int direct, Fix64 moveSpeed, Fix64 targetSpeed, Fix3 unitPos, Fix3 desPos)
        {
            if (moveSpeed != 0 && targetSpeed != 0)
            {
                if (Fix64.Abs(targetSpeed - moveSpeed) > (Fix64)0.00001f)
                {
                    Fix64 a = desPos.x - unitPos.x;
                    Fix64 b = unitPos.y - desPos.y;
                    Fix64 c = (2 * targetSpeed + Fix64.Sqrt(4 * targetSpeed * targetSpeed - 4 * (targetSpeed * targetSpeed - moveSpeed * moveSpeed) * (a * a + b * b))) / (2 * (targetSpeed * targetSpeed - moveSpeed * moveSpeed));
                    desPos.x += targetSpeed * c * direct;
                }
            }
            return desPos;
        }
    }
}
