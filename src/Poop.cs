/*
 * Sets its type to POOP; outside the Existance state, a touching Enemy-layer enemy not already in
 * BOMB_FALL is sent into bomb fall.
 */
using UnityEngine;

// 떨어뜨린 똥: 밟은 경비원은 넘어집니다.
public class Poop : ItemBase {

	void Awake () {
		type = ITEMTYPE.POOP;
	}

	void OnCollisionEnter(Collision collision){
		if(state == ITEMSTATE.Existance) return;
		if(collision.gameObject.layer == LayerMask.NameToLayer("Enemy")){
			Enemy enemy = collision.gameObject.GetComponent<Enemy>();
			if(enemy != null && enemy.state != EnemyMode.BOMB_FALL){
				enemy.SetBombFall();
			}
		}
	}
}
