/*
 * Broadcasts a character's destruction to subscribed listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class DestroyableCharacter : MonoBehaviour {
	public UnityEvent onCharacterDestroy = new UnityEvent();

	/// <summary>
	/// Only invokes the event; this object itself stays alive.
	/// </summary>
	public void destroyCharacter() {
		onCharacterDestroy.Invoke();
	}
}
