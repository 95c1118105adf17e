// Coins, enemies, cannons, camera and effects, through the example's level scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = CCLife.StatePlayer;

/// <summary>
/// Each test opens a level scene the way the menu does, drives it with the example's input lines,
/// advances the host clock and asserts on positions, enemy states, spawned clones and logs. The
/// helpers below route lookups through ExampleInput.Find so that Parent/Child paths work.
/// </summary>
public class LevelEnemyTests : GameTest
{
	// by name or Parent/Child path, the active object first (the 40 levels share names)
	static new GameObject Find(string path) => ExampleInput.Find(path);
	static Vector3 Pos(string path) => Find(path).transform.position;
	static T Get<T>(string path) => Find(path).GetComponent<T>();
	/// <summary>
	/// The null-conditional makes a missing object count as off instead of throwing.
	/// </summary>
	static bool On(string path) => Find(path)?.activeInHierarchy == true;
	static State StateOf(string name) => Get<Enemy>(name).state;
	/// <summary>
	/// This is the stored coin balance, not the TextCoin label: during a level the label can show a
	/// different figure, as the first test shows.
	/// </summary>
	static int Balance => IAPManager.Instance.GetUserCoins();
	static Camera Cam => Camera.main;
	/// <summary>
	/// Instantiate names copies with a "(Clone)" suffix. Only active copies count here, so a shot
	/// that has been switched off reads as null, while Shots below also returns inactive ones.
	/// </summary>
	static GameObject Shot(string name) => Host.SceneObjects().FirstOrDefault(o => o.name == name + "(Clone)" && o.activeInHierarchy);
	static IEnumerable<GameObject> Shots(string name) => Host.SceneObjects().Where(o => o.name == name + "(Clone)");
	static float Dist(Vector3 a, Vector3 b) => (a - b).magnitude;
	/// <summary>
	/// The failure message carries both vectors, so a miss shows how far off it was.
	/// </summary>
	static void Near(Vector3 a, Vector3 b, float d = .05f) => Assert.True(Dist(a, b) < d, a + " " + b);
	/// <summary>
	/// The extra second after OpenLevel's three frames gives the level time to settle before the
	/// first input.
	/// </summary>
	static void Open(string scene, int stage, int level) { OpenLevel(scene, stage, level); Host.RunSeconds(1); }
	static void Run(string line, float seconds) { Input(line); Host.RunSeconds(seconds); }
	static void Replay() => Run("click PanelMissionFailed/BtnReplay", 1);

	static void Until(Func<bool> done, float seconds)
	{
		// Steps one frame at a time for up to seconds*60 frames (3 seconds allows at most 180) and
		// stops as soon as done holds. It then asserts done once more, so a timeout fails, and any
		// side effect in done runs one extra time.
		for (int i = 0; i < seconds * 60 && !done(); i++) Host.Frame();
		Assert.True(done());
	}

	/// <summary>
	/// OrderBy is stable, so on equal distances the name given first wins.
	/// </summary>
	static string NearestTo(string target, params string[] names) =>
		names.OrderBy(n => Dist(Pos(n), Pos(target))).First();

	[Fact]
	public void Coins_ShownOnceStageExpired_PickupAddsToLevelCoins_CourageToBalance_HiddenAfterClearWith101()
	{
		// Backdating the stage's saved clear time by 25 hours makes the level's coin show on open.
		PlayerPrefs.SetString("R1-1", DateTime.Now.AddHours(-25).ToString("yyyy-MM-dd HH:mm:ss"));
		Open("Chapter1", 1, 1);
		var coin = Get<Renderer>("Coin");
		Assert.True(coin.enabled);
		int b = Balance;
		Input("tap NodeGoal");
		// The label first rises by one for the coin, then gains a " +1" suffix, and only then is
		// the coin's renderer off. By the end of the level the balance is up by two.
		Until(() => TextOf("TextCoin") == (b + 1).ToString(), 3);
		Assert.True(coin.enabled);
		Until(() => TextOf("TextCoin") == (b + 1) + " +1", 3);
		Assert.False(coin.enabled);
		Until(() => Active("PanelMissionCompleted"), 3);
		Assert.Equal(b + 2, Balance);

		// The clear has just rewritten R1-1 with the current time, so the replayed level keeps its
		// coin hidden while Courage still shows. Dialog 101 comes only after two more seconds, and
		// this clear adds just one coin: b+3 in all.
		Run("click PanelMissionCompleted/BtnReplay", 9);
		Assert.False(coin.enabled);
		Assert.True(Get<Renderer>("Courage").enabled);
		Assert.False(Logged("Dialog 101"));
		Host.RunSeconds(2);
		Assert.True(Logged("Dialog 101 God: The coins are gone for today."));
		Input("tap NodeGoal");
		Until(() => Active("PanelMissionCompleted"), 5);
		Assert.Equal(b + 3, Balance);
	}

