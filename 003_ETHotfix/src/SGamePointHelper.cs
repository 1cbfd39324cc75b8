/*
 * Pointer targets on a 0..1 track. BaseSGamePoint holds a target zone, as a centre and half-width,
 * and scores how close a value lands to it. Subclasses map the track onto a straight line or an
 * arc to give screen positions. Create finds the subclass named SGamePoint_{type} by reflection,
 * falls back to the base class with an error log when no such type exists, and then calls Init
 * with the config data.
 */
namespace ETHotfix
{
    using System;
    using ETModel;
    using UnityEngine;

    /// <summary>
    /// 正常指针
    /// </summary>
    public class BaseSGamePoint
    {
        public float MainCenter;
        public float MainDist;

        protected virtual void Init(DData data)
        {
            // The dist value is given in hundredths, so 10 becomes a half-width of 0.1.
            float dist = data.QueryFloat("dist") / 100;
            float center;//中心点
            if (data.ContainsKey("seed"))
            {
                var seed = RandomX.Get(data.QueryLong("seed"));
                // A seed makes the centre repeatable: 0.1 plus seed.Next(80) hundredths.
                center = 0.1f + seed.Next(80) / 100f;
            }
            else
            {
                center = data.QueryFloat("center");
            }
            // Clamping to [dist, 1 - dist] keeps the whole zone inside 0..1. With dist 0.15, a
            // centre of 0.1 moves to 0.15.
            center = Mathf.Clamp(center, dist, 1 - dist);
            this.MainCenter = center;
            this.MainDist = dist;
        }
        public virtual bool IsMatch(float value)
        {
            return Mathf.Abs(value - this.MainCenter) <= this.MainDist;
        }
        /// <summary>
        /// 得分
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual int GetScore(float value)
        {
            // Inside the zone the score falls linearly from 100 at the centre to 0 at the edge,
            // truncated to an int. Within 0.0025 of the centre it is a flat 100. For example,
            // centre 0.5, MainDist 0.1 and value 0.55 give (1 - 0.05 / 0.1) × 100 = 50. With
            // MainDist 0, only the exact centre matches, and it returns 100 before any division.
            float dist = Mathf.Abs(value - this.MainCenter);
            if (dist <= MainDist)
            {
                if (dist <= 0.0025f) return 100;
                return (int)((1f - dist / MainDist) * 100);
            }
            return 0;
        }

        public virtual Vector2 GetCenter()
        {
            return GetPoint(this.MainCenter);
        }
        /// <summary>
        /// The base versions put every point at the origin, return a fixed -90 direction and a zero
        /// width. The line and circle subclasses override them.
        /// </summary>
        public virtual Vector2 GetPoint(float percent)
        {
            return Vector2.zero;
        }
        public virtual float GetDirection(Vector2 pos)
        {
            return -90;
        }
        public virtual float GetDistWidth(float percent)
        {
            return 0;
        }

        public static BaseSGamePoint Create(SGamePointType pointType, DData data)
        {
            Type type = null;
            if (pointType != SGamePointType.None)
            {
                // The name must match exactly; for example, Line resolves to
                // ETHotfix.SGamePoint_Line. Without an assembly-qualified name, Type.GetType
                // searches only the calling assembly and mscorlib.
                var name = $"{nameof(ETHotfix)}.SGamePoint_{pointType}";
                type = Type.GetType(name);
                if (type == null)
                {
                    Log.Error("没有实现游戏指针类型: " + name);
                }
            }
            // If the found type does not derive from BaseSGamePoint, the as cast gives null. Init
            // is then skipped and Create returns null.
            var point = type == null ? new BaseSGamePoint() : Activator.CreateInstance(type) as BaseSGamePoint;

            point?.Init(data);

            return point;
        }

    }

    /// <summary>
    /// 直线指针
    /// </summary>
    public class SGamePoint_Line : BaseSGamePoint
    {
        private Vector2 m_StartPoint;
        private float m_Length;

        protected override void Init(DData data)
        {
            base.Init(data);
            m_Length = data.QueryFloat("length");
            if (data.ContainsKey("startPoint"))
            {
                m_StartPoint = data.Query<Vector2>("startPoint");
            }
            else
            {
                m_StartPoint = Vector2.zero;
            }
        }
        /// <summary>
        /// Moves along +x only: start (0, 0), length 400 and percent 0.25 give (100, 0).
        /// </summary>
        public override Vector2 GetPoint(float percent)
        {
            Vector2 pos = m_StartPoint;
            pos.x += percent * m_Length;

            return pos;
        }
        public override float GetDistWidth(float percent)
        {
            return m_Length * percent;
        }
    }

    /// <summary>
    /// 圆形指针
    /// </summary>
    public class SGamePoint_Circle: BaseSGamePoint
    {
        private Vector2 m_Center;
        private float m_Radius;
        private float m_Angle;
        private float m_Length;

        protected override void Init(DData data)
        {
            base.Init(data);
            m_Radius = data.QueryFloat("radius");
            m_Angle = data.QueryFloat("angle");
            // This is the arc length for m_Angle degrees on radius m_Radius: 90 degrees on radius
            // 200 gives about 314.16.
            m_Length = (m_Angle * Mathf.PI * m_Radius) / 180f;
            if (data.ContainsKey("middlePoint"))
            {
                m_Center = data.Query<Vector2>("middlePoint");//中点坐标，不是圆心
                // middlePoint is the top of the arc, so the circle centre sits m_Radius below it.
                m_Center.y -= m_Radius;
            }
            else
            {
                m_Center = Vector2.zero;
            }
        }
        public override Vector2 GetPoint(float percent)
        {
            // Sweeps from 90 + m_Angle/2 degrees at percent 0 down to 90 - m_Angle/2 at percent 1,
            // which runs left to right across the top. Percent 0.5 gives 90 degrees and returns
            // middlePoint itself.
            float angle = 90 + m_Angle * 0.5f - m_Angle * percent;
            angle *= Mathf.PI / 180f;

            Vector2 pos = m_Center;
            pos.x += m_Radius * Mathf.Cos(angle);
            pos.y += m_Radius * Mathf.Sin(angle);

            return pos;
        }
        public override float GetDirection(Vector2 pos)
        {
            return PosUtil.GetDirection(pos, m_Center);
        }
        public override float GetDistWidth(float percent)
        {
            float angle = m_Angle * percent * Mathf.PI / 180;
            // Returns |m_Radius · sin(m_Angle · percent)|: radius 200, angle 60 and percent 0.5
            // give 200 · sin 30° = 100.
            return Mathf.Abs(m_Radius * Mathf.Sin(angle));
        }
    }
}
