/*
 * On Start, each enemy takes a guard model from CharacterManager. Every frame it picks a mode by
 * distance to the player: under 3 units it chases at speed 5, under 8 at 3.5, otherwise it patrols
 * its path. It stops while time is halted or the player's life is below zero. SetBombFall counts a
 * kill, drops a coin and destroys the enemy one second later.
 */
using UnityEngine;
using System.Collections;

public enum EnemyMode{
	PATROL,
	CHASE,
	CHASE_FAST,
	BOMB_FALL
}

/*
	경비원: 경로를 돌다가 플레이어가 보이면 쫓아갑니다.
*/

public class Enemy : MonoBehaviour {

	public int pathID;
	public NavMeshAgent agent;
	public EnemyMode state;

	public float sightDistance = 8f;	// 이 거리 안이면 추격
	public float nearDistance = 3f;		// 이 거리 안이면 빠른 추격
	public float speed = 3.5f;			// 순찰/추격 속도
	public float fastSpeed = 5f;		// 빠른 추격 속도

	private int pathIndex;				// 다음 경로 지점

	void Start () {
		GameObject model = CharacterManager.instance.GetGuard();
		model.transform.parent = transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
	}

	void Update () {
		if(state == EnemyMode.BOMB_FALL) return;

		// 시간이 멈췄거나 플레이어가 죽었으면 정지
		if(!TimeManager.instance.bStart || Player.instance.life < 0){
			state = EnemyMode.PATROL;
			agent.ResetPath();
			return;
		}

		float distance = Vector3.Distance(transform.position, Player.instance.transform.position);
		if(distance < nearDistance){
			state = EnemyMode.CHASE_FAST;
			agent.speed = fastSpeed;
			agent.SetDestination(Player.instance.transform.position);
		}else if(distance < sightDistance){
			state = EnemyMode.CHASE;
			agent.speed = speed;
			agent.SetDestination(Player.instance.transform.position);
		}else{
			// 순찰: 도착하면 다음 지점으로
			state = EnemyMode.PATROL;
			agent.speed = speed;
			if(!agent.hasPath){
				agent.SetDestination(PathManager.instance.getPathPosition(pathID, pathIndex));
				// The index wraps: with 8 points, point 7 is followed by point 0.
				pathIndex = (pathIndex + 1) % PathManager.instance.getPathCount(pathID);
			}
		}
	}

	// 거대 펫, 폭탄, 똥에 맞음
	public void SetBombFall(){
		// This guard keeps the kill count and the coin to one per enemy.
		if(state == EnemyMode.BOMB_FALL) return;
		state = EnemyMode.BOMB_FALL;
		agent.Stop();
		EnemyManager.instance.KillEnemyNumber++;
		ItemManager.instance.MakeCoin(transform.position);
		StartCoroutine(fall());
	}

	IEnumerator fall(){
		yield return new WaitForSeconds(1f);
		EffectManager.instance.DisappearDusts(transform.position);
		EnemyManager.instance.nowEnemyNumber--;
		Destroy(gameObject);
	}
}
