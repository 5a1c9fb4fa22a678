/*
 * Moves this object each frame so it keeps the offset from Player that it had at Start.
 */
using UnityEngine;

public class MiniMapManager : MonoBehaviour {

	public static MiniMapManager instance;
	
	public GameObject Player;
	
	public Camera subCamera;
	
	private Vector3 original;

	void Start ()
	{
		if(instance == null)
		{
			instance = this;
		}
		original = transform.position;
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	void Update ()
	{
		transform.position = Player.transform.position + original;
	}
}
