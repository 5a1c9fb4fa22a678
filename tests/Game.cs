using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;

// Every test starts the game fresh on the start program's host: a new phone with nothing saved.
// The engine state is static, so the tests run one at a time (xunit.runner.json).
public abstract class Game
{
	protected readonly Host host = new Host();

	protected Game()
	{
		// Engine, prefs and every fake service keep static state, so each is reset here; otherwise
		// one test's saves, sign-in refusal or store result would leak into the next.
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		PlayGamesPlatform.Reset();
		PlayGamesPlatform.refuseSignIn = false;
		// Ranking tests move this clock to place reports in earlier day, week or all-time spans.
		PlayGamesPlatform.clock = () => DateTime.Now;
		Advertisement.result = ShowResult.Finished;
		Store.pays = false;
		Engine.output = null;
	}

	protected void Start(string scene) { host.Start(scene); }
	protected void Run(params string[] commands) { foreach (string c in commands) host.Run(c); }
	protected T Script<T>() where T : Component { return host.Script<T>(); }
	protected GameObject Find(string name) { return host.Find(name); }
	protected bool Printed(string line) { return Engine.printed.Contains(line); }
	protected string Text(string name) { return Find(name).GetComponent<UILabel>().text; }
}
