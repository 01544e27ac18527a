using System.Linq;
using UnityEngine;

public class UniGOFunc {

	// The nearest ancestor that holds a component of that type, else null.
	public static Transform getParent (Transform transform, System.Type type)
	{
		for (Transform parent = transform.parent; parent != null; parent = parent.parent) {
			if (parent.gameObject.GetComponent (type) != null)
				return parent;
		}
		return null;
	}

	public static GameObject[] getAllGameObjectbyTags (string[] tags)
	{
		return tags.SelectMany (GameObject.FindGameObjectsWithTag).ToArray ();
	}
}
