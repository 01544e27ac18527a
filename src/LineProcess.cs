/*
 * Static geometry helpers for a line drawn by a LineRenderer on a transform. initLine sets up the
 * renderer with one segment plus two end-cap circle colliders. addLine appends points, retiles the
 * texture and moves the caps. addPolygonCollider rebuilds an outline collider from the renderer's
 * local positions offset by half the width. addLine needs the caps made by initLine, while
 * addPolygonCollider and lineLegth return early without a renderer. The remaining helpers compute
 * perpendicular offsets, intersections and reversed line lists.
 */
using System.Collections.Generic;
using UnityEngine;


public class LineProcess {

	public static void initLine (Transform transform, Vector2 start, Vector2 end, Material material, float width)
	{
		// Properties
		LineRenderer lr = transform.GetComponent<LineRenderer> ();
		// The caps are added only when the renderer is new, so calling this again does not
		// duplicate them; each has a radius of half the width.
		if (lr == null) {
			lr = transform.gameObject.AddComponent<LineRenderer> ();
			CircleCollider2D collider = transform.gameObject.AddComponent<CircleCollider2D>();
			CircleCollider2D collider2 = transform.gameObject.AddComponent<CircleCollider2D>();
			collider.radius = width / 2f;
			collider.offset = start;
			collider2.radius = width / 2f;
			collider2.offset = end;
		}
		lr.useWorldSpace = false;
		lr.widthMultiplier = width;
		// Each line gets its own material copy, so changing its texture scale leaves the shared
		// material untouched.
		lr.material = GameObject.Instantiate<Material> (material);
		lr.numPositions = 2;
		// Points
		lr.SetPosition (0, start);
		lr.SetPosition (1, end);
		// Receive Shadow and Cast Shadow => false
		lr.receiveShadows = false;
		lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		// Rounds the ends of the rendered line.
		lr.numCapVertices = 3;
	}

	public static void addLine (Transform transform, Vector2[] points, float originLineLenght)
	{
		LineRenderer lr = transform.GetComponent<LineRenderer> ();
		if (lr == null)
			return;
		int lastpos = lr.numPositions;
		// Growing the position count keeps the existing points, and the new ones are written after
		// them.
		lr.numPositions = lr.numPositions + points.Length;
		for (int i = 0; i < points.Length; i++) {
			lr.SetPosition (lastpos + i, points [i]);
		}
		float lineLength = lineLegth (transform);
		// Tiling follows length: 20 units with an 8-unit repeat sets the x scale to 2.5.
		lr.material.mainTextureScale = new Vector2 (lineLength / originLineLenght, 1);
		// Set Collider2D
		CircleCollider2D[] colliders = transform.gameObject.GetComponents<CircleCollider2D> ();
		// Relies on the two CircleCollider2D from initLine: the first follows the line's start,
		// the second its newest point.
		colliders [0].offset = lr.GetPosition (0);
		colliders [1].offset = points [points.Length - 1];
	}

	public static float lineLegth (Transform transform)
	{
		LineRenderer lr = transform.GetComponent<LineRenderer> ();
		if (lr == null)
			return 0;
		float sum = 0;
		// n positions make n - 1 segments, so a single position gives 0.
		for (int i = 0; i < lr.numPositions - 1; i++) {
			sum += Vector2.Distance (lr.GetPosition (i), lr.GetPosition (i + 1));
		}
		return sum;
	}
	public static void addPolygonCollider (Transform transform, PhysicsMaterial2D physic_material)
	{
		LineRenderer lr = transform.GetComponent<LineRenderer> ();
		if (lr == null)
			return;
		PolygonCollider2D collider = transform.gameObject.GetComponent<PolygonCollider2D> ();
		if (collider == null)
			collider = transform.gameObject.AddComponent<PolygonCollider2D> ();
		// Line to Line

		Line[] l1 = new Line[lr.numPositions - 1];
		Line[] l1w = new Line[lr.numPositions - 1];
		Line[] l2w = new Line[lr.numPositions - 1];
		for (int k = 1; k < lr.numPositions; k++) {
			l1 [k - 1] = new Line (lr.GetPosition (k - 1), lr.GetPosition (k));
			l1w [k - 1] = new Line (l1 [k - 1].p1, l1 [k - 1].p2);
			Vector2 vecVuongGoc = vector_vuonggoc (l1w [k - 1], lr.widthMultiplier / 2);
			l1w [k - 1].moveBy (new Vector2 (-vecVuongGoc.x, -vecVuongGoc.y));
			l2w [k - 1] = new Line (l1 [k - 1].p1, l1 [k - 1].p2);
			l2w [k - 1].moveBy (vecVuongGoc);
		}

		// Holds 4 points per segment. The first half walks one side forward and the second half
		// walks the other side backward, so the path goes round the strip. With two segments:
		// a0.p1, a0.p2, a1.p1, a1.p2, b1.p2, b1.p1, b0.p2, b0.p1.
		Vector2[] p1 = new Vector2[l1w.Length * 4];
		int i = 0;
		int j = 0;
		while (i < p1.Length / 2) {
			p1 [i] = l1w [j].p1;
			p1 [i + 1] = l1w [j].p2;
			p1 [p1.Length - i - 1] = l2w [j].p1;
			p1 [p1.Length - i - 2] = l2w [j].p2;
			i += 2;
			j++;
		}

		// Path 0 is replaced on each call, so the collider always matches the current points.
		collider.SetPath (0, p1);
		collider.sharedMaterial = physic_material;
	}