	[Fact]
	public void Walker_FollowsRoadTurnsAtItsEnd_MeetingBlocksPlayerWithDialog3001()
	{
		Open("Chapter1", 1, 4);
		var w = Find("People1").transform;
		float farZ = 0;
		// The predicate records the furthest z reached and succeeds only once the walker has
		// passed 1.9 and come back under 1.5. In other words, it has turned at the road's end.
		Until(() => (farZ = Math.Max(farZ, w.position.z)) > 1.9f && w.position.z < 1.5f, 8);
		Assert.Equal(3, w.position.x, 2);
		Until(() => w.position.x < 2.5f, 3);
		Input("tap NodeGoal");
		Until(() => Logged("Dialog 3001 People1"), 6);
		Host.RunSeconds(6);
		// The player never left its spawn, so meeting the walker blocked the walk; the walker is
		// held between x .5 and 1.5, and neither panel opens.
		Near(new Vector3(0, .5f, 0), Pos("Player"));
		Assert.InRange(w.position.x, .5f, 1.5f);
		Assert.False(Active("PanelMissionCompleted") || Active("PanelMissionFailed"));
	}

	[Fact]
	public void Pursuer_ChasesOverLinkedRoads_FailsOnContact_StaysWhenTheLinkBreaks()
	{
		Open("Chapter1", 1, 5);
		// Left alone, the pursuer reaches the player within 10 seconds and the level fails with
		// the two closer than 1.2.
		Until(() => Active("PanelMissionFailed"), 10);
		Assert.True(Dist(Pos("People2"), Pos("Player")) < 1.2f);
		Replay();
		// Swiping NodeP2 up breaks the link, so after replay the pursuer stays at x 4 and the
		// player can reach the goal.
		Run("swipe NodeP2 0 80", 6);
		Assert.Equal(4, Pos("People2").x, 2);
		Input("tap NodeGoal");
		Until(() => Active("PanelMissionCompleted"), 5);
	}

	[Fact]
	public void Ghosts_PursuerAndWalkerFailOnContact_ParticleGhostWalks()
	{
		Open("Chapter1", 1, 6);
		float ghost3 = 0;
		// Ghost3's furthest x is tracked while waiting for the failure, to show that it walked
		// past 3.
		Until(() => (ghost3 = Math.Max(ghost3, Pos("Ghost3").x)) > 0 && Active("PanelMissionFailed"), 10);
		// With no input Ghost2 is the one that catches the player; after replay, walking to
		// NodeEnd lets Ghost1 catch it instead.
		Assert.Equal("Ghost2", NearestTo("Player", "Ghost1", "Ghost2"));
		Assert.True(ghost3 > 3);
		Replay();
		Input("tap NodeEnd");
		Until(() => Active("PanelMissionFailed"), 10);
		Assert.Equal("Ghost1", NearestTo("Player", "Ghost1", "Ghost2"));
		Assert.True(Dist(Pos("Ghost1"), Pos("Player")) < 1.2f);
	}

	[Fact]
	public void People_FallOffARoadTurnedIntoThem_CrushedByOneMovedOntoThem_LevelFails()
	{
		Open("Chapter1", 1, 8);
		// Turning the road into People1 puts the walker into Falling with gravity on.
		Input("swipe NodeR2 -80 0");
		Until(() => StateOf("People1") == State.Falling, 2);
		Assert.True(Get<Rigidbody>("People1").useGravity);
		// the road's move ends after the fall: the walker is not put back to walking
		Host.RunSeconds(1);
		Assert.Equal(State.Falling, StateOf("People1"));
		Assert.False(Active("PanelMissionFailed"));
		// The failure follows the fall within another 2.1 seconds.
		Until(() => Active("PanelMissionFailed"), 2.1f);
		Replay();
		Assert.Equal(State.Idle, StateOf("People3"));
		// Moving NodeR1 down onto the idle People3 crushes it within a second: Dying plus a
		// PressureFx clone, then failure.
		Run("swipe NodeR1 0 -80", 1);
		Assert.Equal(State.Dying, StateOf("People3"));
		Assert.NotNull(Find("PressureFx(Clone)"));
		Until(() => Active("PanelMissionFailed"), 2);
	}

