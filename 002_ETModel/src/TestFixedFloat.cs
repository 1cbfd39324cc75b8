#define DEBUG_TEST
#define DEBUG_PERFORMANCE

using System;
using System.Linq;

#if DEBUG_TEST
using System.Diagnostics;
using System.IO;
#endif

/// <summary>
/// 小数定点数的测试文件
/// 默认情况下所有小数都将取5位小数，为我们代码的浮点解码定点提供支持
/// </summary>
public class TestFixedFloat
{
    System.Random random;
    double[] dbs;
    Stopwatch timer = new Stopwatch();
    int db_count = 1000000;
    string log = "";

    public void Run()
    {
        random = new System.Random((int)System.DateTime.UtcNow.Ticks);
        dbs = new double[db_count];

        for (int i = 0; i < db_count; i++)
        {
            dbs[i] = random.NextDouble();
        }

        __printf("---------------- 算术运算测试 ---------------");
        __test_arithmetic_operation();
        __printf("---------------- 三角函数测试 ---------------");
        __test_trigonometric_function();
        __printf("---------------- 反三角函数测试 -------------");
        __test_arc_trigonometric_function();
        __printf("---------------- 功能函数测试 ---------------");
        __test_normal_function();
        __printf("---------------- 测试高阶数学函数 -----------");
        __test_mathematical_function();

    }

    private void __test_arithmetic_operation()
    {
    }

