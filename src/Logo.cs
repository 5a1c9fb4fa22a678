/*
 * Loads the Lobby scene when ChangeMainUI is called.
 */
using UnityEngine;

public class Logo : MonoBehaviour {

	public void ChangeMainUI(){
		Application.LoadLevel("Lobby");
	}
}