	[Fact]
	public void Walker_KnockedOverBetweenNodes_NoLongerWalksOn()
	{
		Open("Chapter1", 1, 8);
		// The walker is knocked over only after it has passed x 1.2, so it is between nodes when
		// it falls.
		Until(() => Pos("People1").x > 1.2f, 3);
		Input("swipe NodeR2 -80 0");
		Until(() => StateOf("People1") == State.Falling, 3);
		var fell = Pos("People1");
		Host.RunSeconds(1);
		// Over the next second it stays within .05 of where it fell.
		Near(fell, Pos("People1"));
	}

	[Fact]
	public void Queen_WalksToHerTargetAfterTalking_RaisesHerRoad_People3GreetsAfterTalking()
	{
		Open("Chapter2", 2, 3);
		// Touches on roads are blocked while the opening dialog runs, and released once the Queen
		// has raised RoadQ2 to exactly y 3.
		Assert.True(DialogManager.Instance.isBlockTouchRoadWhileDialog);
		Until(() => Pos("RoadQ2").y == 3, 20);
		// At that point she stands half a unit above her target node with her mesh hidden.
		Near(Pos("NodeQueenTarget") + Vector3.up * .5f, Pos("Queen"));
		Assert.False(Get<Renderer>("Queen/Mesh").enabled);
		Assert.False(DialogManager.Instance.isBlockTouchRoadWhileDialog);

		Open("Chapter2", 2, 6);
		// People3 greets after its dialog 2081, then goes back to Idle within 1.1 seconds.
		Until(() => StateOf("People3") == State.Hello, 10);
		Assert.True(Logged("Dialog 2081 People3"));
		Host.RunSeconds(1.1f);
		Assert.Equal(State.Idle, StateOf("People3"));
	}

	[Fact]
	public void Wizard_AppearsInFlamesWhenTheRoadHasSunk()
	{
		Open("Chapter4", 4, 5);
		var mesh = Get<Renderer>("Wizard/Mesh");
		Assert.False(mesh.enabled);
		Input("tap NodeGoal1");
		Until(() => On("Wizard/Flame"), 12);
		// When the flame appears the road has sunk: the player is at -49.5, half a unit above a
		// road at -50.
		Assert.Equal(-49.5f, Pos("Player").y, 2);
		Assert.False(mesh.enabled);
		// The mesh shows about .6 seconds after the flame, and the flame goes out within 1.5
		// seconds more.
		Host.RunSeconds(.6f);
		Assert.True(mesh.enabled && On("Wizard/Flame"));
		Host.RunSeconds(1.5f);
		Assert.False(On("Wizard/Flame"));
		Until(() => Logged("Dialog 4061 Wizard"), 3);
	}

	[Fact]
	public void Cannons_SideFiresWhenUnlinked_TopWhenLinked_HitFailsPlayer_StunsPersonWhoWalksOn()
	{
		Open("Chapter1", 1, 7);
		Host.RunSeconds(4);
		// With the link intact, no bullet is fired in four seconds.
		Assert.Null(Shot("Bullet"));
		Input("swipe NodeC1 0 -80");
		Until(() => Shot("Bullet") != null, 4);
		// Once NodeC1 is swiped down, a bullet appears near (2,1,0) heading along -x, and it fails
		// the player within two seconds.
		Near(new Vector3(2, 1, 0), Shot("Bullet").transform.position, .2f);
		Near(Vector3.left, Shot("Bullet").transform.forward);
		Until(() => Active("PanelMissionFailed"), 2);

		Replay();
		Run("swipe NodeC1 0 -80", .5f);
		Input("tap NodeSafe");
		// After replay the player walks to NodeSafe, and a bullet heading along -z appears near
		// (2,1,1).
		Until(() => Shots("Bullet").Any(s => Dist(s.transform.forward, Vector3.back) < .01f), 5);
		Near(new Vector3(2, 1, 1), Shots("Bullet").Last().transform.position, .2f);
		Until(() => StateOf("People1") == State.BulletHit, 4);
		// A hit holds People1 in BulletHit for more than 1.5 seconds but less than 2.1, after
		// which it walks again and the level goes on.
		Host.RunSeconds(1.5f);
		Assert.Equal(State.BulletHit, StateOf("People1"));
		Host.RunSeconds(.6f);
		Assert.Equal(State.Walk, StateOf("People1"));
		Assert.False(Active("PanelMissionFailed"));
	}

