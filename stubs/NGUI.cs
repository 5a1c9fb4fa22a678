// Stand-in for NGUI, the widget kit the game's screens are made of (outside code, not served): labels, sprites, buttons, toggles, grids and tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; }
public class UISprite : MonoBehaviour { public string spriteName; public float fillAmount = 1f; }
public class UITexture : MonoBehaviour { public Texture mainTexture; }
public class UIPanel : MonoBehaviour { public int depth; }

// Calls a public method of its target by name, with its parameters.
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public object[] parameters = new object[0];

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }
	public void Set(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (target == null) return;
		MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(x => x.Name == methodName)
			.OrderBy(x => x.GetParameters().Length == parameters.Length ? 0 : 1).FirstOrDefault();
		if (m == null) return;
		object[] args = m.GetParameters().Select((p, i) => i < parameters.Length ? parameters[i] : null).ToArray();
		IEnumerator routine = m.Invoke(target, args) as IEnumerator;
		if (routine != null) target.StartCoroutine(routine);
	}
	public static void Execute(List<EventDelegate> list) { foreach (EventDelegate d in list.ToList()) d.Execute(); }
}

public class UIButton : MonoBehaviour { public List<EventDelegate> onClick = new List<EventDelegate>(); }
public class UIToggle : MonoBehaviour { public bool value; public List<EventDelegate> onChange = new List<EventDelegate>(); }

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic }
	public Sorting sorting;
	public float cellHeight = 100f;

	/// <summary>
	/// This stub only stacks children in one column, cellHeight apart; NGUI's grid also lays them
	/// out by cellWidth, maxPerLine and its arrangement.
	/// </summary>
	public void Reposition()
	{
		var list = Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i)).ToList();
		if (sorting == Sorting.Alphabetic) list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
		for (int i = 0; i < list.Count; i++)
		{
			list[i].SetSiblingIndex(i);
			list[i].localPosition = new Vector3(0, -i * cellHeight, 0);
		}
	}
}

// Runs while enabled; at its end it disables itself and executes onFinished.
public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;

	/// <summary>
	/// Tweens here play once, linearly and without delay; NGUI's tweener also has loop and
	/// ping-pong styles, a delay and an animation curve.
	/// </summary>
	void Update()
	{
		factor = duration > 0 ? Math.Min(1f, factor + Time.deltaTime / duration) : 1f;
		Sample(factor);
		if (factor < 1f) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
	public void ResetToBeginning() { factor = 0; Sample(0); }
	public void Play() { enabled = true; }
	protected virtual void Sample(float f) { }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f, value = 1f;
	/// <summary>
	/// Only value changes in this stub; NGUI's TweenAlpha sets the alpha of the widget or panel it
	/// is on.
	/// </summary>
	protected override void Sample(float f) { value = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

// The camera that sees the widgets: Raycast tells whether a widget's collider lies under a screen point.
public class UICamera : MonoBehaviour
{
	static List<UICamera> list = new List<UICamera>();
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	public static bool Raycast(Vector3 inPos)
	{
		RaycastHit hit;
		return list.Any(c => c.GetComponent<Camera>() != null && Physics.Raycast(c.GetComponent<Camera>().ScreenPointToRay(inPos), out hit, 1000f));
	}
}
