using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-in's scene is global state, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LineProcessTests {

	[Fact]
	public void lineGetsCapsOutlineAndItsOwnTiling ()
	{
		GameObject line = new GameObject ();
		Material shared = new Material ();
		LineProcess.initLine (line.transform, new Vector2 (0f, 0f), new Vector2 (10f, 0f), shared, 2f);
		LineProcess.addLine (line.transform, new Vector2[] { new Vector2 (10f, 10f) }, 8f);
		LineProcess.addPolygonCollider (line.transform, null);

		CircleCollider2D[] caps = line.GetComponents<CircleCollider2D> ();
		Assert.Equal (new Vector2 (0f, 0f), caps [0].offset);
		Assert.Equal (new Vector2 (10f, 10f), caps [1].offset);
		Assert.Equal (1f, caps [1].radius);
		// L0a L0b L1a L1b R1b R1a R0b R0a, each edge half the width from its segment.
		Vector2[] outline = {
			new Vector2 (0f, 1f), new Vector2 (10f, 1f), new Vector2 (9f, 0f), new Vector2 (9f, 10f),
			new Vector2 (11f, 10f), new Vector2 (11f, 0f), new Vector2 (10f, -1f), new Vector2 (0f, -1f)
		};
		Assert.Equal (outline, line.GetComponent<PolygonCollider2D> ().GetPath (0));
		Assert.Equal (20f / 8f, line.GetComponent<LineRenderer> ().material.mainTextureScale.x);
		Assert.Equal (1f, shared.mainTextureScale.x);
	}

	[Fact]
	public void widenReverseAndCorners ()
	{
		Line[] sides = LineProcess.lineWiden (new Line (new Vector2 (0f, 0f), new Vector2 (10f, 0f)), 1f);
		Assert.Equal (new Vector2 (0f, 1f), sides [0].p1);
		Assert.Equal (new Vector2 (10f, -1f), sides [1].p2);

		Line[] back = LineProcess.daoline (new Line[] { new Line (new Vector2 (0f, 0f), new Vector2 (1f, 0f)), new Line (new Vector2 (1f, 0f), new Vector2 (1f, 1f)) });
		Assert.Equal (new Vector2 (1f, 1f), back [0].p1);
		Assert.Equal (new Vector2 (0f, 0f), back [1].p2);

		// A corner inside the first segment's bounds is kept as it is.
		List<Vector2> points = new List<Vector2> ();
		LineProcess.line2point (points, new Line[] { new Line (new Vector2 (0f, 0f), new Vector2 (10f, 0f)), new Line (new Vector2 (5f, -5f), new Vector2 (5f, 5f)) }, 1f);
		Assert.Equal (new List<Vector2> { new Vector2 (0f, 0f), new Vector2 (5f, 0f), new Vector2 (5f, 5f) }, points);
		// One at (14, 0), 5 from the gap's midpoint (10, 3), is pulled in to 2.5 from it.
		points.Clear ();
		LineProcess.line2point (points, new Line[] { new Line (new Vector2 (0f, 0f), new Vector2 (10f, 0f)), new Line (new Vector2 (10f, 6f), new Vector2 (12f, 3f)) }, 2.5f);
		Assert.Equal (new Vector2 (12f, 1.5f), points [1]);
	}
}
