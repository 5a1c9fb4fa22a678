/*
 * When a dropped bomb hits an enemy, it plays a blast and a sound. It then knocks down every
 * active, not-yet-falling enemy under EnemyManager closer than radius, and removes itself. A bomb
 * still in its Existance state does nothing on contact.
 */
using UnityEngine;

// 떨어뜨린 폭탄: 경비원이 닿으면 터져서 주변 경비원을 넘어뜨립니다.
public class Bomb : ItemBase {

	public float radius = 5f;	// 폭발 범위

	void Awake () {
		type = ITEMTYPE.BOMB;
	}

	void OnCollisionEnter(Collision collision){
		if(state == ITEMSTATE.Existance) return;
		if(collision.gameObject.layer != LayerMask.NameToLayer("Enemy")) return;

		EffectManager.instance.MakeBoom(transform.position);
		SoundManager.instance.MakeExplosion();
		Transform enemies = EnemyManager.instance.transform;
		for(int i=0;i<enemies.GetChildCount();i++){
			Enemy enemy = enemies.GetChild(i).GetComponent<Enemy>();
			// 꺼진 원본(enemyOriginal)은 제외
			if(enemy.gameObject.activeSelf && enemy.state != EnemyMode.BOMB_FALL
				&& Vector3.Distance(enemy.transform.position, transform.position) < radius){
				enemy.SetBombFall();
			}
		}
		Destroy(gameObject);
	}
}
