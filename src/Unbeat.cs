/*
 * Only sets the item type to UNBEAT when the component awakes.
 */
using UnityEngine;

public class Unbeat : ItemBase {

	void Awake () {
		type = ITEMTYPE.UNBEAT;
	}
}
