// A stand-in for the Unity engine, which cannot run here: materials, the line renderer (it keeps its
// points; nothing is drawn) and events, with only what the scripts, the example and the tests call.
namespace UnityEngine {
	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object {
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2 (1f, 1f);
	}

	public class LineRenderer : Component {
		Vector3[] positions = new Vector3[0];
		public bool useWorldSpace = true, receiveShadows = true;
		public float widthMultiplier = 1f;
		public Material material;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public int numCapVertices;

		// A resize keeps the points that still fit.
		public int numPositions {
			get { return positions.Length; }
			set { System.Array.Resize (ref positions, value); }
		}

		public void SetPosition (int index, Vector3 position) { positions [index] = position; }

		public Vector3 GetPosition (int index) { return positions [index]; }
	}

	public class Canvas : Component {}

	public class HideInInspector : System.Attribute {}

	namespace Rendering {
		public enum ShadowCastingMode { Off, On }
	}

	namespace Events {
		public delegate void UnityAction ();

		// Listeners run in the order added, once for each time they were added.
		public class UnityEvent {
			UnityAction listeners;

			public void AddListener (UnityAction call) { listeners += call; }

			public void Invoke () { listeners?.Invoke (); }
		}
	}
}
