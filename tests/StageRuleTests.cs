/*
 * Checks stage rules after Stage() starts a run. It covers how counted time becomes clock digits,
 * how the camera's size and position follow the pet's state, and where guards spawn and how many
 * may exist. Tests move the pet with agent.Warp, keep it unbeatable, and read the singletons after
 * short waits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageRuleTests : StageGame
{
	[Fact]
	public void ClockDigitsRollOverToMinutesAndHours()
	{
		Stage();
		TimeManager time = TimeManager.instance;
		// The digits are hour, minute tens, minute ones, second tens and second ones. 59.9 plus
		// the 0.2 wait passes 60 and reads 0:01:00, 659.9 reads 0:11:00, and 3599.9 reads 1:00:00.
		foreach (var (left, shown) in new[] { (59.9f, new[] { 0, 0, 1, 0, 0 }), (659.9f, new[] { 0, 1, 1, 0, 0 }), (3599.9f, new[] { 1, 0, 0, 0, 0 }) })
		{
			time.leftTime = left;
			Run("wait 0.2");
			Assert.Equal(shown, new[] { time.listHour, time.listMin1, time.listMin2, time.listSec1, time.listSec2 }.Select(Digit));
		}
	}

	[Fact]
	public void CameraZoomsByStateAndStaysOnADeadPet()
	{
		Player p = Stage();
		p.agent.Warp(Away);
		Camera camera = CameraManager.instance.mainCamera;
		// Touching at x 360 gives first sprint at size 8. Unbeatable with a touch at x 160 gives
		// sprint at size 9. Release gives idle at size 7, with the camera 3 ahead of the pet on x.
		Run("touch 360 240", "wait 2.5");
		Assert.Equal(CAMERASTATE.FIRSTSPRINT, CameraManager.instance.nowState);
		Assert.Equal(8f, camera.orthographicSize, 1);
		Run("call Player.intoUnbeatable", "touch 160 240", "wait 2.5");
		Assert.Equal(CAMERASTATE.SPRINT, CameraManager.instance.nowState);
		Assert.Equal(9f, camera.orthographicSize, 1);
		Run("release", "wait 2.5");
		Assert.Equal(CAMERASTATE.IDLE, CameraManager.instance.nowState);
		Assert.Equal(7f, camera.orthographicSize, 1);
		Assert.Equal(p.transform.position.x + 3, camera.transform.position.x, 1);
		// After death the camera centres on the pet in x and z.
		Run("call Player.SetDie", "wait 2.5");
		Assert.Equal(p.transform.position.x, camera.transform.position.x, 1);
		Assert.Equal(p.transform.position.z, camera.transform.position.z, 1);
	}

	[Fact]
	public void GuardsSpawnOutOfViewUpToTheLimit()
	{
		Player p = Stage();
		List<Gen> gens = All<Gen>();
		var seen = new HashSet<Enemy>(All<Enemy>());
		int inView = 0;
		// The pet, kept unbeatable (guards that touch it fall, more come), stands first where no guard sees it, till the limit,
		// then where three spawn points are in view.
		foreach (var (at, until) in new[] { (Away, 23f), (new Vector3(7, 0.5f, 10.6f), 59f) })
		{
			p.agent.Warp(at);
			for (int f = 0; f < 1000 && TimeManager.instance.leftTime < until; f++)
			{
				if (p.unbeatableTime < 1) Run("call Player.intoUnbeatable");
				Run("wait 0.04");
				foreach (Enemy guard in All<Enemy>().Where(seen.Add))
				{
					// Each new guard must stand on exactly one generator, and that generator must
					// not be active.
					Assert.False(Assert.Single(gens, g => g.transform.position == guard.transform.position).active);
					// inView counts the spawns made while any generator was active.
					if (gens.Any(g => g.active)) inView++;
				}
				// EnemyManager waits only once nowEnemyNumber is past maxEnemy, so one more than maxEnemy spawn.
				Assert.InRange(EnemyManager.instance.nowEnemyNumber, 0, TimeManager.instance.sec / 30 + 11);
				// While leftTime is between 21 and 23, exactly 11 guards exist.
				if (until == 23f && TimeManager.instance.leftTime > 21) Assert.Equal(11, EnemyManager.instance.nowEnemyNumber);
			}
		}
		Assert.True(inView > 10);
	}
}
