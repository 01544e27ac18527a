/*
 * Checks that destroyCharacter runs every onCharacterDestroy listener in the order added, and does
 * so again on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DestroyableCharacterTests {

	[Fact]
	public void destroyCharacterNotifiesEachListenerInOrderEveryCall ()
	{
		DestroyableCharacter character = new GameObject ().AddComponent<DestroyableCharacter> ();
		List<string> calls = new List<string> ();
		character.onCharacterDestroy.AddListener (() => calls.Add ("first"));
		character.onCharacterDestroy.AddListener (() => calls.Add ("second"));
		character.destroyCharacter ();
		// Two calls give the pair twice, so listeners stay after the first call.
		character.destroyCharacter ();
		Assert.Equal (new[] { "first", "second", "first", "second" }, calls);
		Assert.True (character != null);
	}
}
