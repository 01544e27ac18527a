/*
 * Each test begins from a fresh example scene, feeds mouse arguments through Program.frame, and
 * checks the line being drawn, its colliders, body and points, and the time scale, magnifier and
 * line count. The scene, time scale and gravity are shared static state, so the constructor resets
 * them before every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Drives LineManager through the example's scene, mouse and frame loop, as Unity would.
public class LineManagerTests {

	public LineManagerTests ()
	{
		// Objects left by an earlier test would otherwise show up in the tag and type searches.
		foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject> ())
			Object.Destroy (gameObject);
		// Drawing leaves the time scale at 0 and one test changes gravity, so both go back to
		// their defaults.
		Time.timeScale = 1f;
		Physics2D.gravity = new Vector2 (0f, -9.81f);
		Program.buildScene ();
	}

	static void frames (params string[] args)
	{
		foreach (string arg in args)
			Program.frame (arg);
	}

	static Vector2[] points ()
	{
		LineRenderer renderer = Program.drawingLine ().GetComponent<LineRenderer> ();
		return renderer == null ? new Vector2[0] : Enumerable.Range (0, renderer.numPositions).Select (i => (Vector2)renderer.GetPosition (i)).ToArray ();
	}

	[Fact]
	public void dragDrawsALineAndFreezesTime ()
	{
		frames ("0,0", "2,0");
		Assert.Empty (points ());
		frames ("20,0");
		GameObject line = Program.drawingLine ();
		Assert.Matches (@"^\(Created\)Line-\d{4}$", line.name);
		Assert.Same (Program.manager.transform, line.transform.parent);
		Assert.Equal (2, line.GetComponents<CircleCollider2D> ().Length);
		Assert.NotNull (line.GetComponent<PolygonCollider2D> ());
		Assert.Equal (0f, Time.timeScale);
		Assert.True (Object.FindObjectOfType<MagnifyController> ().onUsing);
		frames ("40,0");
		Assert.Equal (new[] { new Vector2 (0f, 0f), new Vector2 (20f, 0f), new Vector2 (40f, 0f) }, points ());
	}

	[Fact]
	public void releaseGivesALongLineABodyThatFalls ()
	{
		Program.manager.gravityScale = 2f;
		Program.manager.linearDrag = 0.5f;
		Program.manager.angularDrag = 0.25f;
		frames ("0,0", "20,0", "40,0", "60,0", "up");
		GameObject line = GameObject.FindGameObjectsWithTag ("Line").Single ();
		Rigidbody2D body = line.GetComponent<Rigidbody2D> ();
		// The expected mass is the line's length, 60, times 5 / 8, which gives 37.5.
		Assert.Equal (5f * 60f / 8f, body.mass, 4);
		Assert.Equal (2f, body.gravityScale);
		Assert.Equal (0.5f, body.drag);
		Assert.Equal (0.25f, body.angularDrag);
		Assert.Same (Program.manager.physic_material, body.sharedMaterial);
		Assert.Equal (1, Program.manager.lineCount);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Object.FindObjectOfType<MagnifyController> ().onUsing);
		float y = line.transform.position.y;
		Program.physicsFrame ();
		// One 0.02-second step under gravity must lower the released line.
		Assert.True (line.transform.position.y < y);
	}

	[Fact]
	public void shortLineOrTapLeavesNothing ()
	{
		frames ("0,0", "20,0", "40,0");
		Material material = Program.drawingLine ().GetComponent<LineRenderer> ().material;
		// The 40-long line is let go, then a tap at (10,10) is let go; neither leaves a line, and
		// the first line's material is gone too.
		frames ("up", "10,10", "up");
		Assert.True (material == null);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Line"));
		Assert.Equal (0, Program.manager.lineCount);
	}

	[Fact]
	public void wallStopsTheLineThreeUnitsShort ()
	{
		frames ("150,0", "190,0");
		// The wall's near edge is at x 180, so the point stops at 177, three short of it.
		Assert.Equal (new Vector2 (177f, 0f), points () [1]);
		frames ("195,0");
		Assert.Equal (2, points ().Length);
	}

	[Fact]
	public void firstSegmentAcrossTheWallStartsPastIt ()
	{
		frames ("150,0", "250,0");
		// The segment from 150 to 250 crosses the whole wall, 180 to 220, so the line begins at
		// 223, three past the wall's far edge.
		Assert.Equal (new[] { new Vector2 (223f, 0f), new Vector2 (250f, 0f) }, points ());
	}

	[Fact]
	public void waterAndTheLineItselfDoNotStopIt ()
	{
		frames ("60,100", "140,100", "100,100");
		// The path crosses the Water circle at (100,100), and the last move doubles back over the
		// line itself.
		Assert.Equal (new[] { new Vector2 (60f, 100f), new Vector2 (140f, 100f), new Vector2 (100f, 100f) }, points ());
	}

	[Fact]
	public void dragFromTheButtonDrawsNothing ()
	{
		// The drag starts inside the Button circle, radius 15 at (-100,-100).
		frames ("-100,-100", "-60,-100", "-20,-100");
		Assert.Empty (points ());
	}

	[Fact]
	public void resetRemovesTheLineBeingDrawn ()
	{
		frames ("0,0", "20,0");
		GameObject line = Program.drawingLine ();
		Material material = line.GetComponent<LineRenderer> ().material;
		frames ("reset");
		Assert.True (line == null);
		Assert.True (material == null);
		Assert.Null (Program.drawingLine ());
		frames ("30,30", "50,30");
		Assert.Equal (new[] { new Vector2 (30f, 30f), new Vector2 (50f, 30f) }, points ());
	}

	[Fact]
	public void floatingLineRisesAsFastAsAFallingOneFalls ()
	{
		Physics2D.gravity = new Vector2 (0f, -20f);
		GameObject falling = new GameObject ();
		falling.AddComponent<Rigidbody2D> ();
		falling.AddComponent<LineController> ();
		// Start is sent by hand, since the scene's Start went out only in buildScene.
		falling.SendMessage ("Start");
		frames ("up");
		// The floating line began at y -200; its rise must equal the falling line's drop below 0.
		Assert.Equal (-falling.transform.position.y, GameObject.Find ("FloatingLine").transform.position.y + 200f, 4);
		Assert.True (falling.transform.position.y < 0f);
	}
}
