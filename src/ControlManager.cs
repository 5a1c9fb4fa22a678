/*
 * Turns a touch on the on-screen pad into a ground-plane move direction. Each frame, touches are
 * raycast from uiCamera. A touch hitting the object named Sprite PADBG moves the PadPoint knob to
 * the touch offset, capped at 65 units, and sets moveValue to its unit direction. Without such a
 * touch, both reset to zero. Start also waits two seconds, then clears TimeManager's start flag
 * and calls IGUEvent.StartReady.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
	아이폰 조이스틱 게임을 제어하는 매니저
*/

public class ControlManager : MonoBehaviour {

	/*
		인스턴스
	*/

	public static ControlManager instance;

	public Camera uiCamera;
	public GameObject PadPoint;
	public Vector3 moveValue;
	public int touchID;

	// Use this for initialization
	void Start () {
		if(instance == null){
			instance = this;
			touchID = -1;
			StartCoroutine(postStart());

		}
	}

	IEnumerator postStart(){
		yield return null;
		yield return new WaitForSeconds(2f);
		TimeManager.instance.bStart = false;
		IGUEvent.instance.StartReady();
	}

	public void OnDestroy(){
		instance = null;
	}

	// Update is called once per frame
	void Update () {
		
		if(IGUEvent.instance.fadeOut.enabled) return;	// while fade out, do not getTouch

		touchID = -1;

		for(int i=0; i<Input.touchCount; ++i) {
			// 이 터치가 어떤곳에 일어나는지
			Touch touch = Input.GetTouch(i);
			Ray ray = uiCamera.ScreenPointToRay(touch.position);
			RaycastHit hit;

			if( Physics.Raycast(ray, out hit, 100)) {
				if(hit.collider.gameObject.name == "Sprite PADBG"){
					touchID = touch.fingerId;
					// Touches are in pixels. Scaling them by 1080/height, and adding half the
					// layout width and height to the pad's summed local positions, puts both in
					// the same 1080-tall units with a bottom-left origin.
					float ratio = 1080f/Screen.height;
					
					float width = Screen.width*ratio;
					float xPadding = width/2;

					float height = 1080;
					float yPadding = height/2;
					
					Vector3 originpos = hit.collider.transform.localPosition
									  + hit.collider.transform.parent.transform.localPosition
									  + hit.collider.transform.parent.transform.parent.transform.localPosition;
					originpos.x += xPadding;
					originpos.y += yPadding;
					Vector3 pos = touch.position;
					pos *= ratio;
					Vector3 finalpos = pos - originpos;
					if(finalpos.magnitude > 65f){
						finalpos = finalpos.normalized * 65f;
					}
					PadPoint.transform.localPosition = finalpos;
					moveValue = finalpos.normalized;
					moveValue.z = moveValue.y;
					moveValue.y = 0f;
					moveValue *= -1f;
				}
			}
		}
		// touch up
		if(touchID == -1){
			moveValue = Vector3.zero;
			PadPoint.transform.localPosition = Vector3.zero;
		}
	}
}
