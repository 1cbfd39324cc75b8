/*
 * Static fixed-point helpers: conversions between float or Unity vectors and Fix64/Fix3, plus 2D
 * checks used for ranges and hits. The range checks measure along x in the facing direction, with
 * an optional y band. GetDirection gives an angle in degrees, and IsLineIntersectRectangle tests a
 * segment against an axis-aligned box. The methods share no state.
 */
using MongoDB.Bson;
using UnityEngine;

namespace ETHotfix
{
    public static class FixHelper
    {
        /// <summary>
        /// 转换为微秒(x1000)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int MicroSec(this float value)
        {
            return MicroSec(Fix64.New(value));
        }
        /// <summary>
        /// 转换为微秒(x1000)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int MicroSec(this Fix64 value)
        {
            // Scales by 1000 and takes int_value, so 1.5 becomes 1500.
            return (value * 1000).int_value;
        }
        public static Fix3 ToFix3(this Vector3 vector3)
        {
            return Fix3.New(vector3.x, vector3.y, vector3.z);
        }
        public static  Fix3 ToFix3(this Vector2 vector3)
        {
            // The Vector2 overload sets z to 0.
            return Fix3.New(vector3.x, vector3.y, 0f);
        }

        /// <summary>
        /// 获取偏移
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static Fix3 GetRealOffset(Fix3 offset, float direct)
        {
            // Only x is scaled, so a direct of -1 mirrors the offset horizontally.
            offset.x = offset.x * direct;
            return offset;
        }
        public static  Fix64 GetArea(Fix3 a, Fix3 b)
        {
            // Distance along x only; y and z are ignored.
            return Fix64.Abs(a.x - b.x);
        }
        /// <summary>
        /// Forward accepts x2 from x1 to x1 + area, and backward from x1 − area to x1. With x1 = 5
        /// and area = 3, forward covers 5–8 and backward covers 2–5.
        /// </summary>
        public static  bool IsForwardArea(Fix64 x1, Fix64 x2, Fix64 area, bool isForward)
        {
            var value = false;
            if (isForward)
            {
                value = x2 >= x1 && (x2 - x1 <= area);
            }
            else
            {
                value = x2 <= x1 && (x1 - x2 <= area);
            }
            return value;
        }

        /// <summary>
        /// Straight up or down returns ±90. A negative x adds 180 to the arctangent, so (−1, 1)
        /// gives −45 + 180 = 135.
        /// </summary>
        public static float GetDirection(Fix3 from, Fix3 to)
        {
            var dir = to - from;
            if (dir.x == 0)
            {
                return dir.y >= 0 ? 90 : -90;
            }
            else if (dir.x < 0)
            {
                return (Mathf.Atan((dir.y / dir.x).flt_value) * Mathf.Rad2Deg) + 180;
            }
            return Mathf.Atan((dir.y / dir.x).flt_value) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Missing elements stay 0, and a null array gives Fix3.zero.
        /// </summary>
        public static Fix3 Array2Vector(Fix64[] array)
        {
            var result = Fix3.zero;
            if (array != null)
            {
                if (array.Length != 0)
                {
                    result.x = array[0];
                }
                if (array.Length > 1)
                {
                    result.y = array[1];
                }
                if (array.Length > 2)
                {
                    result.z = array[2];
                }
            }

            return result;
        }
        /// <summary>
        /// Same x test as IsForwardArea. When yDist is positive, an x hit must also be within yDist
        /// on y; a yDist of 0 or less disables the y check.
        /// </summary>
        public static bool IsForwardRect(Fix3 pos1, Fix3 pos2, Fix64 area, bool isForward, Fix64 yDist)
        {
            var value = false;
            if (isForward)
            {
                value = (pos2.x >= pos1.x && (pos2.x - pos1.x <= area));
            }
            else
            {
                value = (pos2.x <= pos1.x && (pos1.x - pos2.x <= area));
            }
            if (yDist > 0 && value==true)
            {
                value = Fix64.Abs(pos1.y - pos2.y) <= yDist;
            }
            return value;
        }

        /// <summary>
        /// The rectangle is centred on recPos with half-extents width and height. Each zx is the
        /// segment's line equation evaluated at a corner. A sign change across either diagonal
        /// means the infinite line crosses the box, and the bounds test then rejects segments lying
        /// wholly to one side. For example, (0,0)–(10,0) against centre (5,0) with size 1 gives zx1
        /// = 10 and zx2 = −10, and x 0–10 overlaps 4–6, so the result is true.
        /// </summary>
        public static bool IsLineIntersectRectangle(Fix3 startPos, Fix3 endPos, Fix3 recPos,Fix64 width,Fix64 height)
        {
            Fix64 x11 = startPos.x;
            Fix64 y11 = startPos.y;
            Fix64 x12 = endPos.x;
            Fix64 y12 = endPos.y;
            Fix64 left = recPos.x - width;
            Fix64 top = recPos.y + height;
            Fix64 right = recPos.x + width;
            Fix64 bottom = recPos.y - height;

            //标识两点坐标与矩形左上角、右下角坐标关系，大于0两端点在矩形左上角、右下角同侧，等于0端点在矩形边上，小于0在两侧
            Fix64 zx1 = (y11 - y12) * left + (x12 - x11) * top + (x11 * y12 - x12 * y11);
            Fix64 zx2 = (y11 - y12) * right + (x12 - x11) * bottom + (x11 * y12 - x12 * y11);
            Fix64 zx3 = (y11 - y12) * left + (x12 - x11) * bottom + (x11 * y12 - x12 * y11);
            Fix64 zx4 = (y11 - y12) * right + (x12 - x11) * top + (x11 * y12 - x12 * y11);
            if (zx1 >= 0 && zx2 <= 0 || zx1 <= 0 && zx2 >= 0 || zx3 >= 0 && zx4 <= 0 || zx3 <= 0 && zx4 >= 0)
            {
                //线与矩形相交，两端点在矩形两侧 转换x值、y值大小后作比较
                if (left > right)
                {
                    Fix64 temp = left;
                    left = right;
                    right = temp;
                }
                if (top < bottom)
                {
                    Fix64 temp = top;
                    top = bottom;
                    bottom = temp;
                }
                if ((x11 < left && x12 < left) || (x11 > right && x12 > right) || (y11 > top && y12 > top) || (y11 < bottom && y12 < bottom))
                {
                    return false;
                }

                //线与矩形相交，两端点都不在矩形两侧
                return true;
            }
            return false;
        }

    }
}
