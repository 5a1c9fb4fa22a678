/*
 * Collects the Paths components of this object's direct children, in child order, and answers
 * lookups of a path's point count and of a point's world position.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathManager : MonoBehaviour {

	public static PathManager instance;
	
	public	List<Paths> listPaths = new List<Paths>();
	
	void Start () {
		if( instance == null ) {
			instance = this;
			
			int childCount = transform.GetChildCount();
			for( int i = 0 ; i < childCount ; ++i ) {
				Paths paths = transform.GetChild( i ).GetComponent<Paths>();
				
				if( paths != null ) {
					listPaths.Add( paths );
				}
			}
		}
	}

	void OnDestroy() {
		instance = null;
	}
	
	/// <summary>
	/// id indexes listPaths and address indexes that path's listRoot; an index out of range throws.
	/// </summary>
	public Vector3 getPathPosition( int id, int address ) {
		Paths paths = listPaths[id];
		return paths.listRoot[address].gameObject.transform.position;
	}
	
	public int getPathCount( int id ) {
		Paths paths = listPaths[id];
		return paths.listRoot.Count;
	}
}
