using UnityEngine;

// The magnifier that shows the pointer up close; LineManager turns it on while a line is drawn.
public class MagnifyController : MonoBehaviour {
	public bool onUsing;
}
