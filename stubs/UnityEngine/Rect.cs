// Stand-in for the engine's Rect: an x, y, width, height rectangle (used for GUI and screen areas).
using System.Globalization;

namespace UnityEngine {
	public struct Rect {
		float _x;
		float _y;
		float _width;
		float _height;

		public Rect(float x, float y, float width, float height) {
			_x = x;
			_y = y;
			_width = width;
			_height = height;
		}

		public float x { get { return _x; } set { _x = value; } }
		public float y { get { return _y; } set { _y = value; } }
		public float width { get { return _width; } set { _width = value; } }
		public float height { get { return _height; } set { _height = value; } }

		// Setting a min edge keeps the opposite edge where it was.
		public float xMin { get { return _x; } set { float oldXMax = xMax; _x = value; _width = oldXMax - _x; } }
		public float yMin { get { return _y; } set { float oldYMax = yMax; _y = value; _height = oldYMax - _y; } }
		public float xMax { get { return _x + _width; } set { _width = value - _x; } }
		public float yMax { get { return _y + _height; } set { _height = value - _y; } }

		public Vector2 center { get { return new Vector2(x + _width / 2f, y + _height / 2f); } }

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
