/*
 * Exercises the weapons in the Level1 and Tutorial scenes through GameTests helpers (Start, Load,
 * Spawn, Shoot, Wait, Quiet) and the Play helper. The first group runs whole flows: shooting,
 * mines, rockets, weapon cycling and ammo boxes. The second group after "Rules" pins single rules
 * with exact numbers: fire interval, bullet icon count, health bar clamping, hint stages, ammo box
 * slots and store damage. Weapon, Count and Store are small lookups shared by every test here, and
 * each test starts its scene fresh.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The weapons, the weapon button, the ammo boxes and the HUD that follows them, then their rules.
public class WeaponTests
{
	static SOLTEBEXWeapon Weapon(string name = "MachineGun") { return Play.Get<SOLTEBEXWeapon>(name); }
	/// <summary>
	/// Only objects active in the hierarchy are counted, so hidden icons or spent objects left in
	/// the scene are not included.
	/// </summary>
	static int Count(string name) { return EngineHost.SceneObjects.Count(o => o.name == name && o.activeInHierarchy); }
	static int Store() { return SOLTEBEXPizzaStore.GetShared().getHealth(); }

	[Fact]
	public void MachineGunHeadShotDecalsAmmoAndHint()
	{
		SOLTEBEXGameManager gm = GameTests.Start("Level1");
		SOLTEBEXWeapon gun = Weapon();
		Transform hint = Play.Obj("ShootHint").transform;
		Play.Frames(30);
		Assert.Equal(-280f, hint.localPosition.y);
		SOLTEBEXZombie z = GameTests.Spawn(0, 0, -3);
		GameTests.Shoot("Head");
		Assert.True(z.getHealth() <= 0);
		// The Level1 machine gun starts with 40 rounds, the count the tutorial test below reads
		// back after its free shot. One shot therefore leaves 39, which shows as 39 - 32 = 7
		// bullet icons.
		Assert.Equal(39, gun.getAmmoCount());
		Assert.Equal(7, Count("Bullet"));
		Assert.True(hint.localPosition.y < -280f);
		GameTests.Wait(() => gm.getScore() == 1);
		Assert.Equal("1 Killed", Play.Text("ZombiesKilled"));
		// Firing at the waypoint empties the remaining 39 rounds and switches the gun to its dry
		// clip.
		GameTests.Shoot("Waypoint1", 180);
		Assert.Equal(0, gun.getAmmoCount());
		Assert.Equal(0, Count("Bullet"));
		Assert.Equal("MachineGun_dry", gun.audio.clip.name);
		GameObject[] holes = EngineHost.SceneObjects.Where(o => o.name == "BulletHole").ToArray();
		Assert.Equal(39, holes.Length);
		// Each of the 39 shots leaves one hole, parented to ImageTarget and lying at height 0 to
		// three decimals.
		Assert.All(holes, h => Assert.Same(Play.Obj("ImageTarget").transform, h.transform.parent));
		Assert.All(holes, h => Assert.Equal(0f, h.transform.position.y, 3));
	}

	[Fact]
	public void PizzaMineFliesLandsLuresAndExplodes()
	{
		GameTests.Start("Level1");
		SOLTEBEXZombie z = GameTests.Spawn(0, 6, 6);
		// The first click selects the pizza launcher, as the cycling test below confirms.
		Play.Do("send WeaponButton OnClick");
		GameTests.Shoot("PizzaStore");
		Assert.Equal(4, Weapon("PizzaLauncher").getAmmoCount());
		Transform mine = Play.Obj("PizzaMine").transform;
		Vector3 from = mine.position;
		Play.Frames(1);
		Assert.NotEqual(from, mine.position);
		// The test waits on the mine's private landed flag, and a landed mine must be upright.
		GameTests.Wait(() => Play.Read<bool>(mine.GetComponent<SOLTEBEXPizzaLandmine>(), "_landed"));
		Assert.Equal(Quaternion.identity, mine.rotation);
		z.transform.position = mine.position + new Vector3(2, 1, 0);
		Play.Frames(1);
		Assert.True(z.isDistracted());
		// The store is still at 300 while the mine is only luring the zombie. Once the mine object
		// is destroyed, the store has dropped to 250, the zombie is dead, and exactly one
		// explosion exists.
		Assert.Equal(300, Store());
		GameTests.Wait(() => !mine);
		Assert.Equal(250, Store());
		Assert.True(z.getHealth() <= 0);
		Assert.Equal(1, Count("Explosion"));
	}

	[Fact]
	public void MineHittingABuildingExplodesAtOnce()
	{
		GameTests.Start("Level1");
		Play.Do("send WeaponButton OnClick");
		float start = Time.time;
		GameTests.Shoot("Building");
		GameTests.Wait(() => Count("Explosion") == 1);
		// Time.time is game time, so the explosion must come within two seconds of simulated
		// frames.
		Assert.True(Time.time - start < 2);
		Assert.Null(Play.Obj("PizzaMine"));
		Assert.InRange(Play.Obj("Explosion").transform.position.z, 3f, 4f);
	}

	[Fact]
	public void SeltaviaRocketsExplodeWithAreaDamage()
	{
		GameTests.Start("Level1");
		SOLTEBEXZombie hit = GameTests.Spawn(0, 0, -3), near = GameTests.Spawn(0, 1.5f, -3);
		// Both zombies are frozen so that they stay inside the blast area.
		foreach (SOLTEBEXZombie z in new[] { hit, near }) Play.Write(z, "_movementSpeed", 0f);
		Play.Do("send WeaponButton OnClick");
		Play.Do("send WeaponButton OnClick");
		Play.Do("aim Zombie");
		// Holding the shoot button for one frame fires a burst: three rockets are in flight and
		// the launcher is left with 5.
		Play.Do("send ShootButton OnPress true");
		Play.Frames(1);
		Play.Do("send ShootButton OnPress false");
		Assert.Equal(5, Weapon("SeltaviaLauncher").getAmmoCount());
		Assert.Equal(3, Count("SeltaviaRocket"));
		GameTests.Wait(() => Count("SeltaviaRocket") == 0);
		Assert.True(hit.getHealth() <= 0 && near.getHealth() <= 0);
		Assert.Equal(3, Count("Explosion"));
		Assert.Equal(240, Store());
	}

	[Fact]
	public void WeaponButtonCyclesWeaponsAndHud()
	{
		GameTests.Start("Level1");
		string[] current = { "weapon_pizza", "weapon_rocket", "weapon_machinegun" };
		string[] next = { "weapon_rocket", "weapon_machinegun", "weapon_pizza" };
		string[] bullets = { "pizza_ammo", "seltavia_ammo", "bullet" };
		// These counts follow the bullet rule below. The launchers show their whole count, and the
		// machine gun's 40 rounds show as 40 - 32 = 8.
		int[] icons = { 5, 6, 8 };
		string[] meshes = { "PizzaLauncherMesh", "SeltaviaLauncherMesh", "MachineGunMesh" };
		for (int i = 0; i < 3; i++)
		{
			Play.Do("send WeaponButton OnClick");
			Assert.Equal(current[i], Play.Get<UISprite>("CurrentWeapon").spriteName);
			Assert.Equal(next[i], Play.Get<UISprite>("NextWeapon").spriteName);
			Assert.Equal(bullets[i], Play.Get<UISprite>("Bullet").spriteName);
			Assert.Equal(icons[i], Count("Bullet"));
			Assert.True(Play.Obj(meshes[i]).GetComponent<MeshRenderer>().enabled);
			// (i + 2) % 3 is the previously selected weapon. For i = 0 that is the machine gun,
			// whose mesh must be hidden.
			Assert.False(Play.Obj(meshes[(i + 2) % 3]).GetComponent<MeshRenderer>().enabled);
		}
	}

	[Fact]
	public void AmmoBoxesSpawnUpToTheMaximumAndReload()
	{
		GameTests.Start("Level1");
		GameTests.Quiet();
		// At 1/30 s per frame, 150 frames are 5 s, and one box appears per batch until the cap of
		// two is reached.
		Play.Frames(150);
		Assert.Equal(1, Count("ammoBox"));
		Play.Frames(150);
		Assert.Equal(2, Count("ammoBox"));
		Play.Frames(150);
		Assert.Equal(2, Count("ammoBox"));
		// With the ammo set to 3, shooting the box leaves the gun at 39, removes that box and
		// plays the reload clip.
		Play.Write(Weapon(), "_ammoCount", 3);
		GameTests.Shoot("ammoBox");
		Assert.Equal(39, Weapon().getAmmoCount());
		Assert.Equal(1, Count("ammoBox"));
		Assert.Equal("reload", Play.Get<AudioSource>("AmmoBoxManager").clip.name);
	}

	// Rules.

	[Fact]
	public void FireRateDryFireAndTheTutorialsFreeAmmo()
	{
		GameTests.Start("Level1");
		SOLTEBEXWeapon gun = Weapon();
		ParticleSystem shots = Play.Get<ParticleSystem>("MachineGunParticles");
		Play.Do("aim CokeMachine");
		Play.Do("send ShootButton OnPress true");
		// The first shot fires on frame 1 (40 to 39). The next shot comes only after frame 4, so
		// the ammo reads 38 after five frames.
		Play.Frames(1);
		Assert.Equal(39, gun.getAmmoCount());
		Play.Frames(2);
		Assert.Equal(39, gun.getAmmoCount());
		Play.Frames(2);
		Assert.Equal(38, gun.getAmmoCount());
		// With the ammo forced to 0 while the button is held, no particles are added, the dry clip
		// plays, and the next fire time stays 0.025 s ahead.
		Play.Write(gun, "_ammoCount", 0);
		int fired = shots.particleCount;
		Play.Frames(4);
		Play.Do("send ShootButton OnPress false");
		Assert.Equal(fired, shots.particleCount);
		Assert.Equal(0, gun.getAmmoCount());
		Assert.Equal("MachineGun_dry", gun.audio.clip.name);
		Assert.Equal(Time.time + 0.025f, Play.Read<float>(gun, "_nextAllowedFireTime"), 3);
		GameTests.Start("Tutorial");
		gun = Weapon();
		shots = Play.Get<ParticleSystem>("MachineGunParticles");
		GameTests.Shoot("CokeMachine");
		Assert.Equal(0, shots.particleCount);
		// Until four taps advance the tutorial panel, shots emit nothing. After that they emit but
		// cost no ammo, and only the AMMO stage makes shots spend rounds again.
		for (int i = 0; i < 4; i++) Play.Do("send TutorialPanel onTap");
		GameTests.Shoot("CokeMachine");
		Assert.Equal(1, shots.particleCount);
		Assert.Equal(40, gun.getAmmoCount());
		Play.Write(SOLTEBEXTutorialPanel.shared, "_stage", SOLTEBEXTutorialPanel.TutorialStage.AMMO);
		GameTests.Shoot("CokeMachine");
		Assert.Equal(39, gun.getAmmoCount());
	}

	[Fact]
	public void BulletIconsAreTheRoundsPastTheLastFullSixteen()
	{
		GameTests.Load("Level1");
		// Icons equal the rounds past the last full sixteen, and exact multiples show 16: 17 gives
		// 1, 40 gives 8, 16 gives 16.
		int[,] cases = { { 0, 0 }, { 10, 10 }, { 16, 16 }, { 17, 1 }, { 40, 8 } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			SOLTEBEXWeaponPanel.shared.setBullets(cases[i, 0]);
			Assert.Equal(cases[i, 1], Count("Bullet"));
		}
	}

	[Fact]
	public void HealthBarClampsAndFlashesBelowATenth()
	{
		GameTests.Load("Level1");
		UISlider bar = Play.Get<UISlider>("HealthBar");
		// The bar value is health over max clamped to 0..1, and the percent is truncated: 299/300
		// is 99.67%, which shows as 99%. -10 clamps to 0 and 150 clamps to 1.
		object[,] cases = { { 45, 60, 0.75f, "75% Hellth" }, { 299, 300, 299f / 300, "99% Hellth" }, { -10, 100, 0f, "0% Hellth" }, { 150, 100, 1f, "100% Hellth" } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			SOLTEBEXWeaponPanel.shared.setHealthBar((int)cases[i, 0], (int)cases[i, 1]);
			Assert.Equal((float)cases[i, 2], bar.value);
			Assert.Equal(cases[i, 3], Play.Text("HealthText"));
		}
		Play.Frames(5);
		Assert.Equal(Color.white, Play.Get<UISprite>("HealthBackground").color);
		// 9 of 100 is below a tenth, so after a few frames the background flashes away from white.
		SOLTEBEXWeaponPanel.shared.setHealthBar(9, 100);
		Play.Frames(5);
		Assert.NotEqual(Color.white, Play.Get<UISprite>("HealthBackground").color);
	}

	[Fact]
	public void ShootHintStages()
	{
		// Level2 has no hint at all. In Level1 the hint stays disabled until the game is started.
		GameTests.Load("Level2");
		Assert.Null(Play.Obj("ShootHint"));
		GameTests.Load("Level1");
		UILabel hint = Play.Get<UILabel>("ShootHint");
		Assert.False(hint.enabled);
		GameTests.Start("Level1");
		hint = Play.Get<UILabel>("ShootHint");
		Play.Frames(30);
		Assert.True(hint.enabled);
		Assert.Equal(-280f, hint.transform.localPosition.y);
		for (int i = 0; i < 3; i++) Play.Do("send WeaponButton OnClick");
		Play.Frames(40);
		Assert.Equal(-280f, hint.transform.localPosition.y);
		// A shot changes the hint text and drops it to -360. It returns to -280 after 31 frames,
		// and the next weapon click destroys it.
		GameTests.Shoot("CokeMachine");
		GameTests.Wait(() => hint.text == "Tap to change weapon ->");
		Assert.Equal(-360f, hint.transform.localPosition.y);
		Play.Frames(31);
		Assert.Equal(-280f, hint.transform.localPosition.y);
		Play.Do("send WeaponButton OnClick");
		Play.Frames(32);
		Assert.False(hint);
	}

	[Fact]
	public void AmmoBoxSlotsWrapAroundAndRefuseWhenFull()
	{
		GameTests.Load("Level1");
		AmmoBoxManager m = AmmoBoxManager.getShared();
		// Under the default cap a third spawn returns null. Raising the private cap to 4 allows
		// three boxes at distinct positions.
		Transform[] boxes = { m.spawnRandomAmmoBox(), m.spawnRandomAmmoBox(), null };
		Assert.Null(m.spawnRandomAmmoBox());
		Play.Write(m, "_maxAmmoBoxOnField", 4);
		boxes[2] = m.spawnRandomAmmoBox();
		Assert.Equal(3, boxes.Select(b => b.position).Distinct().Count());
		for (int k = 0; k < 12; k++)
		{
			Assert.Null(m.spawnRandomAmmoBox());
			Vector3 at = boxes[k % 3].position;
			// The boxes are freed round-robin, and after one frame the new box takes exactly the
			// position that was freed.
			boxes[k % 3].GetComponent<AmmoBox>().destroy();
			Play.Frames(1);
			boxes[k % 3] = m.spawnRandomAmmoBox();
			Assert.Equal(at, boxes[k % 3].position);
		}
	}

	[Fact]
	public void StoreTakesTheTruncatedMultiplier()
	{
		GameTests.Start("Level1");
		GameTests.Shoot("PizzaStore");
		// One shot at the store takes it from 300 to 288, and 288 / 300 shows as 96%.
		Assert.Equal(288, Store());
		Assert.Equal("96% Hellth", Play.Text("HealthText"));
	}
}
