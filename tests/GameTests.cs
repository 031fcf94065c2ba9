/*
 * Plays the game scenes through the Play harness and checks behaviour frame by frame. The helpers
 * set up known states: Load releases the static shoot button, Start finds the marker and runs
 * frames until GameMode.play, and Quiet, Weights and Spawn rewrite the zombie controller's private
 * wave fields through Play.Read and Play.Write so a test controls exactly which zombie appears.
 * Shoot and Wait advance frames, so many assertions depend on frame counts as well as state. The
 * last three tests check the rules underneath: weighted spawn choice, wave growth and spawn
 * points, and the tutorial's kill count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game scenes: tracking, pause, zombie waves, the demo zombie, the jukebox, game over, the tutorial,
// day and night, soft collisions, the debug keys and the mask, then the rules under them.
public class GameTests
{
	// Loads the scene with the shoot button (a static) let go.
	internal static void Load(string scene)
	{
		// The pressed state is static and survives a scene load, so it is released before each
		// load.
		SOLTEBEXShootButton.stopShooting();
		Play.Load(scene);
	}

	// Loads the level, finds the marker, starts and runs until the level is up.
	internal static SOLTEBEXGameManager Start(string scene)
	{
		Load(scene);
		// Tracking must be found first; otherwise start leaves the game paused.
		Play.Do("track found");
		Play.Do("send StartGameButton OnClick");
		// 65 frames covers the level rising: after 30 frames it is still below ground, and by 65
		// it is in play.
		Play.Frames(65);
		Assert.Equal(GameMode.play, SOLTEBEXGameManager.GetShared().getGameMode());
		return SOLTEBEXGameManager.GetShared();
	}

	internal static SOLTEBEXZombieController Zombies() { return SOLTEBEXZombieController.GetShared(); }

	// Stops the waves and spawns one zombie of that type (0 slow, 1 fast, 2 unicycle, 3 demo) at (x, 1, z).
	internal static SOLTEBEXZombie Spawn(int type, float x, float z)
	{
		// Waves are stopped first so that no other zombie can appear and become All().Last().
		Quiet();
		Weights(type, 1f);
		// With a single weighted type, the draw always picks that type.
		Assert.True(Zombies().spawnZombie());
		SOLTEBEXZombie zombie = All().Last();
		zombie.transform.position = new Vector3(x, 1, z);
		return zombie;
	}

	internal static void Quiet()
	{
		// No initial wave and a wave timer of a million seconds keep further waves from starting
		// during a test.
		Play.Write(Zombies(), "_initialSpawnCount", 0);
		Play.Write(Zombies(), "_waveTimer", 1e6f);
	}

	// The spawn list: pairs of type and weight.
	internal static void Weights(params float[] pairs)
	{
		// The controller's own list is edited in place, so the change applies to its next draws.
		// For example, Weights(0, 0, 2, 1) gives type 0 weight 0 and type 2 weight 1, so only type
		// 2 spawns.
		List<spawnInfo> list = Play.Read<List<spawnInfo>>(Zombies(), "_spawnList");
		list.Clear();
		for (int i = 0; i < pairs.Length; i += 2) list.Add(new spawnInfo((int)pairs[i], pairs[i + 1]));
	}

	// Aims at the target and holds the shoot button for that many frames, then waits out the fire rate.
	internal static void Shoot(string target, int frames = 1)
	{
		Play.Do("aim " + target);
		Play.Do("send ShootButton OnPress true");
		Play.Frames(frames);
		Play.Do("send ShootButton OnPress false");
		// The four extra frames let the fire-rate wait pass, so the next Shoot fires again.
		Play.Frames(4);
	}

	// Runs frames until the condition holds; fails after a minute of game time.
	internal static void Wait(Func<bool> condition)
	{
		for (int i = 0; !condition(); i++)
		{
			Assert.True(i < 1800, "timed out");
			Play.Frames(1);
		}
	}

	internal static List<SOLTEBEXZombie> All() { return Play.Read<List<SOLTEBEXZombie>>(Zombies(), "_allZombies"); }

	static SOLTEBEXPizzaStore Store() { return SOLTEBEXPizzaStore.GetShared(); }

	[Fact]
	public void TrackingFoundStartsLostPauses()
	{
		Load("Level1");
		SOLTEBEXGameManager gm = SOLTEBEXGameManager.GetShared();
		Transform level = Play.Obj("Level").transform;
		Play.Do("send StartGameButton OnClick");
		Play.Frames(5);
		// Pressing start before the marker is found leaves the game paused.
		Assert.Equal(GameMode.paused, gm.getGameMode());
		Play.Do("track found");
		Assert.Equal("Ready to play", Play.Text("TrackStatus"));
		Play.Do("track lost");
		Assert.True(Play.Shown("TrackStatus"));
		Assert.Equal("Get your game board ready", Play.Text("TrackStatus"));
		Play.Do("track found");
		Play.Do("send StartGameButton OnClick");
		// Once tracking is found, start switches to levelRising at once, and the level climbs to 0
		// while the test checks it mid-rise and at the end.
		Assert.Equal(GameMode.levelRising, gm.getGameMode());
		Play.Frames(30);
		Assert.InRange(level.localPosition.y, -2f, -1f);
		Play.Frames(35);
		Assert.Equal(GameMode.play, gm.getGameMode());
		Assert.Equal(0f, level.localPosition.y);
		Assert.True(Play.Shown("HealthText") && !Play.Shown("TrackStatus"));
		// Losing tracking during play pauses the game; Resume stays hidden until tracking is found
		// again.
		Play.Do("track lost");
		Assert.Equal(GameMode.paused, gm.getGameMode());
		Assert.True(Play.Shown("PauseTitle"));
		Assert.Equal("Get your pizza box ready!", Play.Text("PauseTracking"));
		Assert.False(Play.Obj("ResumeButton").activeSelf);
		Play.Do("track found");
		Assert.Equal("Found pizza box!", Play.Text("PauseTracking"));
		Assert.True(Play.Obj("ResumeButton").activeSelf);
	}

	[Fact]
	public void PauseResumeRestartHome()
	{
		SOLTEBEXGameManager gm = Start("Level1");
		// A zombie at z = -4 walks toward the store, so an unchanged position proves that pause
		// freezes it.
		SOLTEBEXZombie z = Spawn(0, 0, -4);
		Play.Do("send PauseButton OnClick");
		Vector3 at = z.transform.position;
		Play.Frames(10);
		Assert.Equal(at, z.transform.position);
		Assert.Equal(GameMode.paused, gm.getGameMode());
		Assert.True(Play.Shown("PauseTitle"));
		Assert.False(Play.Obj("MachineGunMesh").GetComponent<MeshRenderer>().enabled);
		Play.Do("send PausePanel resume");
		Play.Frames(10);
		Assert.NotEqual(at, z.transform.position);
		Assert.True(Play.Shown("HealthText") && !Play.Shown("PauseTitle"));
		Play.Do("send PausePanel restart");
		Play.Frames(2);
		// Restart reloads the scene, so the shared manager is a new instance and the tracking
		// prompt shows again.
		Assert.NotSame(gm, SOLTEBEXGameManager.GetShared());
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.True(Play.Shown("TrackStatus"));
		Play.Do("send PausePanel home");
		Play.Frames(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void HeldFireStopsOnPause()
	{
		Start("Level1");
		SOLTEBEXWeapon gun = Play.Get<SOLTEBEXWeapon>("MachineGun");
		Play.Do("aim CokeMachine");
		Play.Do("send ShootButton OnPress true");
		Play.Frames(1);
		Play.Do("send PauseButton OnClick");
		int ammo = gun.getAmmoCount();
		Play.Frames(10);
		// Fire held when pause hits must stop, so ammo does not change over ten paused frames.
		Assert.Equal(ammo, gun.getAmmoCount());
	}

	[Fact]
	public void ZombieWavesReachTheStoreAndAttack()
	{
		Start("Level1");
		// Only type 2 is drawn, so the first wave's zombies move at 2.2.
		Weights(2, 1f);
		Wait(() => Zombies().getZombieCount() > 0);
		Assert.InRange(Play.Read<int>(Zombies(), "_initialSpawnCount"), 3, 4);
		SOLTEBEXZombie z = All()[0];
		Assert.Equal(2.2f, z.getMovementSpeed());
		// Spawns arrive near x = ±6, z = 6 and stay out at the side, with |x| above 5, until z
		// drops below 1.
		Assert.Equal(6f, Math.Abs(z.transform.position.x), 1);
		Assert.Equal(6f, z.transform.position.z, 0);
		Wait(() => z.transform.position.z < 1);
		Assert.True(Math.Abs(z.transform.position.x) > 5);
		Wait(() => All().Any(o => o.audio.clip != null && o.audio.clip.name.StartsWith("taunt")));
		Wait(() => z.getCurrState() == ZombieState.ZombieAttacking);
		float start = Time.time;
		Wait(() => Store().getHealth() < 300);
		// An attacking zombie takes about five seconds to land a 10-point hit. 290 of 300 is 96.67
		// percent, which shows as "96% Hellth", so the percentage is truncated.
		Assert.InRange(Time.time - start, 4.9f, 5.1f);
		Assert.Equal(290, Store().getHealth());
		Assert.Equal("96% Hellth", Play.Text("HealthText"));
		Assert.True(Play.Get<UISlider>("HealthBar").value < 1);
	}

	[Fact]
	public void DemoZombieExplodesOnAttackAndOnDeath()
	{
		SOLTEBEXGameManager gm = Start("Level1");
		// Counts the Explosion objects in the scene.
		Func<int> booms = () => EngineHost.SceneObjects.Count(o => o.name == "Explosion");
		// Starting at z = -1.6 puts the demo zombie close enough to attack soon.
		SOLTEBEXZombie a = Spawn(3, 0, -1.6f);
		Assert.IsType<SOLTEBEXDemoZombie>(a);
		Wait(() => a.getCurrState() == ZombieState.ZombieAttacking);
		Wait(() => !a);
		// An attacking demo zombie destroys itself: the store loses 10, one explosion appears, and
		// it still counts as a kill.
		Assert.Equal(290, Store().getHealth());
		Assert.Equal(1, gm.getScore());
		Assert.Equal(1, booms());
		SOLTEBEXZombie b = Spawn(3, 0, -4);
		Shoot("Head");
		// When shot, the zombie only explodes once it dies, so the count stays at 1 after the hit;
		// this time the store takes no damage.
		Assert.Equal(1, booms());
		Wait(() => !b);
		Assert.Equal(2, gm.getScore());
		Assert.Equal(290, Store().getHealth());
		Assert.Equal(2, booms());
	}

	[Fact]
	public void JukeboxTogglesMusicAndLights()
	{
		Start("Level1");
		GameObject lights = Play.Obj("DiscoLights");
		AudioSource audio = Play.Get<AudioSource>("Jukebox");
		Assert.False(lights.activeSelf);
		// Each shot toggles the jukebox: on with song1 and turning lights, then off, then on again
		// with song2.
		Shoot("Jukebox");
		Assert.True(lights.activeSelf && audio.isPlaying);
		Assert.Equal("song1", audio.clip.name);
		Quaternion r = Play.Obj("DiscoLight1").transform.localRotation;
		Play.Frames(5);
		Assert.NotEqual(r, Play.Obj("DiscoLight1").transform.localRotation);
		Shoot("Jukebox");
		Assert.False(lights.activeSelf || audio.isPlaying);
		Shoot("Jukebox");
		Assert.Equal("song2", audio.clip.name);
	}

	static void LogIn()
	{
		string email = Guid.NewGuid().ToString("N") + "@test.nz";
		bool created = false;
		// Creates and logs in a user without the UI. Both callbacks set created, so the login is
		// tried either way, and a non-null currentUser is the only completion check.
		SOLTEBEXAccount.AccountSubmit(new SOLTEBEXMutableAccount { name = "Ann", email = email, pass = "secret1", phonePrefix = "+64", phone = "211234567" },
			(q, r) => created = true, (q, r) => created = true);
		Play.Until(() => created);
		SOLTEBEXAccount.AccountLogin(email, "secret1", (q, r) => { }, (q, r) => { });
		Play.Until(() => SOLTEBEXAccount.currentUser != null);
	}

	[Fact]
	public void GameOverRewardShareRestartHome()
	{
		SOLTEBEXGameManager gm = Start("Level1");
		LogIn();
		Play.Write(gm, "score", 40);
		// Damage of 300 ends the game by the next frame, with the written score of 40 shown.
		Store().takeDamage(300);
		Play.Frames(1);
		Assert.True(gm.isGameOver() && Play.Shown("GameOverTitle"));
		Assert.Equal("40", Play.Text("PlayerScore"));
		// The reward code comes from the server, so the test waits for it.
		Play.Until(() => Play.Text("RewardCode").StartsWith("REDEEM CODE - "));
		Assert.Equal("Free pizza - level 1", Play.Text("RewardDesc"));
		Assert.True(Play.Obj("ShareButton").activeInHierarchy);
		Play.Do("send GameOverPanel share");
		Assert.True(Play.Shown("ShareTitle"));
		Play.Do("type ShareEmail friend@test.nz");
		Play.Do("send SharePanel submit");
		Play.Until(() => Play.Text("ShareResult") == "Share Successful!");
		Play.Do("send RestartButton OnClick");
		Play.Frames(1);
		Assert.NotSame(gm, gm = SOLTEBEXGameManager.GetShared());
		Assert.Equal("Level1", Application.loadedLevelName);
		Start("Level1");
		Store().takeDamage(300);
		Play.Frames(1);
		Assert.Equal("Try again & Login to win rewards", Play.Text("LoseSubLabel"));
		Assert.False(Play.Obj("RewardPanel").activeSelf);
		// 31 frames after the second game over, the login popup appears over it.
		Play.Frames(31);
		Assert.True(Play.Shown("LoginPopupText") && Play.Obj("LoginButton").activeSelf);
		Play.Do("send GameOverPanel home");
		Play.Frames(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialFromFirstTapToMainMenu()
	{
		SOLTEBEXGameManager gm = Start("Tutorial");
		SOLTEBEXTutorialPanel t = SOLTEBEXTutorialPanel.shared;
		Assert.Equal(SOLTEBEXTutorialPanel.TutorialStage.INTRODUCTION, t.stage);
		Assert.StartsWith("Welcome to hell!", Play.Text("TutorialText"));
		// Four taps go from INTRODUCTION to SHOOTING; the fifth spawns the three tutorial zombies.
		for (int i = 0; i < 4; i++) Play.Do("send TutorialPanel onTap");
		Assert.Equal(SOLTEBEXTutorialPanel.TutorialStage.SHOOTING, t.stage);
		Assert.True(Play.Obj("TapCircle").activeSelf);
		Play.Do("send TutorialPanel onTap");
		Assert.Equal(3, Zombies().getZombieCount());
		for (int k = 1; k <= 3; k++)
		{
			Shoot("Head");
			// Waiting for each kill keeps it to one zombie per shot.
			Wait(() => gm.getScore() == k);
		}
		// After the third kill, the stage moves to AMMO by itself.
		Wait(() => t.stage == SOLTEBEXTutorialPanel.TutorialStage.AMMO);
		Play.Do("send TutorialPanel onTap");
		Assert.Equal(SOLTEBEXTutorialPanel.TutorialStage.RELOAD, t.stage);
		// Shooting the ammo box moves RELOAD on to WEAPONS.
		Shoot("ammoBox");
		Assert.Equal(SOLTEBEXTutorialPanel.TutorialStage.WEAPONS, t.stage);
		Play.Do("send WeaponButton OnClick");
		Assert.Equal(WeaponType.Landmine_Launcher, SOLTEBEXPlayer.shared.getCurrentWeaponType());
		Play.Do("send TutorialPanel onTap");
		Assert.StartsWith("Looks like your ready", Play.Text("TutorialText"));
		// The last tap leaves the tutorial for MainMenu.
		Play.Do("send TutorialPanel onTap");
		Play.Frames(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void DayAndNightByTheHour()
	{
		Load("Level1");
		// Reads the real clock. The day and night objects count hours 7 to 17 as day.
		int hour = DateTime.Now.Hour;
		GameObject day = Play.Obj("DayLight"), night = Play.Obj("NightLight");
		Assert.Equal(hour > 6 && hour < 18, day.activeSelf);
		Assert.NotEqual(day.activeSelf, night.activeSelf);
		// setLightMaps swaps both the light objects and the first lightmap texture.
		SOLTEBEXGameManager.GetShared().setLightMaps(LightmapType.night);
		Assert.True(night.activeSelf && !day.activeSelf);
		Assert.Equal("lightmap_night", LightmapSettings.lightmaps[0].lightmapFar.name);
		SOLTEBEXGameManager.GetShared().setLightMaps(LightmapType.day);
		Assert.True(day.activeSelf && !night.activeSelf);
		Assert.Equal("lightmap_day", LightmapSettings.lightmaps[0].lightmapFar.name);
		// The NightDay light and the ground material use hours 7 to 16 as light, one hour less
		// than the objects above.
		bool light = hour < 17 && hour > 6;
		Assert.Equal(light ? Color.white : Color.blue, Play.Get<Light>("NightDay").color);
		Assert.Equal(0.25f, Play.Get<Light>("NightDay").intensity);
		Assert.Equal(light ? "Lightmap/Day" : "Lightmap/Night", Play.Obj("Ground").renderer.material.name);
	}

	[Fact]
	public void SoftCollisionsTrucksAndTheTram()
	{
		Start("Level1");
		// Two zombies 0.2 apart heading for the same point push each other to more than 0.4 apart
		// within three frames.
		SOLTEBEXZombie a = Spawn(0, -0.1f, -5), b = Spawn(0, 0.1f, -5);
		a.setEndPoint(Vector3.zero);
		b.setEndPoint(Vector3.zero);
		Play.Frames(3);
		Assert.True(b.transform.position.x - a.transform.position.x > 0.4f);
		Start("Level2");
		Transform t1 = Play.Obj("Truck1").transform, t2 = Play.Obj("Truck2").transform;
		float d = Vector3.Distance(t1.position, t2.position);
		Play.Frames(10);
		// Level2's two trucks move more than 0.1 further apart over ten frames.
		Assert.True(Vector3.Distance(t1.position, t2.position) > d + 0.1f);
		Start("Level3");
		// In Level3, a zombie placed at x = 6.5 ends the next frame at 90 health and pushed
		// further along +x.
		SOLTEBEXZombie c = Spawn(0, 6.5f, 3);
		Play.Frames(1);
		Assert.Equal(90, c.getHealth());
		Assert.True(c.transform.position.x > 6.5f);
	}

	[Fact]
	public void DebugKeys()
	{
		SOLTEBEXGameManager gm = Start("Level1");
		SOLTEBEXZombie z = Spawn(0, 0, -4);
		Play.Do("key Q");
		// Q sets the score to 31 with a matching label, leaves the store at 200, and brings the
		// spawned zombie to 0 health or less.
		Assert.Equal(31, gm.getScore());
		Assert.Equal("31 Killed", Play.Text("ZombiesKilled"));
		Assert.Equal(200, Store().getHealth());
		Assert.True(z.getHealth() <= 0);
		Play.Do("key L");
		Play.Do("key G");
		// L and G on their own do nothing; with LeftShift held, L shows the login popup and G ends
		// the game.
		Assert.False(Play.Shown("LoginPopupText") || gm.isGameOver());
		Play.Do("key LeftShift L");
		Assert.True(Play.Shown("LoginPopupText"));
		Play.Do("key LeftShift G");
		Assert.True(gm.isGameOver() && Play.Shown("GameOverTitle"));
	}

	[Fact]
	public void MaskMeshUnderTheImageTarget()
	{
		Load("Level1");
		Transform target = Play.Obj("ImageTarget").transform;
		// Single requires exactly one child of the target to have a MeshFilter.
		MeshFilter mask = Enumerable.Range(0, target.childCount).Select(i => target.GetChild(i).GetComponent<MeshFilter>()).Single(m => m != null);
		Assert.Equal(8, mask.mesh.vertices.Length);
		// Eight vertices and 24 indices make eight triangles.
		Assert.Equal(24, mask.mesh.triangles.Length);
		Assert.Equal(new Vector3(10, 0, 10), mask.mesh.vertices[6]);
		Assert.Equal(new Vector3(0, -0.13f, 0), mask.transform.localPosition);
		Assert.Equal("Custom/MaskShader", mask.GetComponent<MeshRenderer>().material.shader.name);
	}

	// Rules.

	[Fact]
	public void SpawnTypeDrawnByWeight()
	{
		Start("Level1");
		Quiet();
		// Each list holds type and weight pairs, and zero-weight entries are never drawn. Each
		// list therefore leaves one type, whose speed is listed: type 2 is 2.2, type 1 is 1.6
		// twice, and type 3 is 1.
		float[][] lists = { new float[] { 0, 0, 2, 1 }, new float[] { 1, 1, 3, 0 }, new float[] { 0, 0, 1, 1, 2, 0 }, new float[] { 3, 1 } };
		float[] speeds = { 2.2f, 1.6f, 1.6f, 1f };
		for (int i = 0; i < lists.Length; i++)
		{
			Weights(lists[i]);
			// Ten draws per list give a zero-weight type the chance to show up if it could be
			// drawn.
			for (int n = 0; n < 10; n++)
			{
				Assert.True(Zombies().spawnZombie());
				Assert.Equal(speeds[i], All().Last().getMovementSpeed());
			}
		}
	}

	[Fact]
	public void WavesGrowAndSpawnsWaitForAPoint()
	{
		SOLTEBEXGameManager gm = Start("Level1");
		SOLTEBEXZombieController zc = Zombies();
		HashSet<int> growth = new HashSet<int>();
		for (int i = 0; i < 30; i++)
		{
			int before = Play.Read<int>(zc, "_initialSpawnCount");
			float time = Play.Read<float>(zc, "_waveTime");
			// Zeroing the timer starts a wave on the next frame; each wave adds 1 or 2 to the
			// initial count and 3 seconds to the wave time.
			Play.Write(zc, "_waveTimer", 0f);
			Play.Frames(1);
			growth.Add(Play.Read<int>(zc, "_initialSpawnCount") - before);
			Assert.Equal(time + 3, Play.Read<float>(zc, "_waveTime"));
		}
		// Over 30 waves, both increments must have occurred.
		Assert.Equal(new[] { 1, 2 }, growth.OrderBy(g => g));
		Transform points = Play.Obj("SpawnController").transform;
		// With the first two spawn points disabled, a spawn tick changes neither the count nor the
		// zombies until one point is enabled again.
		points.GetChild(0).gameObject.SetActive(false);
		points.GetChild(1).gameObject.SetActive(false);
		int count = Play.Read<int>(zc, "_currentSpawnCount"), zombies = zc.getZombieCount();
		Play.Write(zc, "_spawnTimer", 0f);
		Play.Frames(1);
		Assert.Equal(count, Play.Read<int>(zc, "_currentSpawnCount"));
		Assert.Equal(zombies, zc.getZombieCount());
		points.GetChild(0).gameObject.SetActive(true);
		Play.Write(zc, "_spawnTimer", 0f);
		Play.Frames(1);
		Assert.Equal(count + 1, Play.Read<int>(zc, "_currentSpawnCount"));
		Play.Write(zc, "_increaseZombieMax", 5);
		Play.Write(gm, "score", 50);
		gm.OnZombieKilled();
		// At a score of 50, a kill lowers _increaseZombieMax from 5 to 2 and sets the ammo box
		// spawn time to 4.
		Assert.Equal(2, Play.Read<int>(zc, "_increaseZombieMax"));
		Assert.Equal(4f, Play.Read<float>(AmmoBoxManager.getShared(), "_spawnTime"));
	}

	[Fact]
	public void TutorialZombiesStageWaitsForExactlyThreeKills()
	{
		SOLTEBEXGameManager gm = Start("Tutorial");
		SOLTEBEXTutorialPanel t = SOLTEBEXTutorialPanel.shared;
		// Five taps reach ZOMBIES, where "tap to continue" is hidden and the weapon button keeps
		// the machine gun.
		for (int i = 0; i < 5; i++) Play.Do("send TutorialPanel onTap");
		Assert.Equal(SOLTEBEXTutorialPanel.TutorialStage.ZOMBIES, t.stage);
		Assert.False(Play.Obj("TapToContinue").activeSelf);
		Play.Do("send WeaponButton OnClick");
		Assert.Equal(WeaponType.Machinegun, SOLTEBEXPlayer.shared.getCurrentWeaponType());
		// Neither 2 nor 4 kills moves past ZOMBIES, even with a tap and a direct next(); exactly 3
		// moves on to AMMO on the next frame without a tap.
		foreach (int score in new[] { 2, 4 })
		{
			Play.Write(gm, "score", score);
			Play.Do("send TutorialPanel onTap");
			t.next();
			Play.Frames(1);
			Assert.Equal(SOLTEBEXTutorialPanel.TutorialStage.ZOMBIES, t.stage);
		}
		Play.Write(gm, "score", 3);
		Play.Frames(1);
		Assert.Equal(SOLTEBEXTutorialPanel.TutorialStage.AMMO, t.stage);
	}
}
