using UnityEngine;

/// <summary>
/// Values are the orthographic sizes the camera eases toward; IDLE and DEAD share 7, so they
/// compare equal.
/// </summary>
public enum CAMERASTATE{
	IDLE = 7,
	FIRSTSPRINT = 8,
	SPRINT = 9,
	DEAD = 7
}

/*
	카메라를 관리합니다.
*/

public class CameraManager : MonoBehaviour {

	public static CameraManager instance;
	public GameObject Player;					// 플레이어
	public Player playerins;					// 플레이어 스크립트
	public Camera mainCamera;					// 카메라
	private Vector3 original;					// 오리진 포지션

	public CAMERASTATE preState;				// 이전 단계
	public CAMERASTATE nowState;				// 현재 단계

	public float changeLength;					// 카메라 변경 단계
	public float leftTime;						// 카메라 변경 시까지 남은 시간

	public float screenH;						// 카메라 세로
	public float screenW;						// 카메라 가로
	public float screenRateH;					// 카메라 비율 (세로)
	public float screenRateW;					// 카메라 비율 (가로)

	// Use this for initialization
	void Start () {
		if(instance == null){
			instance = this;
		}
		original = transform.position;
		nowState = CAMERASTATE.IDLE;

		float ratio = (float)Screen.width / (float)Screen.height;
		screenRateH = (Screen.height / 1080f);
		screenRateW = (Screen.width / 1080f) * ratio;
		screenH = 1080f;
		// For 1920x1080, ratio is about 1.78 and screenW comes out as 1920.
		screenW = 1080f * ratio;

		playerins = Player.GetComponent<Player>();
	}

	void OnDestroy(){
		instance = null;
	}

	// Update is called once per frame
	void Update () {

		Vector3 player;

		if(!TimeManager.instance.bStart){
			player = Player.transform.position;
		}
		else{
			if(playerins.state == PLAYERSTATE.DIE){
				player = Player.transform.position;
			}
			else{
				// Once the game has started and the player is alive, the camera aims 3 units ahead
				// of where the player faces.
				player = Player.transform.position + Player.transform.forward * 3f;
			}
		}
		Vector3 target = player + original;
		Vector3 pastVec = transform.position - target;
		// Closes 1.75 times deltaTime of the gap each frame; at deltaTime 0.02 that is 3.5%.
		transform.position = transform.position - pastVec * 1.75f * Time.deltaTime;

		ProcessCameraState();
	}

	/*
		카메라 확대/축소
	*/

	private void ProcessCameraState(){
		float diff = (int)nowState - mainCamera.orthographicSize;
		mainCamera.orthographicSize += diff * Time.deltaTime * 2f;
	}

	public void SetState(CAMERASTATE cam){
		nowState = cam;
	}
}
