/*
 * Copies score to every score label whenever it changes. Score and preScore both start at -1, so
 * the labels stay untouched until score is first set.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager instance;
	public int level;
	private int preScore;
	public int score;

	// score label
	public UILabel[] labelScore;

	void Start(){
		if(instance == null){
			instance = this;
			preScore = -1;
			score = -1;
		}
	}

	public void OnDestroy(){
		instance = null;
	}

	void Update(){
		// set label
		if(preScore != score){
			for(int i=0;i<labelScore.Length;i++){
				labelScore[i].text = score.ToString();
			}
			preScore = score;
		}
	}
}
