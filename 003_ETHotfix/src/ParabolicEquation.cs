/*
 * Represents the downward parabola y = -(x + A)^2 + B with its vertex at (-A, B). GetPos returns
 * the point on it at a given x.
 */
using UnityEngine;

namespace ETHotfix
{
    public class ParabolicEquation
    {
        public float A;
        public float B;

        public ParabolicEquation(float a, float b)
        {
            A = a;
            B = b;
        }

        public Vector2 GetPos(float x)
        {
            return new Vector2(x, -Mathf.Pow(x + A, 2) + B);
        }
    }
}
