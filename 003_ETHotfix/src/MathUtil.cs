/*
 * Stateless math helpers: arithmetic series sums, powers of 10 and 2, and digit-by-position reads
 * and writes on decimal numbers. They also include a compact display encoding for large numbers
 * and 2D tests for segments, rectangles, circles and box edges. Pow supplies the place values for
 * the digit helpers, and ShortValue relies on GetNumberLen for its exponent. The remaining methods
 * stand alone.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace ETHotfix
{
public class MathUtil
{
    public const float Deg2Rad = 0.017453292f;
    public const float Rad2Deg = 57.29578f;

    /// <summary>
    /// Sum of count consecutive integers starting at start: the offset times count, plus 1 + 2 + …
    /// + count. Example: count 3, start 4 gives 3*3 + 6 = 15 = 4 + 5 + 6. A start of 0 or below is
    /// treated as 1.
    /// </summary>
    public static int GetAccumulateSum(int count, int start)
    {
        if (start <= 0)
            start = 1;
        return (start - 1) * count + (count + 1) * count / 2;
    }

    public static bool GetOnSegment(Vector2 pos, Vector2 a, Vector2 b)
    {
        // Collinearity is an exact float test of a zero cross product, followed by a bounding-box
        // check. A point off the line only by rounding counts as off the segment.
        if ((pos.x - a.x) * (b.y - a.y) == (b.x - a.x) * (pos.y - a.y)
            && Math.Min(a.x, b.x) <= pos.x && pos.x <= Math.Max(a.x, b.x)
                                           && Math.Min(a.y, b.y) <= pos.y && pos.y <= Math.Max(a.y, b.y))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 转换成指定小数位的单精度浮点数
    /// </summary>
    public static float GetFloat(float value, int deci = 2)
    {
        // Truncates toward zero rather than rounding. With deci 2, 3.14159 becomes 314 / 100 =
        // 3.14, and -1.239 becomes -1.23.
        var number = Mathf.Pow(10, deci);
        return (int)(value * number) / number;
    }

    /// <summary>
    /// 10的幂
    /// </summary>
    public static int Pow(int num)
    {
        // Only exponents 0 to 9 are tabled. Negative exponents and exponents of 10 or more also
        // return 1.
        if (num <= 0) return 1;
        if (num == 1) return 10;
        if (num == 2) return 100;
        if (num == 3) return 1000;
        if (num == 4) return 10000;
        if (num == 5) return 100000;
        if (num == 6) return 1000000;
        if (num == 7) return 10000000;
        if (num == 8) return 100000000;
        if (num == 9) return 1000000000;
        return 1;
    }
    /// <summary>
    /// 2的幂
    /// </summary>
    public static int Pow2(int num)
    {
        // Exponents above 10 are computed with Math.Pow and cast to int.
        if (num <= 0) return 1;
        if (num == 1) return 2;
        if (num == 2) return 4;
        if (num == 3) return 8;
        if (num == 4) return 16;
        if (num == 5) return 32;
        if (num == 6) return 64;
        if (num == 7) return 128;
        if (num == 8) return 256;
        if (num == 9) return 512;
        if (num == 10) return 1024;
        return (int)Math.Pow(2, num);
    }
    /// <summary>
    /// 线段与矩形相交 pos1->pos2 线段与矩形的左上和右下点相交
    /// </summary>
    public static bool isLineIntersectRectangle(float linePointX1, float linePointY1, float linePointX2, float linePointY2,
        float rectangleLeftTopX, float rectangleLeftTopY, float rectangleRightBottomX, float rectangleRightBottomY)
    {
        // Writes the line through both points as lineHeight*x + lineWidth*y + c = 0. The first
        // test passes when some pair of opposite rectangle corners lies on different sides of the
        // line, or on it.
        float lineHeight = linePointY1 - linePointY2;
        float lineWidth = linePointX2 - linePointX1;
        float c = linePointX1 * linePointY2 - linePointX2 * linePointY1;
        if ((lineHeight * rectangleLeftTopX + lineWidth * rectangleLeftTopY + c >= 0 && lineHeight * rectangleRightBottomX + lineWidth * rectangleRightBottomY + c <= 0)
            || (lineHeight * rectangleLeftTopX + lineWidth * rectangleLeftTopY + c <= 0 && lineHeight * rectangleRightBottomX + lineWidth * rectangleRightBottomY + c >= 0)
            || (lineHeight * rectangleLeftTopX + lineWidth * rectangleRightBottomY + c >= 0 && lineHeight * rectangleRightBottomX + lineWidth * rectangleLeftTopY + c <= 0)
            || (lineHeight * rectangleLeftTopX + lineWidth * rectangleRightBottomY + c <= 0 && lineHeight * rectangleRightBottomX + lineWidth * rectangleLeftTopY + c >= 0))
        {
            // Normalizes the corners so that rectangleLeftTopX is the smaller x and
            // rectangleLeftTopY the larger y. The extent checks below depend on this order.
            if (rectangleLeftTopX > rectangleRightBottomX)
            {
                float temp = rectangleLeftTopX;
                rectangleLeftTopX = rectangleRightBottomX;
                rectangleRightBottomX = temp;
            }
            if (rectangleLeftTopY < rectangleRightBottomY)
            {
                float temp1 = rectangleLeftTopY;
                rectangleLeftTopY = rectangleRightBottomY;
                rectangleRightBottomY = temp1;
            }
            // The line crosses the rectangle, but the segment misses it when both endpoints lie
            // beyond the same edge.
            if ((linePointX1 < rectangleLeftTopX && linePointX2 < rectangleLeftTopX) || (linePointX1 > rectangleRightBottomX && linePointX2 > rectangleRightBottomX)
                || (linePointY1 > rectangleLeftTopY && linePointY2 > rectangleLeftTopY) || (linePointY1 < rectangleRightBottomY && linePointY2 < rectangleRightBottomY))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 两个多边形边界是否重叠（判定部分圆）
    /// </summary>
    public static bool IsOverlapping(Vector2 oneMin, Vector2 oneMax, Vector2 twoMin, Vector2 twoMax)
    {
        // Axis-aligned boxes overlap when their intervals overlap on both axes. Touching edges
        // count as overlapping.
        return Math.Max(oneMin.x, twoMin.x) <= Math.Min(oneMax.x, twoMax.x)
            && Math.Max(oneMin.y, twoMin.y) <= Math.Min(oneMax.y, twoMax.y);
    }

    /// <summary>
    /// The same test in Fix64.
    /// </summary>
    public static bool IsOverlapping(Fix64 oneMinX, Fix64 oneMinY, Fix64 oneMaxX, Fix64 oneMaxY, Fix64 twoMinX, Fix64 twoMinY, Fix64 twoMaxX, Fix64 twoMaxY)
    {
        return Fix64.Max(oneMinX, twoMinX) <= Fix64.Min(oneMaxX, twoMaxX)
            && Fix64.Max(oneMinY, twoMinY) <= Fix64.Min(oneMaxY, twoMaxY);
    }

    /// <summary>
    /// 圆和矩形是否相交
    /// </summary>
    public static bool IsCircleOverRectangle(Vector2 circleCenter, float radius, Vector2 rectangleCenter, float length, float width)
    {
        // length and width act as half-extents of an axis-aligned rectangle. Clamping the center
        // offset gives the rectangle point nearest the circle. Example: rectangle at the origin
        // with length 2 and width 1, circle at (4, 0) with radius 2: clamping gives (2, 0), the
        // distance is 2, and the result is true.
        Vector2 dVector2 = circleCenter - rectangleCenter;

        dVector2.x = Mathf.Clamp(dVector2.x, -length, length);
        dVector2.y = Mathf.Clamp(dVector2.y, -width, width);

        dVector2 = rectangleCenter + dVector2;
        float magnitude = (dVector2 - circleCenter).magnitude;
        return magnitude <= radius;
    }
    /// <summary>
    /// 长整形转换为整形
    /// </summary>
    public static int Long2Int(long value)
    {
        // Only values above int.MaxValue are clamped. Everything else is cast directly.
        if (value > int.MaxValue)
            return int.MaxValue;
        return (int)value;
    }
    /// <summary>
    /// 长值转换为简写数值 小于最大百万值[1000000]，大于最大百万值，则为缩写
    /// 注意：缩写代表的倍数标识，固定为最大百万值
    /// </summary>
    public static int ShortLong(long value)
    {
        return ShortValue(value, 1000000);
    }

    /// <summary>
    /// 整形值转换为简写数值，大于最大十万值[100000] 小于最大百万值[1000000]的数字，原值显示
    /// </summary>
    public static int ShortInt(int value)
    {
        return ShortValue(value, 100000);
    }

    /// <summary>
    /// 长值转换为简写数值 小于flag，则为实际值，大于flag，则为缩写
    /// 注意：缩写代表的倍数标识，固定为flag
    /// </summary>
    public static int ShortValue(long value, int flag = 1000000)
    {
        // Values at or above flag are encoded as value / 10^len + len * flag, where len is the
        // digit count of value / flag. With flag 1,000,000 and value 25,000,000: len is 2, giving
        // 250,000 + 2,000,000 = 2,250,000. Decoding takes result / flag = 2 as the exponent and
        // result % flag times 100 as the approximate value. The scaled part always stays below
        // flag. With flag 100,000, the value 123,456 encodes to 112,345.
        if (value < flag)
            return (int)value;
        var len = GetNumberLen(value / flag);
        var t = (long)Math.Pow(10, len);
        value = value / t + len * flag;
        if (value > int.MaxValue)
            return int.MaxValue;
        return (int)value;
    }
    /// <summary>
    /// 获取数字长度
    /// </summary>
    public static int GetNumberLen(long value)
    {
        // Zero and negative values give 0. Values with ten or more digits are measured through
        // their string length.
        if (value <= 0)
            return 0;
        if (value < 10)
            return 1;
        if (value < 100)
            return 2;
        if (value < 1000)
            return 3;
        if (value < 10000)
            return 4;
        if (value < 100000)
            return 5;
        if (value < 1000000)
            return 6;
        if (value < 10000000)
            return 7;
        if (value < 100000000)
            return 8;
        if (value < 1000000000)
            return 9;
        return value.ToString().Length;
    }

    /// <summary>
    /// 一个点A（fromPoint）往上下左右四个方向延伸固定宽高到形成的矩形，与直线fromPoint->endPoint形成的相交点
    /// </summary>
    public static Vector2 GetIntersectPoint(Vector2 fromPoint, float width, float height, Vector2 endPoint)
    {
        // width and height are the full box size and are halved here. An endPoint strictly inside
        // the box returns the box's top-right corner whatever its direction.
        Vector2 dis = endPoint - fromPoint;
        Vector2 disAbs = new Vector2(Mathf.Abs(dis.x), Mathf.Abs(dis.y));
        float weitht = width / 2f;
        float eight = height / 2f;
        if (disAbs.x < weitht && disAbs.y < eight)
        {
            return fromPoint + new Vector2(weitht, eight);
        }

        if (dis.x == 0)
        {
            if (dis.y > 0)
            {
                return fromPoint + new Vector2(0, eight);
            }
            else
            {
                return fromPoint - new Vector2(0, eight);
            }
        }

        if (dis.y == 0)
        {
            if (dis.x > 0)
            {
                return fromPoint + new Vector2(weitht, 0);
            }
            else
            {
                return fromPoint - new Vector2(weitht, 0);
            }
        }

        // Compares the slope with the box's height-to-width ratio. A steeper line leaves through
        // the top or bottom edge at x = half-height / rate, otherwise through a side at y =
        // half-width * rate. Example: a 4 x 2 box with dis (4, 1) has rate 0.25 < 0.5, giving an
        // offset of (2, 0.5).
        var rate = disAbs.y / disAbs.x;
        var borderRate = height / width;
        if (dis.x > 0 && dis.y > 0)
        {
            if (rate > borderRate)
            {
                return fromPoint + new Vector2(eight / rate, eight);
            }
            else
            {
                return fromPoint + new Vector2(weitht, weitht * rate);
            }
        }
        if (dis.x < 0 && dis.y > 0)
        {
            if (rate > borderRate)
            {
                return fromPoint + new Vector2(-eight / rate, eight);
            }
            else
            {
                return fromPoint + new Vector2(-weitht, weitht * rate);
            }
        }
        if (dis.x < 0 && dis.y < 0)
        {
            if (rate > borderRate)
            {
                return fromPoint + new Vector2(-eight / rate, -eight);
            }
            else
            {
                return fromPoint + new Vector2(-weitht, -weitht * rate);
            }
        }
        // The remaining quadrant has dis.x > 0 and dis.y < 0.
        if (rate > borderRate)
        {
            return fromPoint + new Vector2(eight / rate, -eight);
        }
        else
        {
            return fromPoint + new Vector2(weitht, -weitht * rate);
        }
    }

    /// <summary>
    /// 获取指定位数的值 10进制
    /// </summary>
    public static int GetNumByNo(long value, int no)
    {
        // Digit positions count from 1 at the units. Example: 4725 with no 2 gives 4725 % 100 =
        // 25, and 25 / 10 = 2. For no 10 and above Pow returns 1, so the result is 0.
        if (no <= 0)
            return 0;
        var t = MathUtil.Pow(no);
        var dt = no > 1 ? MathUtil.Pow(no - 1) : 1;
        return (int)(value % t / dt);
    }
    /// <summary>
    /// 设置指定位数的值 10进制
    /// </summary>
    public static int SetNumByNo(long value, int no, int newValue)
    {
        if (no <= 0)
            return 0;
        var dt = no > 1 ? MathUtil.Pow(no - 1) : 1;
        var t = MathUtil.Pow(no);
        var oldValue = value % t / dt;
        // Replaces one digit with newValue clamped to 0 to 9. Example: 4725 with no 2 and 9 gives
        // 4725 - 20 + 90 = 4795.
        return (int)(value - oldValue * dt + Math.Clamp(newValue, 0, 9) * dt);
    }
    /// <summary>
    /// 增加指定位数的值 10进制
    /// </summary>
    public static int AddNumByNo(long value, int no, int addValue = 1)
    {
        if (no <= 0)
            return 0;
        var dt = no > 1 ? MathUtil.Pow(no - 1) : 1;
        var t = MathUtil.Pow(no);
        var oldValue = value % t / dt;
        // Adds to one digit with no carry, and the sum is clamped to 0 to 9. Example: digit 9 plus
        // 3 stays 9, so 4795 is unchanged.
        return (int)(value - oldValue * dt + Math.Clamp(oldValue + addValue, 0, 9) * dt);
    }
}
}
