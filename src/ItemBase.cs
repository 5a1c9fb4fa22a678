using UnityEngine;

public enum ITEMSTATE{
	Existance,	// 바닥에 놓여 있음 (주울 수 있음)
	Dropped		// 플레이어가 떨어뜨림
}

public enum ITEMTYPE{
	BOMB,
	POOP,
	UNBEAT,
	COIN,
	FOOD
}

public enum NOWSTATE{
	BEFORE,
	AFTER
}

/*
	아이템 공통: 수명이 다하면 사라집니다.
*/

public class ItemBase : MonoBehaviour {

	public ITEMSTATE state;
	public ITEMTYPE type;
	public float lifeTime;
	public GameObject model;		// 첫 자식이 아이템 모양
	public GameObject minimap;		// 미니맵 표시

	public void Setup(float lifeTime, NOWSTATE now){
		this.lifeTime = lifeTime;
		if(now == NOWSTATE.BEFORE) state = ITEMSTATE.Existance;
		else state = ITEMSTATE.Dropped;
	}

	protected void Update () {
		lifeTime -= Time.deltaTime;
		if(lifeTime <= 0) Destroy(gameObject);
	}
}
