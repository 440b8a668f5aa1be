// Stand-in for the engine's Quaternion: real rotation math with the engine's conventions (Euler order Z, X, Y).
using System;

namespace UnityEngine {
	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Hamilton product: the result applies b first, then a.
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// q * v * q^-1 for a unit quaternion.
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static float Dot(Quaternion a, Quaternion b) {
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		// angle in degrees; a zero axis gives identity.
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude == 0f) return identity;
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		// Degrees, applied Z first, then X, then Y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler) {
			return Euler(euler.x, euler.y, euler.z);
		}

		// Reads back the Euler convention, each angle in [0, 360).
		public Vector3 eulerAngles {
			get {
				double[,] m = ToMatrix(this);
				double cx = Math.Sqrt(m[0, 2] * m[0, 2] + m[2, 2] * m[2, 2]);
				double ex = Math.Atan2(-m[1, 2], cx);
				double ey, ez;
				if (cx > 1e-4) {
					ey = Math.Atan2(m[0, 2], m[2, 2]);
					ez = Math.Atan2(m[1, 0], m[1, 1]);
				} else {
					ez = 0.0;
					ey = Math.Atan2(-m[2, 0], m[0, 0]);
				}
				return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
			}
		}

		// Rotation that turns +Z to forward and +Y as close to upwards as possible; a zero forward gives identity.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 zAxis = forward.normalized;
			if (zAxis.sqrMagnitude == 0f) return identity;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis).normalized;
			// forward parallel to upwards: no unique answer, take the shortest turn from +Z.
			if (xAxis.sqrMagnitude == 0f) return FromToRotation(Vector3.forward, zAxis);
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			return FromAxes(xAxis, yAxis, zAxis);
		}

		public static Quaternion LookRotation(Vector3 forward) {
			return LookRotation(forward, Vector3.up);
		}

		public void SetLookRotation(Vector3 view) {
			this = LookRotation(view, Vector3.up);
		}

		public static Quaternion Inverse(Quaternion q) {
			float n = Dot(q, q);
			if (n == 0f) return q;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		// Angle in degrees (0..180) of the turn from a to b: twice the half-angle of Inverse(a) * b,
		// read from its axis part's length and |w| so that tiny turns stay accurate.
		public static float Angle(Quaternion a, Quaternion b) {
			Quaternion turn = Inverse(a) * b;
			double axisLength = Math.Sqrt((double)turn.x * turn.x + (double)turn.y * turn.y + (double)turn.z * turn.z);
			return (float)(2.0 * Math.Atan2(axisLength, Math.Abs((double)turn.w)) * 180.0 / Math.PI);
		}

		// t is clamped to 0..1; goes the short way round.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			return SlerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
			double dot = Dot(a, b);
			if (dot < 0.0) {
				dot = -dot;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			double wa, wb;
			if (dot > 0.9995) {
				wa = 1.0 - t;
				wb = t;
			} else {
				double theta = Math.Acos(dot);
				double sin = Math.Sin(theta);
				wa = Math.Sin((1.0 - t) * theta) / sin;
				wb = Math.Sin(t * theta) / sin;
			}
			Quaternion r = new Quaternion(
				(float)(wa * a.x + wb * b.x),
				(float)(wa * a.y + wb * b.y),
				(float)(wa * a.z + wb * b.z),
				(float)(wa * a.w + wb * b.w));
			return Normalized(r);
		}

		// Turns from towards to by at most maxDegreesDelta degrees (the callers' steps are never
		// negative): to itself when it is that close, else the matching part of the way along Slerp.
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = Angle(from, to);
			if (angle <= maxDegreesDelta) return to;
			return Slerp(from, to, maxDegreesDelta / angle);
		}

		// Shortest rotation turning fromDirection onto toDirection.
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
			Vector3 a = fromDirection.normalized;
			Vector3 b = toDirection.normalized;
			if (a.sqrMagnitude == 0f || b.sqrMagnitude == 0f) return identity;
			float d = Vector3.Dot(a, b);
			if (d >= 1f - 1e-6f) return identity;
			if (d <= -1f + 1e-6f) {
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalized(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		static Quaternion Normalized(Quaternion q) {
			float n = Mathf.Sqrt(Dot(q, q));
			if (n < 1e-12f) return identity;
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		static float WrapDegrees(double radians) {
			double deg = radians * 180.0 / Math.PI;
			deg %= 360.0;
			if (deg < 0.0) deg += 360.0;
			float f = (float)deg;
			if (f >= 360f || f == 0f) f = 0f;
			return f;
		}

		// 3x3 rotation matrix [row, col] for column vectors.
		static double[,] ToMatrix(Quaternion q) {
			double n = (double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w;
			double s = n > 0.0 ? 2.0 / n : 0.0;
			double x = q.x, y = q.y, z = q.z, w = q.w;
			return new double[,] {
				{ 1.0 - s * (y * y + z * z), s * (x * y - w * z), s * (x * z + w * y) },
				{ s * (x * y + w * z), 1.0 - s * (x * x + z * z), s * (y * z - w * x) },
				{ s * (x * z - w * y), s * (y * z + w * x), 1.0 - s * (x * x + y * y) }
			};
		}

		// Rotation whose matrix has the given orthonormal axes as columns.
		static Quaternion FromAxes(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis) {
			double m00 = xAxis.x, m10 = xAxis.y, m20 = xAxis.z;
			double m01 = yAxis.x, m11 = yAxis.y, m21 = yAxis.z;
			double m02 = zAxis.x, m12 = zAxis.y, m22 = zAxis.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (trace > 0.0) {
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			} else if (m00 > m11 && m00 > m22) {
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			} else if (m11 > m22) {
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			} else {
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			return Normalized(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
		}
	}
}
