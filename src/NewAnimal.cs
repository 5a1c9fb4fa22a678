/*
 * Spins its object around its local up axis at 180 degrees per second and, through the static
 * instance, swaps in a new animal model with a white-fade tween and a scale tween.
 */
using UnityEngine;

public class NewAnimal : MonoBehaviour
{
	public static NewAnimal instance;
	public GameObject model;
	public TweenAlpha WhiteOut;

	// Use this for initialization
	void Start ()
	{
		if (instance == null) {
			instance = this;
			
		}
	}

	
	void OnDestroy ()
	{
		instance = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		this.transform.Rotate(Vector3.up,180*Time.deltaTime);
	}


	/// <summary>
	/// ResetToBeginning before Play restarts each tween from its first frame even when an earlier
	/// call left it finished.
	/// </summary>
	public void newAnimal(int id){
		WhiteOut.gameObject.active=true;
		WhiteOut.enabled=true;
		WhiteOut.ResetToBeginning();
		WhiteOut.Play();

		Destroy(model);

		model=GameObject.Instantiate(Animals.instance.animals[id]);
		model.transform.parent=this.transform;
		model.layer= this.gameObject.layer;
		model.transform.localPosition=Vector3.zero;
		model.transform.localScale=Vector3.one;


		TweenScale ts=this.gameObject.GetComponent<TweenScale>();
		ts.enabled=true;
		ts.ResetToBeginning();
		ts.Play();

		setLayer(model);
	}

	/// <summary>
	/// Recurses through every descendant, so the whole cloned hierarchy ends up on this object's
	/// layer.
	/// </summary>
	void setLayer(GameObject obj){
		obj.layer=this.gameObject.layer;

		for (int a=0; a<obj.transform.GetChildCount(); a++) {
			setLayer(obj.transform.GetChild(a).gameObject);
		}
	}
}
