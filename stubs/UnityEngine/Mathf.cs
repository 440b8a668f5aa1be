// Stand-in for the engine's Mathf: float math helpers with the engine's documented behaviour.
using System;

namespace UnityEngine {
	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max) {
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		// Halfway values go to the even number, as documented for the engine.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		// 1 for zero and positive values, -1 for negative ones.
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		// t is clamped to 0..1.
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		// Shortest turn from current to target in degrees, in -180..180.
		public static float DeltaAngle(float current, float target) {
			float turn = (target - current) % 360f;
			if (turn > 180f) return turn - 360f;
			if (turn < -180f) return turn + 360f;
			return turn;
		}

		// Like Lerp but goes the short way around 360 degrees; the result is not wrapped.
		public static float LerpAngle(float a, float b, float t) {
			return a + DeltaAngle(a, b) * Clamp01(t);
		}

		// Eases from one value to the other, slow at both ends; t is clamped to 0..1.
		public static float SmoothStep(float from, float to, float t) {
			t = Clamp01(t);
			return from + (to - from) * t * t * (3f - 2f * t);
		}

		// Moves current towards target over this frame (Time.deltaTime) as a critically damped spring
		// of rate k = 2 / smoothTime, solved exactly: with the offset x0 from target and the velocity
		// v0, x = (x0 + (v0 + k x0) t) e^(-kt). It never passes target: a step that would ends on
		// target, at rest.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			double k = 2.0 / smoothTime;
			double t = Time.deltaTime;
			double x0 = current - target;
			double pull = currentVelocity + k * x0;
			double decay = Math.Exp(-k * t);
			double x = (x0 + pull * t) * decay;
			if (x0 * x < 0.0) {
				currentVelocity = 0f;
				return target;
			}
			currentVelocity = (float)((currentVelocity - k * pull * t) * decay);
			return target + (float)x;
		}
	}
}
