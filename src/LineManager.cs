/*
 * Turns a drag with mouse button 0 into a physics line. On the first held frame Update creates a
 * child GameObject. After that it appends points through LineProcess as long as its own linecast
 * toward the pointer is not blocked by a collider outside throughableTags. Time is frozen from the
 * first segment until the button is released. On release, a line that never got a renderer and
 * collider, or is shorter than minimumLineLength, is destroyed; otherwise it gets a Rigidbody2D
 * with mass scaled by length. The drawing field holds the line in progress and is shared by
 * Update, linecast and resetCurrentTouch.
 */
using UnityEngine;


public class LineManager : MonoBehaviour
	{
		public float angularDrag;
		public float linearDrag;
		public string[] throughableTags;
		public string[] ignoreTouchTags;
		public PhysicsMaterial2D physic_material;

		public Material material;
		[HideInInspector]
		public MagnifyController magnifyController;
		[HideInInspector]
		public int lineCount;

		Vector3 lastpoint;
		GameObject drawing;

		bool lineInited;
		bool startpointisIgnore;
		// Line Properties
		public float lineSize = 2f;
		public float linemass = 5f;
		public float gravityScale = 1f;
		/// <summary>
		/// The world length covered by one texture repeat, used both for texture tiling and to
		/// scale a line's mass.
		/// </summary>
		float material_image_length = 100f;


		float minimumLineLength = 50f;
		// Use this for initialization

		void Awake ()
		{
			Texture texture = material.mainTexture;

			if (texture != null) {
				// Keeps the texture's aspect at the line's width: with lineSize 2 and a 64-high,
				// 256-wide texture this gives 2 / 64 * 256 = 8.
				material_image_length = lineSize/ texture.height * texture.width;
			}
		}

		void Start ()
		{
			Transform parent = UniGOFunc.getParent (this.transform, typeof(Canvas));
			magnifyController = FindObjectOfType<MagnifyController> ();
			// With x and y at zero, world points from the mouse can be written straight into the
			// drawing's local-space LineRenderer positions.
			this.transform.position = new Vector3 (0f, 0f, this.transform.position.z);
		}

		// Update is called once per frame
		void Update ()
		{
			// Touch

			if (Input.GetMouseButton (0)) {
				
				Vector3 vct = Input.mousePosition;
				Camera camera = GameObject.Find ("Main Camera").GetComponent<Camera> ();
				// The point is taken at near-clip depth, then z is flattened to 0 so all line
				// points lie in one plane.
				Vector3 vct3 = camera.ScreenToWorldPoint (new Vector3 (vct.x, vct.y, camera.nearClipPlane));
				vct = new Vector3 (vct3.x, vct3.y, 0f);
				if (drawing == null) {
					
					drawing = new GameObject ();
					drawing.transform.position = transform.position;
					drawing.transform.SetParent (transform);
					drawing.name = "(Created)Line-" + Random.Range (1000, 9999);
					drawing.tag = "Line";
					lastpoint = vct;
					lineInited = false;

					// ignoreTouchTags => 

					GameObject[] ignoreTouchObjs = UniGOFunc.getAllGameObjectbyTags (ignoreTouchTags);
					// If the press starts inside any collider of an ignoreTouchTags object, the
					// whole stroke adds no points; on release it is destroyed because it has no
					// renderer.
					startpointisIgnore = false;
					for (int i = 0; i < ignoreTouchObjs.Length; i++) {
						Collider2D[] colliders = ignoreTouchObjs [i].GetComponents<Collider2D> ();
						foreach (Collider2D col in colliders) {
							if (col.OverlapPoint (lastpoint))
								startpointisIgnore = true;
						}
					}
				}
				// Pointer moves of 3 units or less are ignored, so segments are never shorter than
				// that.
				if (Vector2.Distance (vct, lastpoint) > 3f && !startpointisIgnore) {

					bool hit = false;
					Line newline = new Line (lastpoint, vct);
					float distance = -1f;
					// Check StartPoint => old vct
					RaycastHit2D ray2D = linecast (lastpoint, vct, throughableTags);
					if (ray2D.collider != null) {
						hit = true;
						distance = ray2D.distance;
					} 

					// Before the first segment exists, a start point that is blocked (while the
					// pointer is not inside the blocker) is moved. A cast back from the pointer
					// finds the blocker's edge, and the new start is placed 3 units from that edge
					// toward the pointer: with the edge 10 units away, t = 0.3.
					if (!lineInited && hit && !ray2D.collider.OverlapPoint(vct)) {

						RaycastHit2D new_ray = linecast (vct, lastpoint, throughableTags);
						lastpoint = Vector2.Lerp (new_ray.point, vct, 3 / new_ray.distance);
						hit = false;
						distance = -1f;
					}

					// The line is extended when the path is clear or the blocker is at least 5
					// away. In the blocked case the new point stops 3 units short of the hit: with
					// d = 8, t = 5/8, so the point is 5 units from lastpoint.
					if (!hit || distance >= 5f) {
						
						if (distance >= 5f)
							vct = Vector2.Lerp (lastpoint, ray2D.point, (distance - 3f) / distance);
						// Until the line is initialised, lastpoint stays at the start, so the
						// first segment spans from the start to the pointer.
						if(lineInited)
							lastpoint = vct;
						if (drawing.GetComponent<LineRenderer> () == null) {

							// Create First Line
							if (lastpoint != vct) {
								LineProcess.initLine (drawing.transform, lastpoint, vct, material, lineSize);
								LineProcess.addPolygonCollider (drawing.transform, physic_material);
								Time.timeScale = 0;
								if (magnifyController != null)
									magnifyController.onUsing = true;
								lineInited = true;
								lastpoint = vct;
							}
						} else {

							// Each later point is appended on its own, and the polygon collider is
							// rebuilt so it keeps matching the renderer.
							LineProcess.addLine (drawing.transform, new Vector2[1]{ vct }, material_image_length);
							LineProcess.addPolygonCollider (drawing.transform, physic_material);
						}
					}
				}
			}

			if (Input.GetMouseButtonUp (0) && drawing != null) {

				// A press that never produced a segment leaves only an empty object.
				if (drawing.GetComponent<LineRenderer> () == null || drawing.GetComponent<PolygonCollider2D> () == null) {

					Destroy (drawing);

				} else if (drawing.GetComponent<Rigidbody2D> () == null) {
					
					if (magnifyController != null)
						magnifyController.onUsing = false;
					float lineLegth = LineProcess.lineLegth (drawing.transform);
					if (lineLegth >= minimumLineLength) {
						Rigidbody2D rigid = drawing.AddComponent<Rigidbody2D> ();
						rigid.gravityScale = gravityScale;
						// Mass grows with length in texture repeats: linemass 5, length 40, tile 8
						// gives 5 * 5 = 25.
						rigid.mass = linemass*(lineLegth/ material_image_length);
						rigid.drag = linearDrag;
						rigid.angularDrag = angularDrag;
						rigid.sharedMaterial = physic_material;
						lineCount++;
					} else {
						// The material is a per-line copy made in initLine, so it is destroyed
						// along with the object.
						Destroy (drawing.GetComponent<LineRenderer> ().material);
						Destroy (drawing);
					}
				}
				// Time is restored whether the line was kept or discarded.
				Time.timeScale = 1;
				drawing = null;

			}
		}

		/// <summary>
		/// Discards the line being drawn together with its copied material.
		/// </summary>
		public void resetCurrentTouch ()
		{
			if (drawing != null) {
				if (drawing.GetComponent<LineRenderer> () != null)
					Destroy (drawing.GetComponent<LineRenderer> ().material);
				Destroy (drawing);
			}
		}

		/// <summary>
		/// Returns the closest hit along from→to, skipping the drawing itself and any collider
		/// whose tag is in throughableTags. It reads drawing.transform, so it needs a line in
		/// progress.
		/// </summary>
		RaycastHit2D linecast (Vector2 from, Vector2 to, string[] throughableTags)
		{
			RaycastHit2D[] rays = Physics2D.LinecastAll (from, to);
			float minimum_distance = -1;
			RaycastHit2D target_ray = new RaycastHit2D ();
			foreach (RaycastHit2D ray in rays) {
				if (ray.transform != drawing.transform) {
					if (!UniversalFunc.isExist (ray.collider.transform.tag, throughableTags)) {
						// Finding First Collider
						float dist = ray.distance;
						// A minimum_distance of -1 means no hit has been accepted yet.
						if (minimum_distance == -1 || minimum_distance > dist) {
							minimum_distance = dist;
							target_ray = ray;
						}
					}
				}
			}
			return target_ray;
		}

	bool compare (Vector3 vec1, Vector3 vec2)
	{
		// Exact component equality, with no tolerance.
		return vec1.x == vec2.x && vec1.y == vec2.y && vec1.z == vec2.z;
	}
}
