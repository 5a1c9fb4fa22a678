/*
 * Sets the inherited item type to FOOD on Awake; ItemBase handles lifetime.
 */
using UnityEngine;

public class Food : ItemBase {

	void Awake () {
		type = ITEMTYPE.FOOD;
	}
}
