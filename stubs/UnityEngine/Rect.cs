// Stand-in for the engine's Rect: an x, y, width, height rectangle (used for GUI and screen areas).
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

		public float x { get { return _x; } }
		public float y { get { return _y; } }
		public float width { get { return _width; } }
		public float height { get { return _height; } }

		public float xMin { get { return _x; } }
		public float yMin { get { return _y; } }
		public float xMax { get { return _x + _width; } }
		public float yMax { get { return _y + _height; } }

		public Vector2 center { get { return new Vector2(x + _width / 2f, y + _height / 2f); } }
	}
}
