/*
 * Spawns items (food, coin, unbeat, poop and bomb) by cloning template objects, and keeps one
 * static instance for other scripts to call. Start fills the model lists from the children of two
 * holder objects, hides every template, and starts a coroutine. Once TimeManager.instance.bStart
 * is true, the coroutine places one random item at a random path node every waitTime seconds. Each
 * Make method clones a template under this object, calls Setup with a value and NOWSTATE.BEFORE,
 * and snaps the clone onto the NavMesh. useBomb and usePoop drop the same templates in the AFTER
 * state at a given point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour
{
	/// <summary>
	/// The first ItemManager to run Start sets this, and OnDestroy clears it. A later copy leaves
	/// it alone, and that copy never builds its lists or starts spawning.
	/// </summary>
	public static ItemManager instance;
	public GameObject coin;
	public GameObject unbeat;
	public GameObject poop;
	public GameObject bomb;
	
	public GameObject food;
	public GameObject foodModels;
	/// <summary>
	/// getRandomFood clones one of these, so foodModels needs at least one child; with none,
	/// Random.Range(0, 0) gives 0 and listFoods[0] throws.
	/// </summary>
	private List<GameObject> listFoods;
	public GameObject unbeatModels;
	private List<GameObject> listUnbeats;
	/// <summary>
	/// The first item appears on the first frame bStart is true, and the next follows waitTime
	/// seconds later. After each wait the loop checks the flag again.
	/// </summary>
	public float waitTime;
	
	void Start()
	{
		if(instance == null)
		{
			instance = this;
			listFoods = new List<GameObject>();
			listUnbeats = new List<GameObject>();
			for(int i = 0; i < foodModels.transform.GetChildCount(); i++)
			{
				listFoods.Add(foodModels.transform.GetChild(i).gameObject);
			}
			for(int i = 0; i < unbeatModels.transform.GetChildCount(); i++)
			{
				listUnbeats.Add(unbeatModels.transform.GetChild(i).gameObject);
			}
			// Templates are hidden so that only clones, switched on with SetActive(true), show in
			// the scene. The model holders are hidden so their children serve only as sources for
			// cloning.
			coin.SetActive(false);
			unbeat.SetActive(false);
			poop.SetActive(false);
			bomb.SetActive(false);
			food.SetActive(false);
			foodModels.SetActive(false);
			unbeatModels.SetActive(false);
			StartCoroutine(createItemProcess());
		}
	}
	
	// while the clock runs, one random item every waitTime seconds at a random node of a random path
	IEnumerator createItemProcess()
	{
		// Resuming a frame later lets the Start methods of other managers in the scene run first,
		// so their instance fields are set before they are read below.
		yield return null;
		
		while(true)
		{
			if(!TimeManager.instance.bStart)
			{
				yield return null;
				continue;
			}
			// Integer Random.Range excludes its maximum, so with 3 paths this picks 0, 1 or 2; the
			// node index works the same way.
			int path = Random.Range(0, PathManager.instance.listPaths.Count);
			Vector3 position = PathManager.instance.getPathPosition(path, Random.Range(0, PathManager.instance.getPathCount(path)));
			// This gives 0 to 3, so food, unbeat, bomb and poop each have a one-in-four chance.
			// Coins are never spawned here.
			switch(Random.Range(0, 4))
			{
				case 0: MakeFood(position); break;
				case 1: MakeUnbeat(position); break;
				case 2: MakeBomb(position); break;
				default: MakePoop(position); break;
			}
			
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	public GameObject getRandomFood()
	{
		int r = Random.Range(0, listFoods.Count);
		// The copy comes out with no parent, so the inactive holder does not hide it once MakeFood
		// re-parents it.
		return Instantiate(listFoods[r]);
	}
	
	public GameObject getRandomUnbeat()
	{
		int r = Random.Range(0, listUnbeats.Count);
		return Instantiate(listUnbeats[r]);
	}
	
	public void MakeFood(Vector3 position)
	{
		// Food and coin set the height to 0.5 before the effect, unbeat and poop raise it by 0.5
		// after the effect, and bomb keeps it. The NavMesh step below replaces the height whenever
		// it finds a point.
		position.y = 0.5f;
		EffectManager.instance.AppearItem(position);
		GameObject g = Instantiate(food);
		g.transform.parent = gameObject.transform;
		g.transform.localScale = Vector3.one;
		g.transform.position = position;
		g.transform.rotation = gameObject.transform.rotation;
		g.SetActive(true);
		Food generate = g.GetComponent<Food>();
		// The Setup values are 20 here and for coin, 30 for unbeat and poop, 40 for bomb, and 300
		// for the dropped bomb and poop.
		generate.Setup(20.0f, NOWSTATE.BEFORE);
		// The template's first model child is swapped for a random food model. Destroy only takes
		// effect at the end of the frame.
		Destroy(generate.model.transform.GetChild(0).gameObject);
		GameObject foodModel = getRandomFood();
		foodModel.transform.parent = generate.model.transform;
		foodModel.transform.localPosition = Vector3.zero;
		foodModel.transform.localScale = Vector3.one;
		
		Vector3 p = generate.transform.position;
		NavMeshHit hit;
		// This looks for the nearest NavMesh point within 500 units in area mask 1 and lifts the
		// item 0.5 above it. If no point is found, the item stays where it was placed.
		if(NavMesh.SamplePosition(p, out hit, 500, 1))
		{
			p = hit.position;
			p.y += 0.5f;
			generate.transform.position = p;
		}
	}
	
	public void MakeCoin(Vector3 position)
	{
		int r = Random.Range(0, 100);
		// Random.Range(0, 100) gives 0 to 99, so the 19 values from 81 to 99 skip the coin and it
		// appears 81 percent of the time.
		if(r > 80) return;
		position.y = 0.5f;
		EffectManager.instance.AppearItem(position);
		GameObject g = Instantiate(coin);
		g.transform.parent = gameObject.transform;
		g.transform.localScale = Vector3.one;
		g.transform.position = position;
		g.transform.rotation = gameObject.transform.rotation;
		g.SetActive(true);
		Coin generate = g.GetComponent<Coin>();
		generate.Setup(20.0f, NOWSTATE.BEFORE);
		SoundManager.instance.MakeCoinDrop();
		
		Vector3 p = generate.transform.position;
		NavMeshHit hit;
		if(NavMesh.SamplePosition(p, out hit, 500, 1))
		{
			p = hit.position;
			p.y += 0.5f;
			generate.transform.position = p;
		}
	}
	
	public void MakeUnbeat(Vector3 position)
	{
		EffectManager.instance.AppearItem(position);
		position.y += 0.5f;
		GameObject g = Instantiate(unbeat);
		g.transform.parent = gameObject.transform;
		g.transform.localScale = Vector3.one;
		g.transform.position = position;
		g.transform.rotation = gameObject.transform.rotation;
		g.SetActive(true);
		Unbeat generate = g.GetComponent<Unbeat>();
		generate.Setup(30.0f, NOWSTATE.BEFORE);
		Destroy(generate.model.transform.GetChild(0).gameObject);
		GameObject unbeatModel = getRandomUnbeat();
		unbeatModel.transform.parent = generate.model.transform;
		unbeatModel.transform.localPosition = Vector3.zero;
		unbeatModel.transform.localScale = Vector3.one;
		
		Vector3 p = generate.transform.position;
		NavMeshHit hit;
		if(NavMesh.SamplePosition(p, out hit, 500, 1))
		{
			p = hit.position;
			p.y += 0.5f;
			generate.transform.position = p;
		}
	}
	
	public void MakeBomb(Vector3 position)
	{
		EffectManager.instance.AppearItem(position);
		GameObject g = Instantiate(bomb);
		g.transform.parent = gameObject.transform;
		g.transform.localScale = Vector3.one;
		g.transform.position = position;
		g.transform.rotation = gameObject.transform.rotation;
		g.SetActive(true);
		Bomb generate = g.GetComponent<Bomb>();
		generate.Setup(40.0f, NOWSTATE.BEFORE);
		
		Vector3 p = generate.transform.position;
		NavMeshHit hit;
		if(NavMesh.SamplePosition(p, out hit, 500, 1))
		{
			p = hit.position;
			p.y += 0.5f;
			generate.transform.position = p;
		}
	}
	
	/// <summary>
	/// Unlike MakeBomb, this lowers y by 0.5, and after snapping it does not lift the bomb, so the
	/// bomb sits right on the NavMesh surface.
	/// </summary>
	public void useBomb(Vector3 position)
	{
		EffectManager.instance.AppearItem(position);
		position.y -= 0.5f;
		GameObject g = Instantiate(bomb);
		g.transform.parent = gameObject.transform;
		g.transform.localScale = Vector3.one;
		g.transform.position = position;
		g.transform.rotation = gameObject.transform.rotation;
		g.SetActive(true);
		Bomb generate = g.GetComponent<Bomb>();
		generate.Setup(300.0f, NOWSTATE.AFTER);
		
		Vector3 p = generate.transform.position;
		NavMeshHit hit;
		if(NavMesh.SamplePosition(p, out hit, 500, 1))
		{
			p = hit.position;
			generate.transform.position = p;
		}
	}
	
	public void MakePoop(Vector3 position)
	{
		EffectManager.instance.AppearItem(position);
		position.y += 0.5f;
		GameObject g = Instantiate(poop);
		g.transform.parent = gameObject.transform;
		g.transform.localScale = Vector3.one;
		g.transform.position = position;
		g.transform.rotation = gameObject.transform.rotation;
		g.SetActive(true);
		Poop generate = g.GetComponent<Poop>();
		generate.Setup(30.0f, NOWSTATE.BEFORE);
		
		Vector3 p = generate.transform.position;
		NavMeshHit hit;
		if(NavMesh.SamplePosition(p, out hit, 500, 1))
		{
			p = hit.position;
			p.y += 0.5f;
			generate.transform.position = p;
		}
	}
	
	public void usePoop(Vector3 position)
	{
		EffectManager.instance.AppearItem(position);
		position.y -= 0.5f;
		GameObject g = Instantiate(poop);
		g.transform.parent = gameObject.transform;
		g.transform.localScale = Vector3.one;
		g.transform.position = position;
		g.transform.rotation = gameObject.transform.rotation;
		g.SetActive(true);
		Poop generate = g.GetComponent<Poop>();
		generate.Setup(300.0f, NOWSTATE.AFTER);
		// Only the dropped poop hides its minimap object; poop placed by MakePoop keeps it.
		generate.minimap.SetActive(false);
		
		Vector3 p = generate.transform.position;
		NavMeshHit hit;
		if(NavMesh.SamplePosition(p, out hit, 500, 1))
		{
			p = hit.position;
			generate.transform.position = p;
		}
	}
	
	public void OnDestroy()
	{
		// Clearing the field lets the next ItemManager's Start claim the instance.
		instance = null;
	}
}