	/// <summary>
	/// Builds a polyline from offset segments: the first p1, then the joins between neighbours,
	/// then the last p2. A join lies where neighbours intersect when that point is inside the first
	/// segment's bounding box. Otherwise it is capped at maxOverSize from the midpoint of the gap
	/// between them. Parallel neighbours intersect at Vector2.zero.
	/// </summary>
	public static void line2point (List<Vector2> pointlist, Line[] lines, float maxOverSize)
	{
		for (int i = 0; i < lines.Length; i++) {
			if (i == 0)
				pointlist.Add (lines [i].p1);
			if (i == lines.Length - 1) {
				pointlist.Add (lines [i].p2);
			}
			if (i < lines.Length - 1) {
				Line l1 = lines [i];
				Line l2 = lines [i + 1];
				Vector2 intersection = LineIntersection (l1, l2);
				if (pointInRectangle (intersection, l1))
					pointlist.Add (intersection);
				else {
					Vector2 listpoint = intersection;
					Vector2 avg = Vector2.LerpUnclamped (l1.p2, l2.p1, 0.5f);
					float dist = Vector2.Distance (avg, intersection);
					if (dist > maxOverSize)
						listpoint = Vector2.LerpUnclamped (avg, intersection, maxOverSize / dist);
					pointlist.Add (listpoint);
				}
			}
		}
	}

	/// <summary>
	/// Reverses both the order of the lines and the direction of each one.
	/// </summary>
	public static Line[] daoline (Line[] lines)
	{
		Line[] lw = new Line[lines.Length];
		for (int i = 0; i < lines.Length; i++) {
			lw [lines.Length - 1 - i] = new Line (lines [i].p2, lines [i].p1);
		}
		return lw;
	}

	/// <summary>
	/// Rotates p1 - p2 by 90° counter-clockwise. ClampMagnitude only shortens, so a segment shorter
	/// than length yields an offset equal to its own length.
	/// </summary>
	public static Vector2 vector_vuonggoc (Line line, float length)
	{
		Vector2 vecLine = line.p1 - line.p2;
		Vector2 vecVuongGoc = new Vector2 (-vecLine.y, vecLine.x);
		return Vector2.ClampMagnitude (vecVuongGoc, length);
	}

	/// <summary>
	/// Writes each line as A x + B y = C and solves with Cramer's rule; a zero determinant
	/// (parallel or degenerate) gives Vector2.zero.
	/// </summary>
	static Vector2 LineIntersection (Line l1, Line l2)
	{
		Vector2 l1p1 = l1.p1;
		Vector2 l1p2 = l1.p2;
		Vector2 l2p1 = l2.p1;
		Vector2 l2p2 = l2.p2;
		float A1 = l1p2.y - l1p1.y;
		float B1 = l1p1.x - l1p2.x;
		float C1 = A1 * l1p1.x + B1 * l1p1.y;
		float A2 = l2p2.y - l2p1.y;
		float B2 = l2p1.x - l2p2.x;
		float C2 = A2 * l2p1.x + B2 * l2p1.y;

		float delta = A1 * B2 - A2 * B1;
		if (delta == 0)
			return Vector2.zero;
		return new Vector2 ((B2 * C1 - B1 * C2) / delta, (A1 * C2 - A2 * C1) / delta);
	}

	/// <summary>
	/// An inclusive bounding-box test between the segment's endpoints.
	/// </summary>
	static bool pointInRectangle (Vector2 point, Line line)
	{
		float x0 = point.x;
		float y0 = point.y;
		float x1 = line.p1.x;
		float y1 = line.p1.y;
		float x2 = line.p2.x;
		float y2 = line.p2.y;
		return beetween (x0, x1, x2) && beetween (y0, y1, y2);
	}

	static bool beetween (float param, float a, float b)
	{
		// Inclusive, and works whichever of a and b is larger.
		return (b <= param && param <= a) || (b >= param && param >= a);
	}

	/// <summary>
	/// Returns two copies moved to opposite sides by the perpendicular offset, as
	/// addPolygonCollider does per segment.
	/// </summary>
	public static Line[] lineWiden (Line line, float distance)
	{
		Vector2 vecVuongGoc = vector_vuonggoc (line, distance);
		Line line1 = new Line (line.p1, line.p2);
		Line line2 = new Line (line.p1, line.p2);
		line1.moveBy (new Vector2 (-vecVuongGoc.x, -vecVuongGoc.y));
		line2.moveBy (vecVuongGoc);
		return new Line[2] {
			line1,
			line2
		};
	}
}
