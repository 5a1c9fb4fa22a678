/*
 * Spawns enemies over time and shows the kill count. After the game starts, a coroutine clones the
 * enemy template, warps it to a random inactive point on a random path, and waits waitTime before
 * the next spawn. The spawned count stays within a cap that grows with time. Two helpers map world
 * positions into the camera's viewport.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {

	public static EnemyManager instance;
	public GameObject enemyOriginal;
	public int nowEnemyNumber;
	/// <summary>
	/// Starts at -1 so the first Update writes the labels even when the kill count is 0.
	/// </summary>
	private int preKillEnemyNumber;
	public int KillEnemyNumber;
	public float waitTime;
	public UILabel[] labelKillNumber;

	// Use this for initialization
	void Start () {
		if(instance == null){
			instance = this;
			
			StartCoroutine(lateStart());
			StartCoroutine(createEnemyProcess());
			preKillEnemyNumber = -1;
		}
	}

	// steps
	// 1. findPoint not present
	// 2. instantiate enemy
	// 3. set Random Position upon enemy point
	// 4. set pathID
	// 5. go !
	IEnumerator createEnemyProcess(){

		yield return null;

		while(true){
			// before Game Start, keep waiting
			int maxEnemy = TimeManager.instance.sec / 30 * 1 + 10;
			if(!TimeManager.instance.bStart || nowEnemyNumber > maxEnemy ){
				yield return null;
				continue;
			}
			// choose path
			int paths = PathManager.instance.listPaths.Count;
			paths = Random.Range(0,paths);
			int genAddress = PathManager.instance.listPaths[paths].listRoot.Count;
			genAddress = Random.Range(0,genAddress);
			GameObject enemy = GameObject.Instantiate(enemyOriginal);
			Enemy ins = enemy.GetComponent<Enemy>();
			enemy.transform.parent = transform;
			Vector3 sourcePosition = enemy.transform.position;
			NavMeshHit closestHit;
			if(NavMesh.SamplePosition(sourcePosition,out closestHit, 500f, 1)){
				enemy.transform.position = closestHit.position;
			}
			ins.pathID = Random.Range(0,1);
			ins.gameObject.active = true;


			// Keeps drawing random points on the chosen path, without yielding between draws,
			// until it finds one whose object is inactive.
			while(true){
				genAddress = PathManager.instance.listPaths[paths].listRoot.Count;
				genAddress = Random.Range(0,genAddress);
				if(!PathManager.instance.listPaths[paths].listRoot[genAddress].active){
					ins.agent.Warp(PathManager.instance.getPathPosition(paths,genAddress));
					break;
				}
			}
			nowEnemyNumber++;

			yield return new WaitForSeconds(waitTime);
		}
	}

	// 하이어라키 상에 ActiveState 끄기
	IEnumerator lateStart(){
		yield return null;
		enemyOriginal.active = false;
	}

	public void OnDestroy(){
		instance = null;
	}

	// Update is called once per frame
	void Update () {
		if(preKillEnemyNumber != KillEnemyNumber){
			for(int i=0;i<labelKillNumber.Length;i++){
				labelKillNumber[i].text = KillEnemyNumber.ToString();
				preKillEnemyNumber = KillEnemyNumber;
			}
		}
	}

	/*
		각종 UI
	*/

	// 물체가 카메라 내에 존재하는지 여부
	public bool checkInnerScreen(Vector3 position){
		// A zero vector counts as off-screen. Otherwise the result is true only inside the central
		// 80% of the viewport, so a viewport x of 0.05 is rejected.
		if(position == Vector3.zero) return false;
		bool ans = false;
		Vector3 viewCheck = CameraManager.instance.mainCamera.WorldToViewportPoint(position);
		if(viewCheck.x >= 0.1f && viewCheck.x <= 0.9f && viewCheck.y >= 0.1f && viewCheck.y <= 0.9f){
			ans = true;
		}

		return ans;
	}

	public Vector3 getInnerScreen(Vector3 position){
		return CameraManager.instance.mainCamera.WorldToViewportPoint(position);
	}
}
