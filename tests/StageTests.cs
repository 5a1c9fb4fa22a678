/*
 * Drives the "Basic" stage through scripted Run commands (wait, touch, release, call) and checks
 * its play end to end: clock and music, pad movement, guards, items, people, effects and sounds,
 * buildings and meetings. StageGame gives the tests shared helpers: Stage loads the level and
 * waits two seconds, All gathers components from active objects, At turns a position into a call
 * argument, and Digit reads a digit display. Each test reads results from the game's singletons,
 * from Engine.Objects and from the Engine.printed log. Preferences such as BGM and SOUND are set
 * before a fresh Start so that the reloaded stage reads them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The stage's helpers: the "Basic" stage, its live scripts and places.
public abstract class StageGame : Game
{
	// Far outside the guards' beat: no guard ever sees the pet there.
	protected static readonly Vector3 Away = new Vector3(0, 0.5f, -40);

	// The stage, two seconds in: the clock has just started.
	protected Player Stage()
	{
		Start("Basic");
		Run("wait 2");
		return Player.instance;
	}
	/// <summary>
	/// Invariant culture keeps '.' as the decimal mark, so commas only separate the parts: (0, 0.5,
	/// -40) becomes "0,0.5,-40" and not the ambiguous "0,0,5,-40".
	/// </summary>
	protected static string At(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", v.x, v.y, v.z); }
	protected static List<T> All<T>() where T : Component
	{
		// Only active objects count, and those without a T are dropped; the list keeps
		// Engine.Objects order, which tests rely on when they index guards[0], guards[1] and
		// guards[2].
		return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
	}
	protected static bool Exists(string name) { return Engine.Objects.Any(o => o.name == name); }
	/// <summary>
	/// Assert.Single fails unless exactly one digit object is lit; the lit object's index is the
	/// shown digit, so a lit fifth object reads 4.
	/// </summary>
	protected static int Digit(List<GameObject> digits) { return digits.IndexOf(Assert.Single(digits, d => d.activeSelf)); }
}

public class StageTests : StageGame
{
	[Fact]
	public void ClockStartsTwoSecondsInCountsTheScoreAndPlaysMusic()
	{
		Start("Basic");
		// At 1.5 s the clock has not started and the start sound has not played.
		Run("wait 1.5");
		TimeManager time = TimeManager.instance;
		Assert.False(time.bStart);
		Assert.False(Printed("sound GameStart(Clone)"));
		// 5 s in all: the clock runs, and the seconds digit, score and label all read 4.
		Run("wait 3.5");
		Assert.True(time.bStart);
		Assert.True(Printed("sound GameStart(Clone)"));
		Assert.InRange(time.leftTime, 4f, 4.5f);
		Assert.Equal(4, Digit(time.listSec2));
		Assert.Equal(4, GameManager.instance.score);
		Assert.Equal("4", Text("labelScore"));
		Transform tracks = Find("BGMManager").transform;
		// Exactly one of the first three music tracks plays.
		Assert.Single(Enumerable.Range(0, 3), i => tracks.GetChild(i).gameObject.activeSelf);

		// With BGM off before the reload, no track child is active and no track sound is logged.
		PlayerPrefs.SetInt("BGM", 0);
		Start("Basic");
		Run("wait 1");
		Assert.DoesNotContain(Enumerable.Range(0, 3), i => Find("BGMManager").transform.GetChild(i).gameObject.activeSelf);
		Assert.DoesNotContain(Engine.printed, l => l.StartsWith("sound Track"));
	}

	[Fact]
	public void PadRunsThePetAndTheCameraAndMinimapFollow()
	{
		Player p = Stage();
		Transform view = CameraManager.instance.transform;
		Vector3 start = p.transform.position, viewStart = view.position;
		p.FoodGage = 1;	// the gauge after 20 s of play
		// Holding this pad point runs the pet along -x at 7.5 units a second, so it is 7.5 units
		// from its start after 1 s.
		Run("touch 360 240", "wait 1");
		Assert.Equal(PLAYERSTATE.RUN, p.state);
		Assert.True(p.ani.IsPlaying("run"));
		Assert.Equal(7.5f, p.Distance, 3);
		Assert.Equal(start + new Vector3(-7.5f, 0, 0), p.transform.position);
		Assert.True(view.position.x < viewStart.x - 4);
		// While running, the camera's orthographic size sits between 7.8 and 8.
		Assert.InRange(CameraManager.instance.mainCamera.orthographicSize, 7.8f, 8f);
		// The minimap stays 30 units above the pet.
		Assert.Equal(p.transform.position + new Vector3(0, 30, 0), MiniMapManager.instance.transform.position);
		// One second of running drains the gauge from 1 to between 0.96 and 0.98.
		Assert.InRange(p.foodGage.fillAmount, 0.96f, 0.98f);
		Run("release", "wait 0.1");
		// The position is taken 0.1 s after release; the pet must not drift during the next 0.5 s.
		Vector3 stop = p.transform.position;
		Run("wait 0.5");
		Assert.Equal(PLAYERSTATE.IDLE, p.state);
		Assert.False(p.ani.IsPlaying("run"));
		Assert.Equal(stop, p.transform.position);
	}

	[Fact]
	public void GuardsPatrolChaseCaptureAndEndTheRun()
	{
		Start("Lobby");
		// The lobby path selects the beach stage, and 4 s of waits land it in "Basic".
		Run("wait 1", "call Lobby.StartBTN", "call Lobby.SelectBeach", "wait 1.5", "wait 2.5");
		Assert.Equal("Basic", Application.loadedLevelName);
		Player p = Player.instance;
		// The pet starts out of sight so the guard's first state is PATROL.
		p.agent.Warp(Away);
		Enemy guard = All<Enemy>()[0];
		Assert.Equal(1, EnemyManager.instance.nowEnemyNumber);
		Vector3 was = guard.transform.position;
		Run("wait 0.5");
		Assert.Equal(EnemyMode.PATROL, guard.state);
		Assert.True(guard.agent.hasPath);
		Assert.NotEqual(was, guard.transform.position);
		// Three rounds, with life 1, 0 and then -1: a guard 5 units away chases, one 1 unit away
		// chases fast and takes a life each time, and after the third catch the pet is in DIE.
		for (int life = 1; life >= -1; life--)
		{
			guard.agent.Warp(Away + new Vector3(5, 0, 0));
			Run("wait 0.04");
			Assert.Equal(EnemyMode.CHASE, guard.state);
			guard.agent.Warp(Away + Vector3.right);
			Run("wait 0.04");
			Assert.Equal(EnemyMode.CHASE_FAST, guard.state);
			Assert.Equal(life, p.life);
			Run("wait 1.3");
		}
		Assert.Equal(PLAYERSTATE.DIE, p.state);
		Assert.Contains(Enumerable.Range(0, Find("EffectManager").transform.childCount),
			i => Find("EffectManager").transform.GetChild(i).name == "CrashDust effect(Clone)");
		Assert.False(Printed("sound GameOver(Clone)"));
		// The game-over sound comes only after this further 3 s, when score and time are saved and
		// the run returns to the lobby.
		Run("wait 3");
		Assert.True(Printed("sound GameOver(Clone)"));
		float score = PlayerPrefs.GetFloat("preScore");
		Assert.True(score > 5);
		Assert.True(PlayerPrefs.GetFloat("preTime") > 5);
		// The expected line joins the saved float into the string by plain concatenation.
		Assert.True(Printed("[Play Games] reported " + score + " to YOUR_LEADERBOARD_ID_SCORE"));
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void ItemsArePickedUpDroppedAndRunOut()
	{
		Player p = Stage();
		p.agent.Warp(Away);
		Run("wait 11");	// over two waitTimes, no item asked for
		List<Vector3> nodes = All<Gen>().Select(g => g.transform.position).ToList();
		List<ItemBase> placed = All<ItemBase>();
		Assert.Equal(3, placed.Count);
		// Each placed item sits over some Gen node in x and z; its height may differ.
		Assert.All(placed, i => Assert.Contains(nodes, n => n.x == i.transform.position.x && n.z == i.transform.position.z));
		// This food is kept as lying so that the test can check near its end that it expires.
		Run("call ItemManager.MakeFood " + At(Away + new Vector3(5, 0, 0)), "wait 3");
		GameObject lying = Find("food(Clone)");
		System.Action<string, Vector3> make = (maker, at) => Run("call ItemManager." + maker + " " + At(at), "wait 0.04");
		int score = 0;
		// A pickup may not happen at once, so coins keep being made on the pet, at most 50 times,
		// until one is taken; score is read before each try, so the gain of 30 or 31 belongs to
		// that pickup.
		for (int i = 0; p.coin == 0 && i < 50; i++)
		{
			score = GameManager.instance.score;
			make("MakeCoin", Away);
		}
		Assert.Equal(1, p.coin);
		Assert.InRange(GameManager.instance.score - score, 30, 31);
		Assert.False(Exists("coin(Clone)"));
		make("MakeFood", Away);
		// The first food adds a poop and lifts the gauge to 1.45–1.5.
		Assert.Equal(1, p.poop);
		Assert.InRange(p.FoodGage, 1.45f, 1.5f);
		p.FoodGage = 0.5f;	// hungry after a long run
		make("MakeFood", Away);
		// At 0.5 the food lifts the gauge to 0.65–0.7 and adds no poop.
		Assert.Equal(1, p.poop);
		Assert.InRange(p.FoodGage, 0.65f, 0.7f);
		make("MakeBomb", Away);
		make("MakePoop", Away);
		Assert.Equal(new[] { 1, 2 }, new[] { p.bomb, p.poop });

		// Each use drops its item where the pet stands, and the pet then moves 6 units on: the
		// banana spends a poop and the bomb spends the bomb.
		Run("call Player.useBanana");
		p.agent.Warp(Away + new Vector3(-6, 0, 0));
		Run("call Player.useBomb");
		p.agent.Warp(Away + new Vector3(-12, 0, 0));
		Assert.Equal(new[] { 0, 1 }, new[] { p.bomb, p.poop });
		List<Enemy> guards = All<Enemy>();
		// Each guard is warped onto one dropped item; both fall, and both count as kills.
		guards[0].agent.Warp(Away);
		Run("wait 0.04");
		guards[1].agent.Warp(Away + new Vector3(-6, 0, 0));
		Run("wait 0.04");
		Assert.Equal(EnemyMode.BOMB_FALL, guards[0].state);
		Assert.Equal(EnemyMode.BOMB_FALL, guards[1].state);
		Assert.True(Exists("Booms effect(Clone)"));
		Assert.Equal(2, EnemyManager.instance.KillEnemyNumber);
		Run("wait 1");
		Assert.Equal("2", Text("labelKillNumber"));
		// Unity's == treats destroyed objects as null, so both guards are gone.
		Assert.True(guards[0] == null && guards[1] == null);

		p.booster = 1;
		// BoosterOn spends the booster and makes the pet unbeatable.
		Run("call Player.BoosterOn");
		Assert.True(p.bUnbeatable);
		Assert.Equal(0, p.booster);
		make("MakeUnbeat", p.transform.position);
		Assert.True(p.bUnbeatable);
		// An unbeatable pickup keeps the pet unbeatable at double scale.
		Assert.Equal(Vector3.one * 2, p.transform.localScale);
		guards[2].agent.Warp(p.transform.position + Vector3.right);
		Run("wait 0.04");
		Assert.Equal(EnemyMode.BOMB_FALL, guards[2].state);
		// A guard that touches the unbeatable pet falls, and life stays at 2.
		Assert.Equal(2, p.life);
		// The implicit bool turns false once the object is destroyed, so the food is gone within
		// 13 s.
		Assert.True(lying);
		Run("wait 13");
		Assert.False(lying);
	}

	[Fact]
	public void PeopleAreDressedByKindTalkAndHateABump()
	{
		Player p = Stage();
		// Each person object name is mapped to a pattern for its model name; a 1 or 2 may follow
		// before "(Clone)".
		var dress = new Dictionary<string, string> {
			{ "People", "(Males|Females)" }, { "People swimer", "(MalesSwim|FemalesSwim)" }, { "People referee", "MalesReferee" },
			{ "People playerBlue", "MalesPlayer1" }, { "People playerRed", "MalesPlayer2" } };
		foreach (var d in dress)
		{
			People person = Find(d.Key).GetComponent<People>();
			Assert.Matches("^" + d.Value + @"[12]?\(Clone\)$", person.model.name);
			Assert.Same(person.model.GetComponent<Animation>(), person.ani);
			// The model is the person's only child.
			Assert.Equal(1, person.transform.childCount);
		}
		People plain = Find("People").GetComponent<People>();
		plain.haveFruits = -1;	// one with nothing to give
		Run("touch 160 240");
		// The pad is held for at most 60 steps of 0.04 s, until the person turns to HATE.
		for (int i = 0; plain.state != PeopleMode.HATE && i < 60; i++) Run("wait 0.04");
		Run("release");
		Assert.True(plain.ani.IsPlaying("evil"));

		p.agent.Warp(Away);
		List<People> people = All<People>();
		People talker = null;
		// Waits up to 750 steps (30 s) until someone has talked and gone back to IDLE and the
		// plain person has left HATE.
		for (int i = 0; i < 750 && (talker == null || talker.state != PeopleMode.IDLE || plain.state == PeopleMode.HATE); i++)
		{
			Run("wait 0.04");
			// The first person seen talking is kept, so later talkers do not replace it.
			talker = talker ?? people.FirstOrDefault(x => x.state == PeopleMode.TALK);
		}
		Assert.Equal(PeopleMode.IDLE, talker.state);
		Assert.NotEqual(PeopleMode.HATE, plain.state);

		// A person comes with -1, 0 or 1 fruit; one with a fruit gives it on a bump, and the pet has one more poop.
		for (int i = 0; i < 40 && plain.haveFruits != 1; i++) { p = Stage(); plain = Find("People").GetComponent<People>(); }
		int poop = p.poop;
		Run("touch 160 240");
		// The bump goes until LOVE; the person then plays "give", drops to 0 fruits, and the pet
		// gains a poop.
		for (int i = 0; plain.state != PeopleMode.LOVE && i < 60; i++) Run("wait 0.04");
		Run("release");
		Assert.True(plain.ani.IsPlaying("give"));
		Assert.Equal((0, poop + 1), (plain.haveFruits, p.poop));
	}

	[Fact]
	public void EffectsAndSoundsAreMadeWhereAskedAndRespectTheSoundSetting()
	{
		Stage();
		string[] effects = { "MakeBoom Booms", "AppearItem ItemUse", "DisappearFirework DisappearFire", "DisappearDusts DisappearDust",
			"Working WorkingDust", "MakeHit Hit", "MakePoop PoopEffect", "MakeFoodEat FoodEat", "MakeItemEat ItemEat", "MakeCrashDust CrashDust" };
		foreach (string[] e in effects.Select(e => e.Split(' ')))
		{
			Run("call EffectManager." + e[0] + " 3,0,4");
			GameObject made = Find(e[1] + " effect(Clone)");
			// MakeBoom places its effect one unit below the asked point; the others place theirs
			// at the point, except CrashDust, which may lie up to 1 unit off in x and z.
			Vector3 off = made.transform.position - new Vector3(3, e[0] == "MakeBoom" ? 1 : 0, 4);
			Assert.True(made.activeInHierarchy && off.y == 0 && Mathf.Abs(off.x) <= 1 && Mathf.Abs(off.z) <= 1);
			Assert.True(e[0] == "MakeCrashDust" || off == Vector3.zero, e[0]);
		}

		string[] sounds = { "MakeAnimal Cat1", "MakeAnimalOver Cat2", "MakeAppearItem ItemAppear", "MakeEatItem ItemEat",
			"MakeExplosion Boom", "MakePoopEffect PoopOut", "MakePoopUse PoopIn", "MakeUnbeat Unbeat", "MakeFirework Firework",
			"MakeHit Punch", "MakeGameStart GameStart", "MakeGameOver GameOver", "MakeCoinDrop CoinDrop", "MakeClick ClickButton",
			"MakeOBJClick PopupOpen", "MakeAppear Appear" };
		foreach (string[] s in sounds.Select(s => s.Split(' ')))
		{
			// Only lines logged after this count is taken are checked, so each call must log
			// exactly one sound.
			int before = Engine.printed.Count;
			Run("call SoundManager." + s[0]);
			Assert.Matches("^sound " + s[1] + @"[12]?\(Clone\)$", Assert.Single(Engine.printed.Skip(before)));
		}
		// The ItemEat sound object is still there at 0.7 s and gone by 0.9 s.
		Run("wait 0.7");
		Assert.True(Exists("ItemEat(Clone)"));
		Run("wait 0.2");
		Assert.False(Exists("ItemEat(Clone)"));

		PlayerPrefs.SetInt("SOUND", 0);
		Stage();
		Assert.False(IGUEvent.instance.SOUND);
		foreach (string s in sounds) Run("call SoundManager." + s.Split(' ')[0]);
		// With SOUND off, no effect sound is logged; track lines are excluded because the BGM
		// setting governs music.
		Assert.DoesNotContain(Engine.printed, l => l.StartsWith("sound") && !l.StartsWith("sound Track"));
	}

	[Fact]
	public void BuildingsHidingThePetTurnWhite()
	{
		Player p = Stage();
		// Sorted by x from largest to smallest, so buildings[0] is the building with the greatest
		// x.
		MeshRenderer[] buildings = All<MeshRenderer>().OrderByDescending(b => b.transform.position.x).ToArray();
		Material white = MapManager.instance.whiteBuilding;
		// At x = 10 only the first building hides the pet, at x = -12 only the second, and at the
		// origin neither does.
		p.agent.Warp(new Vector3(10, 0.5f, -6));
		Run("wait 0.4");
		// The hiding building takes the shared white material itself, while the other keeps the
		// material named "building".
		Assert.Same(white, buildings[0].material);
		Assert.Equal("building", buildings[1].material.name);
		p.agent.Warp(new Vector3(-12, 0.5f, -6));
		Run("wait 0.4");
		Assert.Equal("building", buildings[0].material.name);
		Assert.Same(white, buildings[1].material);
		p.agent.Warp(new Vector3(0, 0.5f, 0));
		Run("wait 0.4");
		Assert.DoesNotContain(buildings, b => b.material == white);
	}

	[Fact]
	public void PetWalksToAPersonMeetsAndPeoplesMoveEnds()
	{
		Player p = Stage();
		People person = Find("People").GetComponent<People>();
		Run("call Player.ReservePeople People");
		Assert.Same(person, p.reservePeople);
		Assert.True(p.agent.hasPath);
		Run("wait 0.3");
		// After 0.3 s on its path the pet is between x = 1.5 and 3.
		Assert.InRange(p.transform.position.x, 1.5f, 3f);
		Run("wait 1");
		// On arrival the pet is in MEET and plays "happy", and both the reservation and the path
		// are cleared.
		Assert.Equal(PLAYERSTATE.MEET, p.state);
		Assert.Null(p.reservePeople);
		Assert.False(p.agent.hasPath);
		Assert.True(p.ani.IsPlaying("happy"));
		Run("call Player.ReservePeople People", "touch 360 240", "wait 0.1", "release", "wait 1");	// a move drops the meeting
		Assert.Null(p.reservePeople);
		Assert.Equal(PLAYERSTATE.IDLE, p.state);

		person.state = PeopleMode.MOVE;	// nothing in the game sends people walking yet
		person.agent.SetDestination(person.transform.position + new Vector3(0, 0, 2));
		Run("wait 0.3");
		// The person walks 2 units, is still in MOVE at 0.3 s, and is back in IDLE by 0.7 s.
		Assert.Equal(PeopleMode.MOVE, person.state);
		Run("wait 0.4");
		Assert.Equal(PeopleMode.IDLE, person.state);
	}
}
