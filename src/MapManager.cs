/*
 * Every 0.35 seconds, Map-layer meshes on the camera ray through the player get the whiteBuilding
 * material. The meshes swapped on the previous pass get their stored material back first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapPair
{
	public MeshRenderer render;
	public Material originalMaterial;
}

public class MapManager : MonoBehaviour {

	public static MapManager instance;
	
	public NavMeshAgent Agent;
	
	public List<MapPair> listSetMaps = new List<MapPair>();
	public GameObject obj;
	public Material whiteBuilding;

	void Start () {
		if(instance == null)
		{
			instance = this;
			StartCoroutine(invisibleMaps());
		}
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	void Update () {
		
	}
	
	IEnumerator invisibleMaps()
	{
		yield return null;
		while(true)
		{
			for(int i = 0; i < listSetMaps.Count; i++)
			{
				// The restore must come before Clear; otherwise these meshes would stay white.
				listSetMaps[i].render.material = listSetMaps[i].originalMaterial;
			}
			listSetMaps.Clear();
			Vector3 p = Player.instance.transform.position;
			p.y -= 0.5f;
			Vector3 screen = CameraManager.instance.mainCamera.WorldToScreenPoint(p);
			// The ray goes from the camera through a point 0.5 below the player. It reaches 80
			// units, so Map meshes beyond the player within that range turn white too.
			Ray ray = CameraManager.instance.mainCamera.ScreenPointToRay(screen);
			RaycastHit[] Hits = Physics.RaycastAll(ray, 80);
			if(Hits != null && Hits.Length > 0)
			{
				for(int i = 0; i < Hits.Length; i++)
				{
					RaycastHit Hit = Hits[i];
					if(Hit.collider.gameObject.layer == LayerMask.NameToLayer("Map"))
					{
						MeshRenderer meshRender = Hit.collider.gameObject.GetComponent<MeshRenderer>();
						if(meshRender != null)
						{
							MapPair pair = new MapPair();
							pair.render = meshRender;
							pair.originalMaterial = meshRender.material;
							meshRender.material = whiteBuilding;
							listSetMaps.Add(pair);
						}
					}
				}
			}
			yield return new WaitForSeconds(0.35f);
		}
	}
}
