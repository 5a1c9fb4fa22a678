/*
 * Collects the Gen component of each direct child into listRoot at Start, in child order; a child
 * without Gen adds null.
 */
using UnityEngine;
using System.Collections.Generic;

public class Paths : MonoBehaviour
{
	public List<Gen> listRoot = new List<Gen>();
	
	// Use this for initialization
	void Start ()
	{
		int childNum=this.gameObject.transform.GetChildCount();

		for (int a=0; a<childNum; a++) {
			GameObject childObj=this.gameObject.transform.GetChild(a).gameObject;
			Gen childGen=childObj.GetComponent<Gen>();

			listRoot.Add(childGen);
		}
	}
}
