/*
 * Starts store purchases for three product ids. When the store answers, it sets LobbyPopup's
 * bIAPFail to the opposite of paid and bIAP to true, so LobbyPopup.instance must exist by then.
 */
using UnityEngine;

/*
	인앱 결제: 스토어의 답을 LobbyPopup에 알립니다.
*/

public class IAP : MonoBehaviour {

	public static IAP instance;

	void Start () {
		if(instance == null){
			instance = this;
		}
	}

	void OnDestroy(){
		instance = null;
	}

	// 100 코인
	public void BuyCoin100(){
		Store.Purchase("coin100", OnPurchase);
	}

	// 250 코인
	public void BuyCoin250(){
		Store.Purchase("coin250", OnPurchase);
	}

	// 기부 (777 코인)
	public void Donate(){
		Store.Purchase("donate", OnPurchase);
	}

	void OnPurchase(bool paid){
		LobbyPopup.instance.bIAPFail = !paid;
		LobbyPopup.instance.bIAP = true;
	}
}
