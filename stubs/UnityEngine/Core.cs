// A stand-in for the Unity engine, which cannot run here: vectors, input, time, random and camera,
// with only what the scripts, the example and the tests call.
#pragma warning disable 660, 661
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0f, 0f); } }
		public float magnitude { get { return (float)System.Math.Sqrt (x * x + y * y); } }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
		public static Vector2 operator * (float d, Vector2 a) { return a * d; }

		// Both conversions stand here, so a call that takes either kind of vector is never ambiguous.
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0f); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }

		public static float Distance (Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 Lerp (Vector2 a, Vector2 b, float t) { return LerpUnclamped (a, b, System.Math.Clamp (t, 0f, 1f)); }
		public static Vector2 LerpUnclamped (Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }

		public static Vector2 ClampMagnitude (Vector2 vector, float maxLength)
		{
			float length = vector.magnitude;
			return length > maxLength ? vector * (maxLength / length) : vector;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
	}

	public static class Input {
		static bool held, released;
		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton (int button) { return button == 0 && held; }

		// True only in the frame in which the left button is let go.
		public static bool GetMouseButtonUp (int button) { return button == 0 && released; }

		// The host's call before each frame: where the mouse is and whether the left button is held.
		public static void setMouse (Vector3 position, bool leftHeld)
		{
			released = held && !leftHeld;
			held = leftHeld;
			mousePosition = position;
		}
	}

	public static class Time {
		public static float timeScale = 1f;
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public class Camera : Component {
		public float nearClipPlane;

		// One world unit per screen pixel, offset by where the camera stands.
		public Vector3 ScreenToWorldPoint (Vector3 position) { return position + transform.position; }
	}
}
