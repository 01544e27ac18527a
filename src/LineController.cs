/*
 * When fall is false, each physics step pushes the body up with twice its gravity force, so it
 * accelerates upward.
 */
using UnityEngine;

public class LineController : MonoBehaviour {
	Rigidbody2D rigidbody;
	public bool fall = true;
	// Use this for initialization
	void Start () {
		rigidbody = gameObject.GetComponent<Rigidbody2D> ();
	}
	
	void FixedUpdate () {
		if(!fall)rigidbody.AddForce(-2f*Physics2D.gravity*rigidbody.gravityScale*rigidbody.mass);
	}
}
