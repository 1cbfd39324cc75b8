/*
 * Geometry helpers for battle positions: fitting a parabola through two points, computing and
 * stepping a ballistic launch, x-axis range checks facing left or right, angles in the x-y plane,
 * converting a fixed-point y into the battle Z axis, and offsetting a point along and beside a
 * line. The methods share no state; only GetWorldZ reads outside data, the battle height from
 * MapComponent.Instance.
 */
using UnityEngine;

namespace ETHotfix
{
    public static class PosUtil
    {
        /// <summary>
        /// Solves y = b - (x + a)^2, a downward parabola of unit curvature through both points,
        /// with from.x different from to.x. Example: from (0,0), to (2,0) gives a = (0 - 4 + 0) / 4
        /// = -1 and b = 0 + 1 = 1, so y = 1 - (x - 1)^2 peaks at x = 1.
        /// </summary>
        public static ParabolicEquation GetEquation(Vector2 from, Vector2 to)
        {
            float a = ((from.y - to.y) - Mathf.Pow(to.x, 2) + Mathf.Pow(from.x, 2)) / (2 * (to.x - from.x));
            float b = to.y + Mathf.Pow((to.x + a), 2);
            return new ParabolicEquation(a, b);
        }

        /// <summary>
        /// Horizontal direction and distance come from the x-z projection; the apex height is to.y
        /// + heightOff, raised to from.y if lower. Flight time is the rise to the apex plus the
        /// fall to to.y. Example: gravity -9.8, from.y = to.y = 0, heightOff 4.9, flat distance 10:
        /// vy = 9.8, t1 = t2 = 1, speed = 10.11 / 2 = 5.055.
        /// </summary>
        public static Vector3 GetParabolaInitVelocity(Vector3 from, Vector3 to, float gravity = -9.8f,float heightOff = 0f, float rangeOff = 0.11f)
        {
            Vector3 initialVelocity = new Vector3();
            Vector3 to2 = new Vector3(to.x, 0, to.z);
            Vector3 from2 = new Vector3(from.x, 0, from.z);

            Vector3 disVector = to2 - from2;
            float range = disVector.magnitude + rangeOff;
            Vector3 rangeVec = disVector.normalized;
            float maxHeight = to.y + heightOff;

            if (maxHeight < from.y)
            {
                maxHeight = from.y;
            }

            float temp = -2 * gravity * (maxHeight - from.y);
            // Clamping negative radicands to zero keeps Mathf.Sqrt from returning NaN, for example
            // when heightOff is negative.
            if (temp < 0)
            {
                temp = 0;
            }
            initialVelocity.y = Mathf.Sqrt(temp);
            temp = -2 * (maxHeight - from.y) / gravity;
            if (temp < 0)
            {
                temp = 0;
            }
            float t1 = Mathf.Sqrt(temp);
            temp = -2 * (maxHeight - to.y) / gravity;
            if (temp < 0)
            {
                temp = 0;
            }
            float t2 = Mathf.Sqrt(temp);
            float tTotal = t1 + t2;
            float speed = range / tTotal;

            initialVelocity.x = speed * rangeVec.x;
            initialVelocity.z = speed * rangeVec.z;
            return initialVelocity;
        }

        /// <summary>
        /// Updates the velocity before moving, so the step uses the new vertical speed; Vector3 is
        /// a struct, so the caller's velocity is unchanged and must be advanced separately.
        /// </summary>
        public static Vector3 GetParabolaNextPosition(Vector3 position, Vector3 velocity, float gravity, float time)
        {
            velocity.y += gravity * time;
            return position + velocity * time;
        }

        /// <summary>
        /// Uses only x and y; z is ignored.
        /// </summary>
        public static float GetDistance(Vector3 a, Vector3 b)
        {
            float x = a.x - b.x;
            float y = a.y - b.y;
            return Mathf.Sqrt(x * x + y * y);
        }

        public static float GetArea(Vector3 a, Vector3 b)
        {
            return Mathf.Abs(a.x - b.x);
        }

        /// <summary>
        /// Degrees from +x in the x-y plane: (-90, 90) for positive x, (90, 270) for negative x,
        /// ±90 when vertical. Example: (-1, 1) gives -45 + 180 = 135.
        /// </summary>
        public static float GetDirection(Vector3 from, Vector3 to)
        {
            Vector3 ft = to - from;
            if (ft.x == 0)
            {
                return (ft.y >= 0) ? 90: -90;
            }
            if (ft.x < 0)
            {
              return (Mathf.Atan(ft.y / ft.x) * Mathf.Rad2Deg  + 180);
            }
            return (Mathf.Atan(ft.y / ft.x) * Mathf.Rad2Deg);
        }

        /// <summary>
        /// 只传一个向量获取角度  右边为x正 上面为y正
        /// </summary>
        public static float GetAngle(Vector2 a)
        {
            // Subtracting 90 makes straight up 0, so right (1,0) gives -90.
            return (Mathf.Atan2(a.y , a.x) * Mathf.Rad2Deg) - 90;
        }

        /// <summary>
        /// Bounds are inclusive; x2 must be on the facing side of x1 and no more than area away.
        /// </summary>
        public static bool IsForwardArea(float x1, float x2,float area, bool isForward)
        {
            bool result;
            if (isForward)
            {
                result = x2 >= x1 && x2 - x1 <= area;
            }
            else
            {
                result = x2 <= x1 && x1 - x2 <= area;
            }

            return result;
        }

        public static bool IsForwardRect(Vector3 pos1, Vector3 pos2, float area, bool isForward, float yDist = 0.6f)
        {
            bool result;
            if (isForward)
            {
                result = pos2.x >= pos1.x && pos2.x - pos1.x <= area;
            }
            else
            {
                result = pos2.x <= pos1.x && pos1.x - pos2.x <= area;
            }

            // A yDist of zero or less disables the vertical check.
            if (yDist > 0 && result)
            {
                result = Mathf.Abs(pos1.y - pos2.y) <= yDist;
            }

            return result;
        }

        /// <summary>
        /// 转到战斗的Z轴
        /// </summary>
        public static Fix64 GetWorldZ(Fix64 y, int battleType)
        {
            // Example: y equal to the battle height gives (0 + 10) * 20 = 200.
            return (y - MapComponent.Instance.GetBattleHeight(battleType) + 10) * 20;
        }

        /// <summary>
        /// x moves along the start-to-end direction, y along its left perpendicular; start (0,0),
        /// end (1,0), x 2, y 1 gives (2,1). Coincident points normalize to zero and return
        /// startPos.
        /// </summary>
        public static Vector2 GetLinePoint(Vector2 startPos, Vector2 endPos, float x, float y)
        {
            Vector2 normal_v = (endPos - startPos).normalized;
            Vector2 resultPos = startPos + normal_v * x;

            if (y != 0)
            {
                resultPos.x += -normal_v.y * y;
                resultPos.y += normal_v.x * y;
            }

            return resultPos;
        }
    }
}
