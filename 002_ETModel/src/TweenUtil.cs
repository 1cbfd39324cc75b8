using System;

namespace ETModel
{
	/// <summary>
	/// The curves of AnimationType (after easings.net): each maps value, the progress from 0 to 1,
	/// to a point from start to end. Spring, Punch, Clerp and PingPong follow the classic tween
	/// curves of those names: Punch and PingPong come back to start, Clerp runs the short way
	/// round an angle in degrees. Sin rises from start to end and back (end at half way). The
	/// battle's own kinds: HitBackSpeed slows down like a push that runs out, HitFly and Line run
	/// at an even pace (a flight's height is added apart), Adsorb pulls at an even pace.
	/// FallParabola drops like a free fall from rest; ShakeParabola swings out to end and back.
	/// </summary>
	public static class TweenUtil
	{
		private const float PI = (float)Math.PI;
		private const float C1 = 1.70158f;
		private const float C2 = C1 * 1.525f;
		private const float C3 = C1 + 1f;

		public static Func<float, float, float, float> Get(AnimationType type)
		{
			switch (type)
			{
				case AnimationType.Spring: return Spring;
				case AnimationType.InBack: return (s, e, v) => Lerp(s, e, C3 * v * v * v - C1 * v * v);
				case AnimationType.OutBack: return (s, e, v) => Lerp(s, e, 1 + C3 * Pow(v - 1, 3) + C1 * Pow(v - 1, 2));
				case AnimationType.InOutBack:
					return (s, e, v) => Lerp(s, e, v < 0.5f
						? Pow(2 * v, 2) * ((C2 + 1) * 2 * v - C2) / 2
						: (Pow(2 * v - 2, 2) * ((C2 + 1) * (v * 2 - 2) + C2) + 2) / 2);
				case AnimationType.InQuad: return (s, e, v) => Lerp(s, e, In(v, 2));
				case AnimationType.OutQuad: return (s, e, v) => Lerp(s, e, Out(v, 2));
				case AnimationType.InOutQuad: return (s, e, v) => Lerp(s, e, InOut(v, 2));
				case AnimationType.InCubic: return (s, e, v) => Lerp(s, e, In(v, 3));
				case AnimationType.OutCubic: return (s, e, v) => Lerp(s, e, Out(v, 3));
				case AnimationType.InOutCubic: return (s, e, v) => Lerp(s, e, InOut(v, 3));
				case AnimationType.InQuart: return InQuart;
				case AnimationType.OutQuart: return (s, e, v) => Lerp(s, e, Out(v, 4));
				case AnimationType.InOutQuart: return (s, e, v) => Lerp(s, e, InOut(v, 4));
				case AnimationType.InQuint: return (s, e, v) => Lerp(s, e, In(v, 5));
				case AnimationType.OutQuint: return (s, e, v) => Lerp(s, e, Out(v, 5));
				case AnimationType.InOutQuint: return (s, e, v) => Lerp(s, e, InOut(v, 5));
				case AnimationType.InSine: return (s, e, v) => Lerp(s, e, 1 - (float)Math.Cos(v * PI / 2));
				case AnimationType.OutSine: return (s, e, v) => Lerp(s, e, (float)Math.Sin(v * PI / 2));
				case AnimationType.InOutSine: return (s, e, v) => Lerp(s, e, -((float)Math.Cos(PI * v) - 1) / 2);
				case AnimationType.InExpo: return (s, e, v) => Lerp(s, e, v <= 0 ? 0 : Pow(2, 10 * v - 10));
				case AnimationType.OutExpo: return (s, e, v) => Lerp(s, e, v >= 1 ? 1 : 1 - Pow(2, -10 * v));
				case AnimationType.InOutExpo:
					return (s, e, v) => Lerp(s, e, v <= 0 ? 0 : v >= 1 ? 1 : v < 0.5f ? Pow(2, 20 * v - 10) / 2 : (2 - Pow(2, -20 * v + 10)) / 2);
				case AnimationType.InCirc: return (s, e, v) => Lerp(s, e, 1 - Sqrt(1 - v * v));
				case AnimationType.OutCirc: return (s, e, v) => Lerp(s, e, Sqrt(1 - Pow(v - 1, 2)));
				case AnimationType.InOutCirc:
					return (s, e, v) => Lerp(s, e, v < 0.5f ? (1 - Sqrt(1 - Pow(2 * v, 2))) / 2 : (Sqrt(1 - Pow(-2 * v + 2, 2)) + 1) / 2);
				case AnimationType.InBounce: return (s, e, v) => Lerp(s, e, 1 - OutBounce(1 - v));
				case AnimationType.OutBounce: return (s, e, v) => Lerp(s, e, OutBounce(v));
				case AnimationType.InOutBounce:
					return (s, e, v) => Lerp(s, e, v < 0.5f ? (1 - OutBounce(1 - 2 * v)) / 2 : (1 + OutBounce(2 * v - 1)) / 2);
				case AnimationType.InElastic:
					return (s, e, v) => Lerp(s, e, v <= 0 ? 0 : v >= 1 ? 1 : -Pow(2, 10 * v - 10) * (float)Math.Sin((v * 10 - 10.75f) * 2 * PI / 3));
				case AnimationType.OutElastic:
					return (s, e, v) => Lerp(s, e, v <= 0 ? 0 : v >= 1 ? 1 : Pow(2, -10 * v) * (float)Math.Sin((v * 10 - 0.75f) * 2 * PI / 3) + 1);
				case AnimationType.InOutElastic:
					return (s, e, v) => Lerp(s, e, v <= 0 ? 0 : v >= 1 ? 1 : v < 0.5f
						? -(Pow(2, 20 * v - 10) * (float)Math.Sin((20 * v - 11.125f) * 2 * PI / 4.5f)) / 2
						: Pow(2, -20 * v + 10) * (float)Math.Sin((20 * v - 11.125f) * 2 * PI / 4.5f) / 2 + 1);
				case AnimationType.Punch: return Punch;
				case AnimationType.FallParabola: return (s, e, v) => Lerp(s, e, v * v);
				case AnimationType.ShakeParabola: return (s, e, v) => Lerp(s, e, 4 * v * (1 - v));
				case AnimationType.Clerp: return Clerp;
				case AnimationType.PingPong: return (s, e, v) => Lerp(s, e, 1 - Math.Abs(2 * v - 1));
				case AnimationType.Sin: return Sin;
				case AnimationType.HitBackSpeed: return (s, e, v) => Lerp(s, e, Out(v, 2));
				default: return Linear;
			}
		}