    private void __test_trigonometric_function()
    {
        Float a = Float.zero;
        double b = 0;
        double c = 0;
        long d = 0;
        long e = 0;
        int[] angles = { -180, -162, -144, -126, -108, -90, -72, -54, -36, -18, 0, 18, 36, 54, 72, 90, 108, 126, 144, 162, 180 };

        for (int i = 0; i < angles.Length; ++i)
        {
            b = System.Math.Sin(angles[i] * 6.2831853 / 360);
            a = Float.Sin(Float.New(angles[i]), 5);
            __printf(string.Format("sin  angle={0}, Math={1}, Float={2}", angles[i], b, a.db_value));
        }

        a = Float.Sin(Float.New(30), 5);
        __printf(string.Format("sin loop: angle={0}, FixedFloat={1}", 30, a.db_value));
        a = Float.Sin(Float.New(390), 5);
        __printf(string.Format("sin loop: angle={0}, FixedFloat={1}", 390, a.db_value));
        a = Float.Sin(Float.New(750), 5);
        __printf(string.Format("sin loop: angle={0}, FixedFloat={1}", 750, a.db_value));
        a = Float.Sin(Float.New(-330), 5);
        __printf(string.Format("sin loop: angle={0}, FixedFloat={1}", -330, a.db_value));
        a = Float.Sin(Float.New(-690), 5);
        __printf(string.Format("sin loop: angle={0}, FixedFloat={1}", -690, a.db_value));

        for (int i = 0; i < angles.Length; ++i)
        {
            b = System.Math.Cos(angles[i] * 6.2831853 / 360);
            a = Float.Cos(Float.New(angles[i]), 5);
            __printf(string.Format("cos  angle={0}, Math={1}, Float={2}", angles[i], b, a.db_value));
        }

        a = Float.Cos(Float.New(30), 5);
        __printf(string.Format("cos loop: angle={0}, FixedFloat={1}", 30, a.db_value));
        a = Float.Cos(Float.New(390), 5);
        __printf(string.Format("cos loop: angle={0}, FixedFloat={1}", 390, a.db_value));
        a = Float.Cos(Float.New(750), 5);
        __printf(string.Format("cos loop: angle={0}, FixedFloat={1}", 750, a.db_value));
        a = Float.Cos(Float.New(-330), 5);
        __printf(string.Format("cos loop: angle={0}, FixedFloat={1}", -330, a.db_value));
        a = Float.Cos(Float.New(-690), 5);
        __printf(string.Format("cos loop: angle={0}, FixedFloat={1}", -690, a.db_value));

        for (int i = 0; i < angles.Length; ++i)
        {
            b = System.Math.Tan(angles[i] * 6.2831853 / 360);
            a = Float.Tan(Float.New(angles[i]), 5);
            __printf(string.Format("tan  angle={0}, Math={1}, Float={2}", angles[i], b, a.db_value));
        }

        a = Float.Tan(Float.New(30), 5);
        __printf(string.Format("tan loop: angle={0}, FixedFloat={1}", 30, a.db_value));
        a = Float.Tan(Float.New(390), 5);
        __printf(string.Format("tan loop: angle={0}, FixedFloat={1}", 390, a.db_value));
        a = Float.Tan(Float.New(750), 5);
        __printf(string.Format("tan loop: angle={0}, FixedFloat={1}", 750, a.db_value));
        a = Float.Tan(Float.New(-330), 5);
        __printf(string.Format("tan loop: angle={0}, FixedFloat={1}", -330, a.db_value));
        a = Float.Tan(Float.New(-690), 5);
        __printf(string.Format("tan loop: angle={0}, FixedFloat={1}", -690, a.db_value));

        for (int i = 0; i < angles.Length; ++i)
        {
            b = System.Math.Sin(angles[i] * 6.2831853 / 360);
            a = Float.FastSin(Float.New(angles[i]), true);
            __printf(string.Format("fast sin  angle={0}, Math={1}, Float={2}", angles[i], b, a.db_value));
        }

        a = Float.FastSin(Float.New(30), true);
        __printf(string.Format("fast sin loop: angle={0}, FixedFloat={1}", 30, a.db_value));
        a = Float.FastSin(Float.New(390), true);
        __printf(string.Format("fast sin loop: angle={0}, FixedFloat={1}", 390, a.db_value));
        a = Float.FastSin(Float.New(750), true);
        __printf(string.Format("fast sin loop: angle={0}, FixedFloat={1}", 750, a.db_value));
        a = Float.FastSin(Float.New(-330), true);
        __printf(string.Format("fast sin loop: angle={0}, FixedFloat={1}", -330, a.db_value));
        a = Float.FastSin(Float.New(-690), true);
        __printf(string.Format("fast sin loop: angle={0}, FixedFloat={1}", -690, a.db_value));

        for (int i = 0; i < angles.Length; ++i)
        {
            b = System.Math.Cos(angles[i] * 6.2831853 / 360);
            a = Float.FastCos(Float.New(angles[i]));
            __printf(string.Format("fast cos  angle={0}, Math={1}, Float={2}", angles[i], b, a.db_value));
        }

        a = Float.FastCos(Float.New(30));
        __printf(string.Format("fast cos loop: angle={0}, FixedFloat={1}", 30, a.db_value));
        a = Float.FastCos(Float.New(390));
        __printf(string.Format("fast cos loop: angle={0}, FixedFloat={1}", 390, a.db_value));
        a = Float.FastCos(Float.New(750));
        __printf(string.Format("fast cos loop: angle={0}, FixedFloat={1}", 750, a.db_value));
        a = Float.FastCos(Float.New(-330));
        __printf(string.Format("fast cos loop: angle={0}, FixedFloat={1}", -330, a.db_value));
        a = Float.FastCos(Float.New(-690));
        __printf(string.Format("fast cos loop: angle={0}, FixedFloat={1}", -690, a.db_value));

        for (int i = 0; i < angles.Length; ++i)
        {
            b = System.Math.Tan(angles[i] * 6.2831853 / 360);
            a = Float.FastTan(Float.New(angles[i]));
            __printf(string.Format("fast tan  angle={0}, Math={1}, Float={2}", angles[i], b, a.db_value));
        }

        a = Float.FastTan(Float.New(30));
        __printf(string.Format("fast tan loop: angle={0}, FixedFloat={1}", 30, a.db_value));
        a = Float.FastTan(Float.New(390));
        __printf(string.Format("fast tan loop: angle={0}, FixedFloat={1}", 390, a.db_value));
        a = Float.FastTan(Float.New(750));
        __printf(string.Format("fast tan loop: angle={0}, FixedFloat={1}", 750, a.db_value));
        a = Float.FastTan(Float.New(-330));
        __printf(string.Format("fast tan loop: angle={0}, FixedFloat={1}", -330, a.db_value));
        a = Float.FastTan(Float.New(-690));
        __printf(string.Format("fast tan loop: angle={0}, FixedFloat={1}", -690, a.db_value));


        int count = 10000;
        b = 2 * Math.PI * 1.2;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            c += System.Math.Sin(b);
        }
        timer.Stop();
        d = timer.ElapsedMilliseconds;
        a = Float.New(432);
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.Sin(a, 5);
        }

        timer.Stop();
        e = timer.ElapsedMilliseconds;
        __printf(string.Format("sin performance: count={0} double={1}, FixedFloat={2}", count, d, e));

        count = 10000;
        b = 2 * Math.PI * 1.2;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            c += System.Math.Cos(b);
        }
        timer.Stop();
        d = timer.ElapsedMilliseconds;
        a = Float.New(432);
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.Cos(a, 5);
        }

        timer.Stop();
        e = timer.ElapsedMilliseconds;
        __printf(string.Format("cos performance: count={0} double={1}, FixedFloat={2}", count, d, e));

        count = 10000;
        b = 2 * Math.PI * 1.2;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            c += System.Math.Tan(b);
        }
        timer.Stop();
        d = timer.ElapsedMilliseconds;
        a = Float.New(432);
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.Tan(a, 5);
        }

        timer.Stop();
        e = timer.ElapsedMilliseconds;
        __printf(string.Format("tan performance: count={0} double={1}, FixedFloat={2}", count, d, e));

        count = 10000;
        b = 2 * Math.PI * 1.2;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            c += System.Math.Sin(b);
        }
        timer.Stop();
        d = timer.ElapsedMilliseconds;
        a = Float.New(432);
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.FastSin(a, true);
        }

        timer.Stop();
        e = timer.ElapsedMilliseconds;
        __printf(string.Format("fast sin performance: count={0} double={1}, FixedFloat={2}", count, d, e));

        count = 10000;
        b = 2 * Math.PI * 1.2;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            c += System.Math.Cos(b);
        }
        timer.Stop();
        d = timer.ElapsedMilliseconds;
        a = Float.New(432);
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.FastCos(a);
        }

        timer.Stop();
        e = timer.ElapsedMilliseconds;
        __printf(string.Format("fast cos performance: count={0} double={1}, FixedFloat={2}", count, d, e));

        count = 10000;
        b = 2 * Math.PI * 1.2;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            c += System.Math.Tan(b);
        }
        timer.Stop();
        d = timer.ElapsedMilliseconds;
        a = Float.New(432);
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.FastTan(a);
        }

        timer.Stop();
        e = timer.ElapsedMilliseconds;
        __printf(string.Format("fast tan performance: count={0} double={1}, FixedFloat={2}", count, d, e));
    }

    private void __test_arc_trigonometric_function()
    {
        Float a = Float.zero;
        double b = 0;
        long e = 0;
        long f = 0;
        int[] angles = { -180, -162, -144, -126, -108, -90, -72, -54, -36, -18, 0, 18, 36, 54, 72, 90, 108, 126, 144, 162, 180 };
        double[] sin_values = new double[21];
        double[] cos_values = new double[21];
        double[] tan_values = new double[21];
        for (int i = 0; i < angles.Length; ++i)
        {
            sin_values[i] = System.Math.Sin(angles[i] / 180.0 * System.Math.PI);
        }

        for (int i = 0; i < angles.Length; ++i)
        {
            cos_values[i] = System.Math.Cos(angles[i] / 180.0 * System.Math.PI);
        }

        for (int i = 0; i < angles.Length; ++i)
        {
            tan_values[i] = System.Math.Tan(angles[i] / 180.0 * System.Math.PI);
        }

        for (int i = 0; i < sin_values.Length; ++i)
        {
            b = System.Math.Asin(sin_values[i]);
            a = Float.Asin(Float.New(sin_values[i]), 5);
            __printf(string.Format("arcsin  sinval={0}, Math={1}, Float={2}", sin_values[i], b, a.db_value));
        }

        for (int i = 0; i < cos_values.Length; ++i)
        {
            b = System.Math.Acos(cos_values[i]);
            a = Float.Acos(Float.New(cos_values[i]), 5);
            __printf(string.Format("arccos  cosval={0}, Math={1}, Float={2}", cos_values[i], b, a.db_value));
        }

        a = -Float.unit;
        for (int i = 0; i < 20; ++i)
        {
            __printf(string.Format("arctan tanval={0}, Math={1}, FixedFloat={2}", a.db_value, System.Math.Atan(a.db_value), Float.Atan(a, 5).db_value));
            a += Float.New(0.1);
        }

        a = Float.unit;
        for (int i = 0; i < 19; ++i)
        {
            __printf(string.Format("arctan tanval={0}, Math={1}, FixedFloat={2}", a.db_value, System.Math.Atan(a.db_value), Float.Atan(a, 5).db_value));
            a += Float.New(0.5);
        }

        a = Float.New(10);
        for (int i = 0; i < 19; ++i)
        {
            __printf(string.Format("arctan tanval={0}, Math={1}, FixedFloat={2}", a.db_value, System.Math.Atan(a.db_value), Float.Atan(a, 5).db_value));
            a += Float.New(5);
        }

        a = Float.New(100);
        for (int i = 0; i < 19; ++i)
        {
            __printf(string.Format("arctan tanval={0}, Math={1}, FixedFloat={2}", a.db_value, System.Math.Atan(a.db_value), Float.Atan(a, 5).db_value));
            a += Float.New(100);
        }


        int count = 10000;
        b = 0.707;
        a = Float.New(b);
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            System.Math.Asin(b);
        }
        timer.Stop();
        e = timer.ElapsedMilliseconds;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            Float.Asin(a, 5);
        }
        timer.Stop();
        f = timer.ElapsedMilliseconds;
        __printf(string.Format("arcsin performance: count={0}, Math={1}, FixedFloat={2}", count, e, f));

        b = 0.707;
        a = Float.New(b);
        count = 10000;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            System.Math.Acos(b);
        }
        timer.Stop();
        e = timer.ElapsedMilliseconds;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            Float.Acos(a, 5);
        }
        timer.Stop();
        f = timer.ElapsedMilliseconds;
        __printf(string.Format("arccos performance: count={0}, Math={1}, FixedFloat={2}", count, e, f));


        // 从0 - pi/4
        b = 0.675;
        a.db_value = b;
        count = 10000;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            Float.Atan(a, 5);
        }
        timer.Stop();
        __printf(string.Format("arctan performance: count={0}, | tanval | < 1, cost={1}", count, timer.ElapsedMilliseconds));

        b = 1.536;
        a.db_value = b;
        count = 10000;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            Float.Atan(a, 5);
        }
        timer.Stop();
        __printf(string.Format("arctan performance: count={0}, tanval > 1 and tanval < 10, cost={1}", count, timer.ElapsedMilliseconds));

        b = 20;
        a.db_value = b;
        count = 10000;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            Float.Atan(a, 5);
        }
        timer.Stop();
        __printf(string.Format("arctan performance: count={0}, tanval > 10 and tanval < 100, cost={1}", count, timer.ElapsedMilliseconds));


        b = 200;
        a.db_value = b;
        count = 10000;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            Float.Atan(a, 5);
        }
        timer.Stop();
        __printf(string.Format("arctan performance: count={0}, tanval > 100, cost={1}", count, timer.ElapsedMilliseconds));
    }

    private void __test_normal_function()
    {
        Float a = Float.zero;
        Float b = Float.zero;
        Float c = Float.zero;
        a.db_value = 0;
        // abs 测试
        __printf(string.Format("abs input={0}, output={1}", a.db_value, Float.Abs(a).db_value));
        a.db_value = 0.12345;
        __printf(string.Format("abs input={0}, output={1}", a.db_value, Float.Abs(a).db_value));
        a.db_value = 234;
        __printf(string.Format("abs input={0}, output={1}", a.db_value, Float.Abs(a).db_value));
        a.db_value = 123.456;
        __printf(string.Format("abs input={0}, output={1}", a.db_value, Float.Abs(a).db_value));
        a.db_value = -0.12345;
        __printf(string.Format("abs input={0}, output={1}", a.db_value, Float.Abs(a).db_value));
        a.db_value = -234;
        __printf(string.Format("abs input={0}, output={1}", a.db_value, Float.Abs(a).db_value));
        a.db_value = -123.456;
        __printf(string.Format("abs input={0}, output={1}", a.db_value, Float.Abs(a).db_value));
        // floor 测试
        a.db_value = -123.456;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Floor(a).db_value));
        a.db_value = 123.456;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Floor(a).db_value));
        a.db_value = 0.12345;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Floor(a).db_value));
        a.db_value = -0.12345;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Floor(a).db_value));
        a.db_value = 0;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Floor(a).db_value));
        // ceil 测试
        a.db_value = -123.456;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Ceil(a).db_value));
        a.db_value = 123.456;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Ceil(a).db_value));
        a.db_value = 0.12345;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Ceil(a).db_value));
        a.db_value = -0.12345;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Ceil(a).db_value));
        a.db_value = 0;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Ceil(a).db_value));
        // frac 测试
        a.db_value = -123.456;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Frac(a).db_value));
        a.db_value = 123.456;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Frac(a).db_value));
        a.db_value = 0.12345;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Frac(a).db_value));
        a.db_value = -0.12345;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Frac(a).db_value));
        a.db_value = 0;
        __printf(string.Format("floor input={0}, output={1}", a.db_value, Float.Frac(a).db_value));
        // lerp测试
        Float t = Float.zero;
        a.db_value = -2.4;
        b.db_value = 2.4;
        t.db_value = 0.5;
        c = Float.Lerp(a, b, t);
        __printf(string.Format("Lerp from={0}, to={1}, t={2}, result={3}", a.db_value, b.db_value, t.db_value, c.db_value));
        a.db_value = 1.2;
        b.db_value = 2.4;
        t.db_value = 0.3;
        c = Float.Lerp(a, b, t);
        __printf(string.Format("Lerp from={0}, to={1}, t={2}, result={3}", a.db_value, b.db_value, t.db_value, c.db_value));
        a.db_value = -2.4;
        b.db_value = 2.4;
        t.db_value = 0.5;
        c = Float.Lerp(a, b, t);
        __printf(string.Format("Lerp from={0}, to={1}, t={2}, result={3}", a.db_value, b.db_value, t.db_value, c.db_value));
        a.db_value = -1.2;
        b.db_value = 0;
        t.db_value = 0.5;
        c = Float.Lerp(a, b, t);
        __printf(string.Format("Lerp from={0}, to={1}, t={2}, result={3}", a.db_value, b.db_value, t.db_value, c.db_value));

        // clamp测试
        a.db_value = 1.2;
        b.db_value = 0.35;
        t.db_value = 0.34;
        c = Float.Clamp(t, a, b);
        __printf(string.Format("Clamp high={0}, low={1}, input={2}, output={3}", a.db_value, b.db_value, t.db_value, c.db_value));
        a.db_value = 1.2;
        b.db_value = 0.35;
        t.db_value = 1.21;
        c = Float.Clamp(t, a, b);
        __printf(string.Format("Clamp high={0}, low={1}, input={2}, output={3}", a.db_value, b.db_value, t.db_value, c.db_value));
        a.db_value = -0.5;
        b.db_value = -1.5;
        t.db_value = -2;
        c = Float.Clamp(t, a, b);
        __printf(string.Format("Clamp high={0}, low={1}, input={2}, output={3}", a.db_value, b.db_value, t.db_value, c.db_value));

        // performance test
        int count = 1000000;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            b = Float.Abs(a);
        }
        timer.Stop();
        __printf(string.Format("abs performance: count={0}, cost={1}", count, timer.ElapsedMilliseconds));

        count = 1000000;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            b = Float.Floor(a);
        }
        timer.Stop();
        __printf(string.Format("floor performance: count={0}, cost={1}", count, timer.ElapsedMilliseconds));

        count = 1000000;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            b = Float.Ceil(a);
        }
        timer.Stop();
        __printf(string.Format("ceil performance: count={0}, cost={1}", count, timer.ElapsedMilliseconds));

        count = 1000000;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            b = Float.Frac(a);
        }
        timer.Stop();
        __printf(string.Format("frac performance: count={0}, cost={1}", count, timer.ElapsedMilliseconds));

        count = 1000000;
        t.db_value = 0.5;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            b = Float.Lerp(a, c, t);
        }
        timer.Stop();
        __printf(string.Format("lerp performance: count={0}, cost={1}", count, timer.ElapsedMilliseconds));

        count = 1000000;
        t.db_value = 0.5;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; ++i)
        {
            b = Float.Clamp(a, c, t);
        }
        timer.Stop();
        __printf(string.Format("clamp performance: count={0}, cost={1}", count, timer.ElapsedMilliseconds));
    }

    private void __test_mathematical_function()
    {
        Float a = Float.zero;
        Float b = Float.zero;
        Float c = Float.zero;
        double d = 0;
        double e = 0;
        long f = 0;
        long g = 0;

        ////sqrt
        d = 123456.789;
        a = Float.New(d);
        b = Float.Sqrt(a);
        __printf(string.Format("sqrt input={0}, Math={1}, FixedPoint={2}", d, Math.Sqrt(d), b.db_value));
        d = 0.123;
        a = Float.New(d);
        b = Float.Sqrt(a);
        __printf(string.Format("sqrt input={0}, Math={1}, FixedPoint={2}", d, Math.Sqrt(d), b.db_value));

        ////exp
        d = -12.5;
        a = Float.New(d);
        while (a < Float.New(13))
        {
            __printf(string.Format("Exp input={0}, Math={1}, FixedPoint={2}", d, Math.Exp(d), Float.Exp(a, 5).db_value));
            d += 0.2;
            a.db_value = d;
        }

        ////通用的pow x和y 在0-1之间的话会变小丢失精度(这里还有指数相加的问题)
        d = Float.__E.db_value;
        e = 12;
        a = Float.__E;
        b = Float.New(e);
        c = Float.Pow(a, b);
        __printf(string.Format("Pow input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Pow(d, e), c.db_value));

        d = Float.__E.db_value;
        e = -12;
        a = Float.__E;
        b = Float.New(e);
        c = Float.Pow(a, b);
        __printf(string.Format("Pow input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Pow(d, e), c.db_value));

        d = 0.34;
        e = 12;
        a.db_value = d;
        b.db_value = e;
        c = Float.Pow(a, b);
        __printf(string.Format("Pow input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Pow(d, e), c.db_value));

        d = 0.34;
        e = -12;
        a.db_value = d;
        b.db_value = e;
        c = Float.Pow(a, b);
        __printf(string.Format("Pow input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Pow(d, e), c.db_value));

        d = 12;
        e = 0.34;
        a.db_value = d;
        b.db_value = e;
        c = Float.Pow(a, b);
        __printf(string.Format("Pow input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Pow(d, e), c.db_value));

        d = 12;
        e = -0.34;
        a.db_value = d;
        b.db_value = e;
        c = Float.Pow(a, b);
        __printf(string.Format("Pow input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Pow(d, e), c.db_value));

        ////以底数为e的ln
        d = Float.__E.db_value;
        a = Float.__E;
        b = Float.LogE(a, 30);
        __printf(string.Format("Log(e, x) input={0}, Math={1}, FixedPoint={2}", d, Math.Log(d), b.db_value));
        d = 1 / Float.__E.db_value;
        a = 1 / Float.__E;
        b = Float.LogE(a, 30);
        __printf(string.Format("Log(e, x) input={0}, Math={1}, FixedPoint={2}", d, Math.Log(d), b.db_value));
        d = 1234.567;
        a.db_value = d;
        b = Float.LogE(a, 30);
        __printf(string.Format("Log(e, x) input={0}, Math={1}, FixedPoint={2}", d, Math.Log(d), b.db_value));
        d = 0.1234;
        a.db_value = d;
        b = Float.LogE(a, 30);
        __printf(string.Format("Log(e, x) input={0}, Math={1}, FixedPoint={2}", d, Math.Log(d), b.db_value));

        ////以底数为x的log
        d = 0.3;
        e = 12.3;
        a.db_value = d;
        b.db_value = e;
        c = Float.Log(a, b, 30);
        __printf(string.Format("Log(x, y) input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Log(e, d), c.db_value));
        d = 4;
        e = 1234.3;
        a.db_value = d;
        b.db_value = e;
        c = Float.Log(a, b, 30);
        __printf(string.Format("Log(x, y) input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Log(e, d), c.db_value));
        d = 12.3;
        e = 0.3;
        a.db_value = d;
        b.db_value = e;
        c = Float.Log(a, b, 30);
        __printf(string.Format("Log(x, y) input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Log(e, d), c.db_value));
        d = 1234.3;
        e = 4;
        a.db_value = d;
        b.db_value = e;
        c = Float.Log(a, b, 30);
        __printf(string.Format("Log(x, y) input={0} and {1}, Math={2}, FixedPoint={3}", d, e, Math.Log(e, d), c.db_value));

        ////以底数为10的log
        d = 1234.567;
        a.db_value = d;
        b = Float.Log10(a, 30);
        __printf(string.Format("Log(10, x) input={0}, Math={1}, FixedPoint={2}", d, Math.Log(d, 10), b.db_value));
        d = 0.01234;
        a.db_value = d;
        b = Float.Log10(a, 30);
        __printf(string.Format("Log(10, x) input={0}, Math={1}, FixedPoint={2}", d, Math.Log(d, 10), b.db_value));

        // exp performance
        int count = 10000;
        d = 2.34;
        a.db_value = 2.34;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Math.Exp(d);
        }
        timer.Stop();
        f = timer.ElapsedMilliseconds;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.Exp(a, 5);
        }

        timer.Stop();
        g = timer.ElapsedMilliseconds;
        __printf(string.Format("exp performance! count={0} Math Cost={1} FixedFloat cost={2}", count, f, g));

        count = 10000;
        d = 2.34;
        e = 4.23;
        a.db_value = 2.34;
        b.db_value = 4.23;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Math.Pow(d, e);
        }
        timer.Stop();
        f = timer.ElapsedMilliseconds;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.Pow(a, b);
        }

        timer.Stop();
        g = timer.ElapsedMilliseconds;
        __printf(string.Format("pow performance! count={0} Math Cost={1} FixedFloat cost={2}", count, f, g));

        count = 10000;
        d = 2.34;
        a.db_value = 2.34;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Math.Log(d);
        }
        timer.Stop();
        f = timer.ElapsedMilliseconds;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.LogE(a, 30);
        }

        timer.Stop();
        g = timer.ElapsedMilliseconds;
        __printf(string.Format("LogE performance! count={0} Math Cost={1} FixedFloat cost={2}", count, f, g));

        count = 10000;
        d = 2.34;
        a.db_value = 2.34;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Math.Log10(d);
        }
        timer.Stop();
        f = timer.ElapsedMilliseconds;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.Log10(a, 30);
        }

        timer.Stop();
        g = timer.ElapsedMilliseconds;
        __printf(string.Format("Log10 performance! count={0} Math Cost={1} FixedFloat cost={2}", count, f, g));

        count = 10000;
        d = 2.34;
        e = 4.23;
        a.db_value = 2.34;
        b.db_value = 4.23;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Math.Log(e, d);
        }
        timer.Stop();
        f = timer.ElapsedMilliseconds;
        timer.Reset();
        timer.Start();
        for (int i = 0; i < count; i++)
        {
            Float.Log(a, b, 30);
        }

        timer.Stop();
        g = timer.ElapsedMilliseconds;
        __printf(string.Format("Log performance! count={0} Math Cost={1} FixedFloat cost={2}", count, f, g));
    }

    public void LogToFile(string path)
    {
        File.WriteAllText(path, log);
    }

    private void __printf(string msg)
    {
        log += msg + "\n";
    }
}