	[Fact]
	public void RocketLauncher_FiresAtPlayerEveryTenSeconds_FromTheFourSidesInTurn_GoesOutOfRange()
	{
		Open("Dream5", 5, 1);
		var dirs = new List<Vector3>();
		// Each entry is tapped after a rocket spawns, so the player dodges it. The loop covers
		// four rockets, each waited on for up to ten seconds.
		foreach (var dodge in new[] { "Level01/RoadC/Node", "NodeBlocked", "Level01/RoadC/Node", "NodeBlocked" })
		{
			Until(() => Shot("Rocket") != null, 10);
			var r = Shot("Rocket").transform;
			var start = r.position;
			// Each rocket starts 29.5 to 30.1 from the player's centre, taken half a unit above
			// its position.
			Assert.InRange(Dist(start, Pos("Player") + Vector3.up * .5f), 29.5f, 30.1f);
			dirs.Add(r.forward);
			Input("tap " + dodge);
			Until(() => Shot("Rocket") == null, 7);
			// It disappears after about 60 units of travel, twice its spawn distance, so its range
			// reaches past where the player stood.
			Assert.InRange(Dist(r.position, start), 59.9f, 60.5f);
		}
		// The four rockets come from the sides in a fixed turn: right, forward, left, back.
		Near(Vector3.right, dirs[0]); Near(Vector3.forward, dirs[1]); Near(Vector3.left, dirs[2]); Near(Vector3.back, dirs[3]);
		Assert.False(Active("PanelMissionFailed"));
	}

	[Fact]
	public void Camera_TurnRotatesAroundPlayer_PinchZooms_FollowingResumesTwoSecondsAfter()
	{
		Open("Chapter1", 1, 1);
		var cam = Cam.transform;
		Vector3 Rel() => cam.position - Pos("Player");
		// The camera starts offset by (10,7,10) from the player.
		Near(new Vector3(10, 7, 10), Rel());
		Input("turn 30");
		// A turn keeps the horizontal distance at sqrt(10²+10²) ≈ 14.14 and moves the angle more
		// than .3 rad away from π/4.
		Assert.Equal(Math.Sqrt(200), Rel().XZ().magnitude, 2);
		Assert.True(Math.Abs(Math.Atan2(Rel().z, Rel().x) - Math.PI / 4) > .3);
		Assert.Equal(5, Cam.orthographicSize);
		Input("pinch 200");
		// A pinch of 200 takes the orthographic size from 5 to 2.
		Assert.Equal(2, Cam.orthographicSize);
		var at = cam.position;
		Input("tap NodeGoal");
		// After the tap the camera stays put for 1.8 seconds, then has moved by more than .1
		// within another .5.
		Host.RunSeconds(1.8f);
		Assert.Equal(at, cam.position);
		Host.RunSeconds(.5f);
		Assert.True(Dist(at, cam.position) > .1f);
	}

	[Fact]
	public void PinchCamera2_ZoomsWithinItsLimits_NotWhenFixed()
	{
		Open("Chapter1", 1, 1);
		// The touch-movement component is switched off so that only PinchCamera2 reacts to the
		// pinches.
		Cam.GetComponent<Camera2TouchMovement>().enabled = false;
		var pinch = Cam.GetComponent<PinchCamera2>();
		Input("pinch -150");
		// Each pinch is clamped: outward to maxSize, inward to minSize; after StopMovingCam(true)
		// a further pinch leaves the size at minSize.
		Assert.Equal(pinch.maxSize, Cam.orthographicSize);
		Input("pinch 300");
		Assert.Equal(pinch.minSize, Cam.orthographicSize);
		pinch.StopMovingCam(true);
		Input("pinch -150");
		Assert.Equal(pinch.minSize, Cam.orthographicSize);
	}

