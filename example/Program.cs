// Plays the Unity engine's part for the scripts in src/: sets up the scene a designer would build in
// the editor, then runs one frame an argument ("X,Y" holds the left button there, "up" lets it go,
// "reset" calls resetCurrentTouch, "destroy" calls destroyCharacter), then one second of physics.
using System;
using System.Linq;
using UnityEngine;

public class Program {
	/// <summary>
	/// Set once by buildScene; frame and the tests reach the scene through these two.
	/// </summary>
	public static LineManager manager;
	public static DestroyableCharacter character;

	public static void Main (string[] args)
	{
		buildScene ();
		foreach (string arg in args)
			frame (arg);
		// A drag still held after the last argument is let go here, so it ends before the second
		// of physics below.
		if (Input.GetMouseButton (0))
			frame ("up");
		GameObject[] lines = GameObject.FindGameObjectsWithTag ("Line");
		GameObject floating = GameObject.Find ("FloatingLine");
		// Heights are read before physics: entry i belongs to lines[i], and the extra last entry,
		// at index lines.Length, belongs to the floating line.
		float[] before = lines.Append (floating).Select (body => body.transform.position.y).ToArray ();
		// Fifty steps of 0.02 seconds make one second.
		for (int i = 0; i < 50; i++)
			physicsFrame ();
		for (int i = 0; i < lines.Length; i++)
			Console.WriteLine ($"{lines [i].name}: {pointCount (lines [i])} points, length {LineProcess.lineLegth (lines [i].transform):0.###}, mass {lines [i].GetComponent<Rigidbody2D> ().mass:0.###}, y {before [i]:0.###} -> {lines [i].transform.position.y:0.###}");
		Console.WriteLine ($"FloatingLine: y {before [lines.Length]:0.###} -> {floating.transform.position.y:0.###}");
		Console.WriteLine ("lineCount: " + manager.lineCount);
	}

	public static void buildScene ()
	{
		GameObject camera = new GameObject ("Main Camera");
		camera.transform.position = new Vector3 (0f, 0f, -10f);
		camera.AddComponent<Camera> ().nearClipPlane = 0.3f;
		GameObject managerObject = new GameObject ("LineManager");
		managerObject.transform.position = new Vector3 (5f, 5f, 0f);
		manager = managerObject.AddComponent<LineManager> ();
		manager.material = new Material ();
		manager.material.mainTexture = new Texture2D (256, 64);
		manager.physic_material = new PhysicsMaterial2D ();
		// Water and Button are the tags of two of the circles added below.
		manager.throughableTags = new string[] { "Water" };
		manager.ignoreTouchTags = new string[] { "Button" };
		new GameObject ("MagnifyController").AddComponent<MagnifyController> ();
		// Each circle is tagged with its own name; the Wall at x 200 with radius 20 spans x 180 to
		// 220 along y 0.
		addCircle ("Wall", 20f, new Vector3 (200f, 0f, 0f));
		addCircle ("Water", 20f, new Vector3 (100f, 100f, 0f));
		addCircle ("Button", 15f, new Vector3 (-100f, -100f, 0f));
		GameObject floating = new GameObject ("FloatingLine");
		floating.transform.position = new Vector3 (0f, -200f, 0f);
		floating.AddComponent<Rigidbody2D> ().mass = 2f;
		floating.AddComponent<LineController> ().fall = false;
		character = new GameObject ("Character").AddComponent<DestroyableCharacter> ();
		character.onCharacterDestroy.AddListener (() => Console.WriteLine ("character destroyed"));
		// Every Awake runs before any Start; objects created after this get neither unless the
		// message is sent by hand.
		sendAll ("Awake");
		sendAll ("Start");
	}

	static void addCircle (string name, float radius, Vector3 position)
	{
		GameObject circle = new GameObject (name);
		circle.tag = name;
		circle.transform.position = position;
		circle.AddComponent<CircleCollider2D> ().radius = radius;
	}

	public static void frame (string arg)
	{
		string[] xy = arg.Split (',');
		// Two comma parts move the mouse there with the button held; any other argument keeps the
		// position and holds the button only if it was already held and the argument is not "up",
		// so "reset" in the middle of a drag keeps the drag.
		if (xy.Length == 2)
			Input.setMouse (new Vector3 (float.Parse (xy [0]), float.Parse (xy [1]), 0f), true);
		else
			Input.setMouse (Input.mousePosition, Input.GetMouseButton (0) && arg != "up");
		// Mouse state is set first, so GetMouseButtonUp is true during this Update only after
		// "up".
		sendAll ("Update");
		// reset and destroy act after Update, within the same frame.
		if (arg == "reset")
			manager.resetCurrentTouch ();
		if (arg == "destroy")
			character.destroyCharacter ();
		// Unity pauses physics at time scale 0.
		if (Time.timeScale > 0f)
			physicsFrame ();
		// Read after the physics step, so the printed state is the state at the frame's end.
		GameObject line = drawingLine ();
		bool magnifier = UnityEngine.Object.FindObjectOfType<MagnifyController> ().onUsing;
		Console.WriteLine ($"{arg}: timeScale {Time.timeScale}, magnifier {(magnifier ? "on" : "off")}" + (line == null ? "" : $", drawing {line.name} ({pointCount (line)} points)"));
	}

	public static void physicsFrame ()
	{
		sendAll ("FixedUpdate");
		Physics2D.Simulate (0.02f);
	}

	static void sendAll (string methodName)
	{
		// The array is taken once, so only objects present at the call get the message.
		foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject> ())
			gameObject.SendMessage (methodName);
	}

	// The line being drawn: the one tagged Line that has no body yet.
	public static GameObject drawingLine ()
	{
		return GameObject.FindGameObjectsWithTag ("Line").FirstOrDefault (line => line.GetComponent<Rigidbody2D> () == null);
	}

	static int pointCount (GameObject line)
	{
		LineRenderer renderer = line.GetComponent<LineRenderer> ();
		// A line without a renderer counts as zero points.
		return renderer == null ? 0 : renderer.numPositions;
	}
}
