/*
 * Evaluates 2D Bézier curves in two ways: a Bernstein sum that uses binomial coefficients from a
 * pooled Pascal row, and recursive linear reduction. It also samples 3D three-point curves around
 * a derived control point.
 */
using System;
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
	public static class BezierUtils
	{
		public static Vector2[] DrawBezierCurves(Vector2[] points, int count, float step)
		{
			var curve = new List<Vector2>();
			float t = 0f;
			// The do-while always yields at least one point. Only t = 0 is produced when count is
			// 1 or less, and step must be positive or the loop never ends. A step of 0.25 gives t
			// values 0, 0.25, 0.5, 0.75 and 1.
			do
			{
				Vector2 point = BezierInterpolationFunc(t, points, count);
				t += step;
				curve.Add(point);
			} while (t <= 1f && count > 1);

			return curve.ToArray();
		}

		public static Vector2 BezierInterpolationFunc(float t, Vector2[] points, int count)
		{
			Vector2 result = default(Vector2);
			float x = 0f;
			float y = 0f;
			int order = count - 1;
			for (int i = 0; i < count; i++)
			{
				long combination = CalcCombinationNumber(order, i);
				// For three points at t = 0.5, the combination-times-weight factors are 0.25, 0.5
				// and 0.25.
				double weight = Math.Pow(1f - t, order - i) * Math.Pow(t, i);
				x += (float)(combination * points[i].x * weight);
				y += (float)(combination * points[i].y * weight);
			}

			result.x = x;
			result.y = y;
			return result;
		}

		public static Vector2 BezierInterpolationFuncEx(float t, Vector2[] points, int count)
		{
			if (points.Length < 1)
			{
				throw new ArgumentOutOfRangeException();
			}

			if (count == 1)
			{
				return points[0];
			}

			// Each pass blends neighbours, filling count - 1 entries, until a single point
			// remains.
			var reduced = new Vector2[count];
			for (int i = 1; i < count; i++)
			{
				reduced[i - 1].x = points[i - 1].x * (1f - t) + points[i].x * t;
				reduced[i - 1].y = points[i - 1].y * (1f - t) + points[i].y * t;
			}

			return BezierInterpolationFuncEx(t, reduced, count - 1);
		}

		public static long CalcCombinationNumber(int n, int k)
		{
			long[] row = Pools.GetArray<long>(n + 1);
			row[0] = 1;
			for (int i = 1; i <= n; i++)
			{
				row[i] = 1;
				// The row is updated right to left so that row[j - 1] still holds the previous
				// row's value. Every cell is written before it is read, so pooled contents never
				// leak in. For n = 3 the row becomes 1 3 3 1.
				for (int j = i - 1; j >= 1; j--)
				{
					row[j] += row[j - 1];
				}

				row[0] = 1;
			}

			long result = row[k];
			Pools.Release(row);
			return result;
		}

		private static Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
		{
			float u = 1f - t;
			float tt = t * t;
			// This is the quadratic form (1-t)²p0 + 2(1-t)t·p1 + t²p2.
			return u * u * p0 + 2f * u * t * p1 + tt * p2;
		}

		public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
		{
			var path = new Vector3[segmentNum];
			for (int i = 1; i <= segmentNum; i++)
			{
				// t starts at 1/segmentNum, so startPoint is excluded and endPoint is included.
				// With 4 segments t takes the values 0.25, 0.5, 0.75 and 1.
				float t = (float)i / segmentNum;
				path[i - 1] = CalculateCubicBezierPoint(t, startPoint, controlPoint, endPoint);
			}

			return path;
		}

		public static Vector3 GetBeizerPos(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, float dist)
		{
			return CalculateCubicBezierPoint(dist, startPoint, controlPoint, endPoint);
		}

		public static Vector3 GetControlPoint(Vector3 startPoint, Vector3 endPoint, float dValue, float forward = 3f)
		{
			Vector3 direction = endPoint - startPoint;
			// The control point is the midpoint raised by dValue along y and pushed forward along
			// z.
			return startPoint + direction * 0.5f + Vector3.up * dValue + Vector3.forward * forward;
		}
	}
}
