/*
 * Sets the inherited item type to COIN on Awake; ItemBase handles lifetime.
 */
using UnityEngine;

public class Coin : ItemBase {

	void Awake () {
		type = ITEMTYPE.COIN;
	}
}