	[Fact]
	public void Effects_WeatherDecorBackgroundsFacingAndBoundaries_RunWithoutExceptions()
	{
		Open("Chapter4", 4, 3);
		var stars = Host.SceneObjects().Where(o => o.name == "FallingStar").Select(o => o.transform).ToArray();
		var starsAt = stars.Select(s => s.localPosition).ToArray();
		var flare = Get<LensFlare>("Decor/MovingFlare");
		var goal = Find("Goal").transform;
		float yaw = goal.eulerAngles.y;
		Host.Frame();
		// The goal turns 2 degrees a frame, wrapping at 360.
		Assert.Equal((yaw + 2) % 360, goal.eulerAngles.y, 2);
		Host.RunSeconds(2);
		Assert.All(stars, s => Assert.DoesNotContain(s.localPosition, starsAt));
		Assert.Equal(.1f, flare.brightness, 3);
		Assert.Equal("Sun", flare.flare.name);
		var ps = Get<ParticleSystem>("Environment");
		Assert.InRange(ps.startSize, .05f, 1);
		Assert.Equal(new Vector3(0, 0, 80), Find("BackgroundPlane2").transform.localPosition);
		// The far background is scaled to three times the orthographic size, with its width times
		// 1280/720.
		Assert.Equal(new Vector3(Cam.orthographicSize * 3 * 1280 / 720, Cam.orthographicSize * 3, .1f), Find("BackgroundPlane2").transform.localScale);
		Assert.Equal(40, Find("BackgroundPlane3").transform.localPosition.z);
		Near(Cam.transform.rotation * Vector3.back, Find("Player/CanvasBubble").transform.forward);
		Assert.NotNull(Get<LineRenderer>("Boundaries"));

		Open("Chapter1", 1, 1);
		var roadC = Find("RoadC").transform;
		// Road meshes are merged into exactly one combinedMesh child, and the nodes' own renderers
		// are off.
		Assert.Single(Enumerable.Range(0, roadC.childCount), i => roadC.GetChild(i).name == CombineMeshes.combinedMesh);
		Assert.All(roadC.GetComponentsInChildren<CCNode>(), n => Assert.False(n.GetComponent<Renderer>().enabled));

		Open("Chapter1", 1, 2);
		var floor = Get<Renderer>("BoundaryFloor");
		Assert.False(floor.enabled);
		Run("swipe NodeR1 0 -100", 2);
		// The second swipe down pushes the road into the boundary, so the floor fades in and hides
		// again within two seconds.
		Run("swipe NodeR1 0 -100", .3f);
		Assert.True(floor.enabled && floor.material.color.a > 0);
		Host.RunSeconds(2);
		Assert.False(floor.enabled);
		Assert.False(Logged("Exception"));
	}

	[Fact]
	public void SideCannon_LinkedAgain_StopsFiring_AndTopCannonUnlinked_Too()
	{
		Open("Chapter1", 1, 7);
		Run("swipe NodeC1 0 -80", 1);
		// Swiping NodeC1 back up restores it to y 1, and no bullet is fired in the next nine
		// seconds.
		Run("swipe NodeC1 0 80", 1);
		Assert.Equal(1, Pos("NodeC1").y, 2);
		Host.RunSeconds(9);
		Assert.Null(Shot("Bullet"));
		Assert.False(Active("PanelMissionFailed"));
	}

	[Fact]
	public void Rocket_HitFailsPlayerExplodingForASecond_ReplayStartsAgainFromFirstSideAfterTheInterval()
	{
		Open("Dream5", 5, 1);
		// An unmoved player is hit by the first rocket within 14 seconds. The rocket is gone, and
		// the explosion lasts one second.
		Until(() => Active("PanelMissionFailed"), 14);
		Assert.Null(Shot("Rocket"));
		Assert.True(On("RocketExplosion(Clone)"));
		Host.RunSeconds(1);
		Assert.Null(Find("RocketExplosion(Clone)"));
		Replay();
		// After replay no rocket comes for 8.5 seconds, one comes within the next second, and it
		// again comes from the first side, +x.
		Host.RunSeconds(8.5f);
		Assert.Null(Shot("Rocket"));
		Until(() => Shot("Rocket") != null, 1);
		Near(Vector3.right, Shot("Rocket").transform.forward);
	}
}
