/*
 * Drives the game from typed text. The constructor maps scene names to builders. Start resets the
 * engine and loads one scene. Run turns each line into frame steps, touches, mouse clicks, keys,
 * reflective method calls or screen dumps. Find and Script pick an object or component by name or
 * type, preferring active ones, and Call, Press, Show and Convert build on them. Any exception
 * inside a command is caught by Run and printed, not thrown, so the input loop keeps going.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The phone's part: loads the game's scenes, runs the frames and turns typed commands into the player's input.
public partial class Host
{
	public Host()
	{
		Engine.scenes["Logo"] = BuildLogo;
		Engine.scenes["Lobby"] = BuildLobby;
		// The four stage scenes share one builder, BuildStage, so every stage starts with the same
		// objects.
		foreach (string stage in new[] { "Basic", "Stadium", "Stadium_Baseball", "Golf Field" }) Engine.scenes[stage] = BuildStage;
	}

	// A fresh launch of the app: nothing running, nobody signed in yet.
	public void Start(string scene)
	{
		Engine.Reset();
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		Engine.LoadScene(scene);
		Engine.Step();	// the first frame starts every script before the player can touch the screen
	}

	public void Wait(float seconds)
	{
		// Runs Math.Round(seconds / frameStep) frames, and Math.Round rounds ties to even: if
		// frameStep were 0.04, then 0.1 second gives 2.5 and so 2 frames. The loop also ends early
		// once a frame sets quitRequested.
		for (int i = 0; i < Math.Round(seconds / Engine.frameStep) && !Engine.quitRequested; i++) Engine.Step();
	}

	public void Run(string line)
	{
		// Empty entries are dropped, so repeated spaces are harmless. rest rejoins the words after
		// the command with single spaces, which lets press and show take names like Sprite PADBG.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = string.Join(" ", words.Skip(1));
		// A missing argument word, a bad number or an unknown key name all land in the catch. For
		// a reflective call, the inner exception is printed, which is the one the game code threw.
		try
		{
			switch (words[0])
			{
				case "wait": Wait(Number(words[1])); break;
				case "call": Call(words[1], words.Skip(2).ToArray()); break;
				case "press": Press(rest); break;
				// touch replaces any current touches with one and steps no frame, and release
				// clears them. Only click and key step a frame themselves.
				case "touch": Input.touches.Clear(); Input.touches.Add(new Touch { position = new Vector2(Number(words[1]), Number(words[2])) }); break;
				case "release": Input.touches.Clear(); break;
				case "click": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); Input.mouseDown = true; Engine.Step(); break;
				case "key": Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Engine.Step(); break;
				case "show": Show(rest); break;
				default: Engine.Print("unknown command " + words[0]); break;
			}
		}
		catch (Exception e) { Engine.Print("cannot " + line.Trim() + ": " + (e.InnerException ?? e).Message); }
	}

	/// <summary>
	/// Uses the invariant culture, so 0.5 parses the same under any system locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// The newest live object of that name (an inactive one if no other has it).
	public GameObject Find(string name)
	{
		var named = Engine.Objects.Where(o => o.name == name).ToList();
		// Among same-named objects, the last active one in Engine.Objects wins. Only if none is
		// active is the last inactive one returned, which lets Show and Convert reach hidden
		// templates like MissionOriginal.
		GameObject found = named.LastOrDefault(o => o.activeInHierarchy) ?? named.LastOrDefault();
		if (found == null) throw new ArgumentException("no object " + name);
		return found;
	}

	// The live script of that type, as a button's target would be.
	public Component Script(Type type)
	{
		var scripts = Engine.Objects.Select(o => o.GetComponent(type)).Where(c => c != null).ToList();
		Component found = scripts.LastOrDefault(c => c.gameObject.activeInHierarchy) ?? scripts.LastOrDefault();
		if (found == null) throw new ArgumentException("no live " + type.Name);
		return found;
	}
	public T Script<T>() where T : Component { return (T)Script(typeof(T)); }

	// What an NGUI button does: calls a public method of the live script by name.
	public object Call(string target, params string[] args)
	{
		int dot = target.LastIndexOf('.');
		// Splits at the last dot, so Lobby.StartBeach means type Lobby and method StartBeach. The
		// type is searched in the assembly holding Player first, then in the engine's. A target
		// with no dot makes Substring throw, and Run reports it.
		Type type = typeof(Player).Assembly.GetType(target.Substring(0, dot)) ?? typeof(GameObject).Assembly.GetType(target.Substring(0, dot));
		if (type == null) throw new ArgumentException("no script " + target.Substring(0, dot));
		Component script = Script(type);
		// An overload whose parameter count equals the argument count is preferred; otherwise the
		// first one with that name is used. No method of that name makes First throw.
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == target.Substring(dot + 1))
			.OrderBy(m => m.GetParameters().Length == args.Length ? 0 : 1).First();
		// Missing trailing arguments get the parameter's default value, else zero for value types
		// or null. Extra arguments are ignored.
		object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType)
			: p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
		object result = method.Invoke(script, values);
		// A returned IEnumerator is started as a coroutine on the script. Any other non-void
		// result is printed.
		if (result is IEnumerator) ((MonoBehaviour)script).StartCoroutine((IEnumerator)result);
		else if (method.ReturnType != typeof(void)) Engine.Print(result == null ? "null" : result.ToString());
		return result;
	}

	object Convert(string arg, Type type)
	{
		// A Vector3 is written as x,y,z with no spaces, such as 1,0,2.5, because spaces split the
		// command.
		if (type == typeof(Vector3)) { float[] v = arg.Split(',').Select(Number).ToArray(); return new Vector3(v[0], v[1], v[2]); }
		if (type == typeof(GameObject)) return Find(arg);
		// The argument names an object; if that object lacks the component, GetComponent gives
		// null and null is passed on.
		if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponent(type);
		if (type.IsEnum) return Enum.Parse(type, arg);
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	// A tap on a widget: a toggle flips, a button runs its onClick.
	public void Press(string name)
	{
		GameObject g = Find(name);
		if (!g.activeInHierarchy) throw new ArgumentException("no live " + name);
		UIToggle toggle = g.GetComponent<UIToggle>();
		// value flips before onChange runs, so the handler sees the new state. An object with both
		// a toggle and a button gets both actions.
		if (toggle != null) { toggle.value = !toggle.value; EventDelegate.Execute(toggle.onChange); }
		UIButton button = g.GetComponent<UIButton>();
		if (button != null) EventDelegate.Execute(button.onClick);
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
	static IEnumerable<UILabel> Labels(IEnumerable<GameObject> objects)
	{
		return objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<UILabel>()).Where(l => l != null && l.text != "");
	}
	static IEnumerable<GameObject> Subtree(Transform t)
	{
		// Pre-order walk: the object itself, then each child's subtree in child order.
		return new[] { t.gameObject }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Subtree(t.GetChild(i))));
	}

	// What the screen shows: every live label, or the live children of one object.
	public void Show(string name)
	{
		if (name == "")
		{
			Engine.Print("scene " + Application.loadedLevelName);
			// Newlines become " / " so each label prints on one line.
			foreach (UILabel label in Labels(Engine.Objects)) Engine.Print(Path(label.transform) + ": " + label.text.Replace("\n", " / "));
			return;
		}
		Transform parent = Find(name).transform;
		Engine.Print(name + " " + parent.position);
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			// Each active child prints its local position and the texts of every active, non-empty
			// label in its subtree, joined by " | ".
			string texts = string.Join(" | ", Labels(Subtree(child)).Select(l => l.text.Replace("\n", " / ")));
			Engine.Print(child.name + " " + child.localPosition + (texts == "" ? "" : " " + texts));
		}
	}
}
