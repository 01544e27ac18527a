/*
 * A segment between two points that moveBy shifts as a whole.
 */
using UnityEngine;

public class Line {
	public Vector2 p1;
	public Vector2 p2;

	public Line (Vector2 p1, Vector2 p2)
	{
		this.p1 = p1;
		this.p2 = p2;
	}

	public void moveBy (Vector2 vector)
	{
		p1 = p1 + vector;
		p2 = p2 + vector;
	}
}