		public static float Linear(float start, float end, float value)
		{
			return Lerp(start, end, value);
		}

		public static float InQuart(float start, float end, float value)
		{
			return Lerp(start, end, In(value, 4));
		}

		public static float Sin(float start, float end, float value)
		{
			return Lerp(start, end, (float)Math.Sin(value * PI));
		}

		private static float Spring(float start, float end, float value)
		{
			value = Math.Clamp(value, 0f, 1f);
			value = ((float)Math.Sin(value * PI * (0.2f + 2.5f * value * value * value)) * Pow(1f - value, 2.2f) + value) * (1f + 1.2f * (1f - value));
			return Lerp(start, end, value);
		}

		/// <summary>
		/// A blow: starts and ends at start, swinging about it with the size of end - start and
		/// dying out.
		/// </summary>
		private static float Punch(float start, float end, float value)
		{
			if (value <= 0 || value >= 1)
			{
				return start;
			}
			const float period = 0.3f;
			return start + (end - start) * Pow(2, -10 * value) * (float)Math.Sin(value * 2 * PI / period);
		}

		private static float Clerp(float start, float end, float value)
		{
			const float max = 360f;
			const float half = 180f;
			if (end - start < -half)
			{
				return start + (max - start + end) * value;
			}
			if (end - start > half)
			{
				return start - (max - end + start) * value;
			}
			return Lerp(start, end, value);
		}

		private static float OutBounce(float x)
		{
			const float n1 = 7.5625f;
			const float d1 = 2.75f;
			if (x < 1 / d1)
			{
				return n1 * x * x;
			}
			if (x < 2 / d1)
			{
				x -= 1.5f / d1;
				return n1 * x * x + 0.75f;
			}
			if (x < 2.5f / d1)
			{
				x -= 2.25f / d1;
				return n1 * x * x + 0.9375f;
			}
			x -= 2.625f / d1;
			return n1 * x * x + 0.984375f;
		}

		private static float In(float x, int power) => Pow(x, power);

		private static float Out(float x, int power) => 1 - Pow(1 - x, power);

		private static float InOut(float x, int power) => x < 0.5f ? Pow(2, power - 1) * Pow(x, power) : 1 - Pow(-2 * x + 2, power) / 2;

		private static float Pow(float x, float power) => (float)Math.Pow(x, power);

		private static float Sqrt(float x) => (float)Math.Sqrt(x);

		private static float Lerp(float start, float end, float value) => start + (end - start) * value;
	}
}
