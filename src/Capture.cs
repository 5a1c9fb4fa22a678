using UnityEngine;

// 경비원의 잡기 범위 (레이어 Capture)
public class Capture : MonoBehaviour {

	public Enemy Parent;
}
