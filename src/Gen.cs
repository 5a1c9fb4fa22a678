using UnityEngine;

/*
	경로의 한 지점 (Paths의 자식)
*/

public class Gen : MonoBehaviour {

	public bool active;		// 카메라 화면 안에 있는지

	void Update () {
		// 첫 프레임에는 매니저가 아직 시작하지 않았을 수 있음
		if(EnemyManager.instance == null || CameraManager.instance == null) return;
		active = EnemyManager.instance.checkInnerScreen(transform.position);
	}
}
