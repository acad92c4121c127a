/*
 * Each test starts a scene through the Play helper, plays it with scripted stick, button and UI
 * commands, then checks positions, texts, saved keys and objects found by tag or name. The string
 * Play.Do returns is the log of the commands, which some tests search for ad, video or analytics
 * lines. Unity's overloaded equality makes a destroyed object compare equal to null, which several
 * tests use to see that a zombie, boss or policeman is gone. SummonedAt is used by the boss test
 * to catch the zombies each life mark calls in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A level played as the player does: moving, shooting, zombies, pickups, items, revive, boss,
/// clear, pause and the endless map.
/// </summary>
public class LevelTests
{
	[Fact]
	public void JoystickMovesThePolicemanWithDepthFacingAndTheCameraFollowing()
	{
		PoliceMan policeman = Play.Level("MapStreet1");
		Transform camera = Camera.main.transform;

		Play.Do("CFInput.SetAxis Horizontal 1", "wait 1");
		// One second at full right stick moves him about 2.85 units, with a positive x scale for
		// facing right, and the camera lags slightly behind.
		Assert.InRange(policeman.transform.position.x, 2.85f, 2.86f);
		Assert.True(policeman.transform.localScale.x > 0f);
		Assert.InRange(camera.position.x, 2f, 2.86f);

		Play.Do("CFInput.SetAxis Horizontal 0", "CFInput.SetAxis Vertical 1", "wait 2");
		Vector3 position = policeman.transform.position;
		// Up on the stick raises y, and z is kept equal to y so depth follows height; the camera
		// keeps y at 0.
		Assert.True(position.y > 1f);
		Assert.Equal(position.y, position.z, 3);
		Assert.Equal(0f, camera.position.y);

		Play.Do("CFInput.SetAxis Vertical -1", "CFInput.SetAxis Horizontal -1", "wait 1");
		// Going left flips the x scale negative; the camera's z stays at −100 throughout.
		Assert.True(policeman.transform.localScale.x < 0f);
		Assert.True(policeman.transform.position.x < 2f);
		Assert.Equal(policeman.transform.position.y, policeman.transform.position.z, 3);
		Assert.Equal(-100f, camera.position.z);
	}

	[Fact]
	public void PistolFiresOncePerCooldownSpendingAmmoAndDropsABouncingShell()
	{
		Play.Level("MapStreet1");
		Play.Do("wait 0.5", "CFInput.Press Fire1", "CFInput.Release Fire1");
		// The first shot, after half a second, spends one of 60 rounds and puts one bullet and one
		// shell in play.
		Assert.Equal("59", Play.Text("bulletTotal"));
		Assert.Single(Play.All("Bullet"));
		GameObject shell = Assert.Single(Play.All("cartouche"));

		// A press straight after is inside the cooldown and spends nothing.
		Play.Do("CFInput.Press Fire1", "CFInput.Release Fire1");
		Assert.Equal("59", Play.Text("bulletTotal"));

		List<Vector3> path = new List<Vector3>();
		// Samples the shell every 0.02 seconds until it goes back to the pool, capped at 200
		// samples, four seconds.
		while (shell.activeSelf && path.Count < 200)
		{
			path.Add(shell.transform.position);
			Play.Do("wait 0.02");
		}
		Assert.False(shell.activeSelf);
		// It lands behind him (he faces right), bounces on, smaller, and is put back in the pool.
		int landing = path.FindIndex(p => p.y == path.Min(q => q.y));
		// The landing is the lowest sample; exact float equality works because the minimum is
		// taken from the same list.
		Assert.InRange(path[landing].x, -2f, -1.4f);
		Assert.True(path[landing].y < -1.7f);
		Assert.True(path.Last().y > path[landing].y);
		Assert.True(path.Last().x < path[landing].x - 0.4f);

		// The next shot, after the shell is gone, spends the second round.
		Play.Do("CFInput.Press Fire1", "CFInput.Release Fire1");
		Assert.Equal("58", Play.Text("bulletTotal"));
	}

	[Fact]
	public void EachGunFiresItsProjectileWithItsCritAsDamage()
	{
		Play.Level("MapStreet1", "Equip1", 9, "Equip2", 7);
		Zoombie zombie = Play.Find<Zoombie>();

		// A step up, out of the line of the crate ahead.
		Play.Do("CFInput.SetAxis Vertical 1", "wait 0.2", "CFInput.SetAxis Vertical 0", "wait 0.3");
		Play.Do("CFInput.Press Fire1", "CFInput.Release Fire1", "wait 0.4");
		// A pistol shot takes 0.25 off the zombie, 1 to 0.75.
		Assert.Equal(0.75f, zombie.life, 3);

		Play.Do("CFInput.Press SwapWeapon", "wait 0.5", "CFInput.Press Fire1", "CFInput.Release Fire1");
		// Gun 9 comes next in the cycle with 40 rounds; its bulletObj2 takes 0.7, from 0.75 to
		// 0.05.
		Assert.Equal("39", Play.Text("bulletTotal"));
		Assert.Single(Play.All("bulletObj2"));
		Play.Do("wait 0.4");
		Assert.Equal(0.05f, zombie.life, 3);

		// The AK-47 fires while held, about ten a second.
		Play.Do("CFInput.Press SwapWeapon", "CFInput.Press Fire1", "wait 0.5", "CFInput.Release Fire1");
		// Half a second held fires about five rounds, so the count lands between 214 and 216.
		Assert.InRange(int.Parse(Play.Text("bulletTotal")), 214, 216);
		Play.Do("wait 0.4");
		// Compares through Unity's equality, where a destroyed object reads as null.
		Assert.True(zombie == null);
		Assert.Equal(1, UIManager.zoombieKilled);
	}

	[Fact]
	public void RocketExplodesIntoABombAndTheEmptyLauncherFiresNothing()
	{
		Play.Level("MapStreet1", "Equip1", 6);
		Zoombie zombie = Play.Find<Zoombie>();
		Play.Do("CFInput.Press SwapWeapon", "wait 1", "CFInput.Press Fire1");
		// Equip1 6 gives the launcher 10 rockets; firing one leaves 9 and drops no shell.
		Assert.Equal("9", Play.Text("bulletTotal"));
		Assert.Single(Play.All("rocket"));
		Assert.Empty(Play.All("cartouche"));

		// By the time the rocket's bomb appears, within a second, the zombie is dead.
		Play.WaitFor(() => Play.All("bomb").Count > 0, 1f);
		Assert.True(zombie == null);
		Assert.Equal(1, UIManager.zoombieKilled);
		// An immediate second press is inside the cooldown and fires nothing.
		Play.Do("CFInput.Press Fire1");
		Assert.Equal("9", Play.Text("bulletTotal"));

		// Nine more presses a second apart spend the rest, 9 to 0; the press after that finds it
		// empty and spawns no rocket.
		for (int i = 0; i < 9; i++)
			Play.Do("wait 1", "CFInput.Press Fire1");
		Assert.Equal("0", Play.Text("bulletTotal"));
		Play.Do("wait 1.5", "CFInput.Press Fire1");
		Assert.Equal("0", Play.Text("bulletTotal"));
		Assert.Empty(Play.All("rocket"));
	}

	[Fact]
	public void SmashTakesTheStickAndSwingsItAtTheZombieInReach()
	{
		PoliceMan policeman = Play.Level(9, "MapStreet1");
		Zoombie zombie = Play.Find<Zoombie>();
		Play.Do("wait 5", "CFInput.Press Smash");
		// Waits up to two seconds for the zombie to walk within reach, below x 1.5.
		Play.WaitFor(() => zombie.transform.position.x < 1.5f, 2f);

		// Each swing takes half its life: 1 to 0.5, and a second swing 0.8 seconds later kills it.
		Play.Do("CFInput.Press Smash", "wait 0.3");
		Assert.Equal(0.5f, zombie.life, 3);
		Play.Do("wait 0.8", "CFInput.Press Smash", "wait 0.3");
		Assert.True(zombie == null);
		Assert.Equal(1, UIManager.zoombieKilled);

		// Fire puts the stick away first; the next press shoots.
		Play.Do("wait 1", "CFInput.Press Fire1");
		Assert.Equal("60", Play.Text("bulletTotal"));
		Play.Do("CFInput.Press Fire1");
		Assert.Equal("59", Play.Text("bulletTotal"));
	}

	[Fact]
	public void SwapWeaponCyclesTheEquippedGunsWithTheirIconAndAmmunition()
	{
		Play.Level("MapStreet1", "Equip1", 2, "Equip3", 9);
		Image icon = Play.UI.gunIcon;
		// With Equip1 2 and Equip3 9 the cycle is pistol, gun 2, gun 9, pistol, each keeping its
		// own count: 59, 150, 40, 59.
		Play.Do("wait 0.5", "CFInput.Press Fire1");
		Assert.Equal("UI/gun-icon0", icon.sprite.name);
		Assert.Equal("59", Play.Text("bulletTotal"));

		Play.Do("CFInput.Press SwapWeapon");
		Assert.Equal("UI/gun-icon2", icon.sprite.name);
		Assert.Equal("150", Play.Text("bulletTotal"));
		Play.Do("CFInput.Press SwapWeapon");
		Assert.Equal("UI/gun-icon9", icon.sprite.name);
		Assert.Equal("40", Play.Text("bulletTotal"));
		Play.Do("CFInput.Press SwapWeapon");
		Assert.Equal("UI/gun-icon0", icon.sprite.name);
		Assert.Equal("59", Play.Text("bulletTotal"));
	}

	[Fact]
	public void AmmunitionSetInTheSceneGivesWayToTheEquippedGuns()
	{
		// Built step by step instead of through Play.Level, so the inventory can be changed
		// between loading the scene and its first frame.
		Play.Fresh();
		PlayerPrefs.SetString("LevelMode", "Street");
		PlayerPrefs.SetInt("Equip1", 2);
		Host.LoadScene("MapStreet1");
		// An extra entry goes in before the first frame; after that frame the counts are still 60
		// and 150, so the equipped guns replace what the scene held.
		Play.Find<PoliceMan>().bulletInventory.Add(5);
		Host.Step(Program.Frame);
		Assert.Equal("60", Play.Text("bulletTotal"));
		Play.Do("CFInput.Press SwapWeapon");
		Assert.Equal("150", Play.Text("bulletTotal"));
	}

	[Fact]
	public void ZombiesSpawnBothSidesUpToTheCapWalkInHitAndDyingFreeASpawn()
	{
		PoliceMan policeman = Play.Level("MapStreet1");
		Dictionary<GameObject, float> spawnedAt = new Dictionary<GameObject, float>();
		// Collects until four zombies are out or 20 seconds pass, recording each one's x the first
		// time it is seen, which is its spawn point.
		while (Play.All("Zoombie").Count < 4 && Time.time < 20f)
		{
			foreach (GameObject zombie in Play.All("Zoombie"))
			{
				if (!spawnedAt.ContainsKey(zombie))
					spawnedAt[zombie] = zombie.transform.position.x;
			}
			Play.Do("wait 0.1");
		}
		// Spawns sit 7.8 to 8 units from the origin, and on both sides.
		Assert.All(spawnedAt.Values, x => Assert.InRange(System.Math.Abs(x), 7.8f, 8f));
		Assert.Contains(spawnedAt.Values, x => x < 0f);
		Assert.Contains(spawnedAt.Values, x => x > 0f);
		Assert.Contains(Play.All("Zoombie"), z => System.Math.Abs(z.transform.position.x - policeman.transform.position.x) < 0.1f);
		Assert.True(Play.UI.policeman.lifeProgressBar.value < 1f);

		List<GameObject> before = Play.All("Zoombie");
		// With four out no new zombie comes within a second, so four is the cap.
		Play.Do("wait 1");
		Assert.Equal(before, Play.All("Zoombie"));
		// The smashes kill one to four of them, and exactly the survivors of the first four
		// remain.
		Play.Do("CFInput.Press Smash", "CFInput.Press Smash", "wait 1.1", "CFInput.Press Smash", "wait 0.2");
		int killed = UIManager.zoombieKilled;
		Assert.InRange(killed, 1, 4);
		Assert.Equal(4 - killed, Play.All("Zoombie").Count(z => before.Contains(z)));
		// A kill frees a spawn, so a new zombie shows up within four seconds.
		Play.WaitFor(() => Play.All("Zoombie").Count(z => !before.Contains(z)) > 0, 4f);
		Assert.Contains(Play.All("Zoombie"), z => !before.Contains(z));
	}

	[Fact]
	public void WalkingPicksUpCoinsDiamondsAndAGiftIntoTheFirstFreeSlot()
	{
		Play.Level("MapStreet1");
		// Walking right for 7.5 seconds passes coins, diamonds and a gift.
		Play.Do("CFInput.SetAxis Horizontal 1", "wait 7.5");
		int coins = PlayerPrefs.GetInt("Coin");
		// Coins end between 20 and 30 and match the wallet text.
		Assert.InRange(coins, 5 * 4, 5 * 6);
		Assert.Equal(coins.ToString(), Play.Text("coinTotal"));
		Assert.Equal(2, PlayerPrefs.GetInt("Gem"));
		Assert.Equal("2", Play.Text("gemsTotal"));
		// The gift is item 0, so the first empty slot gets value 1 and a total of 1, with its icon
		// and count shown.
		Assert.Equal(1, PlayerPrefs.GetInt("ItemEquip0"));
		Assert.Equal(1, PlayerPrefs.GetInt("ItemTotal0"));
		Assert.Equal("UI/item-icon0", Play.UI.iconItem[0].sprite.name);
		Assert.True(Play.UI.iconItem[0].gameObject.activeSelf);
		Assert.Equal("1", Play.Text("itemTotal0"));
	}

	[Fact]
	public void GiftGoesToTheInventoryWithAMessageWhenTheSlotsAreFull()
	{
		// The three slots hold items 1, 2 and 3, so the gift has no slot to go to.
		Play.Level("MapStreet1", "ItemEquip0", 2, "ItemTotal1", 1, "ItemEquip1", 3, "ItemTotal2", 1, "ItemEquip2", 4, "ItemTotal3", 1);
		Play.Do("CFInput.SetAxis Horizontal 1", "wait 7.5");
		// The gift goes to Item0 in the inventory while slot 0 keeps its value 2; the message is
		// matched exactly, double space included.
		Assert.Equal(1, PlayerPrefs.GetInt("Item0"));
		Assert.Equal(1, PlayerPrefs.GetInt("ItemTotal0"));
		Assert.Equal(2, PlayerPrefs.GetInt("ItemEquip0"));
		Assert.Equal("Collected item  and put in inventory!", Play.Text("giftText"));
		Play.Do("wait 2");
		// Two seconds later the message object is gone.
		Assert.Null(Play.Obj("giftText"));
	}

	[Fact]
	public void CrateBreaksAfterFourHitsIntoACoinAndCratesAppearAhead()
	{
		Play.Level("MapStreet1");
		GameObject crate = Play.Obj("items0");
		// Three shots half a second apart leave the crate standing; the fourth breaks it.
		for (int i = 0; i < 3; i++)
			Play.Do("wait 0.5", "CFInput.Press Fire1", "wait 0.2");
		Assert.True(crate.activeSelf);
		Play.Do("wait 0.5", "CFInput.Press Fire1", "wait 0.2");
		Assert.False(crate.activeSelf);
		// The break leaves exactly one coin, at x 4, and one explosion.
		GameObject coin = Assert.Single(Play.All("coinItem"));
		Assert.Equal(4f, coin.transform.position.x);
		Assert.Single(Play.All("explosion"));

		Assert.Single(Play.All("woodBox"));
		// Walking right for 1.5 seconds collects the coin.
		Play.Do("CFInput.SetAxis Horizontal 1", "wait 1.5");
		Assert.False(coin.activeSelf);
		Play.Do("wait 9.5");
		// Further on, a woodBox is placed 8 units past Section2's origin.
		Assert.Contains(Play.All("woodBox"), box => box.transform.position.x == Play.Obj("Section2").transform.position.x + 8f);
	}

	[Fact]
	public void ItemSlotsRestoreLifeShieldAndSpeedAndTimedOnesCountDown15Seconds()
	{
		PoliceMan policeman = Play.Level("MapStreet1", "ItemEquip0", 2, "ItemTotal1", 1, "ItemEquip1", 3, "ItemTotal2", 1, "ItemEquip2", 5, "ItemTotal4", 1);
		Slider life = policeman.lifeProgressBar;
		// Waits up to ten seconds for a hit so the life item has something to restore.
		Play.WaitFor(() => life.value < 1f, 10f);
		Assert.True(life.value < 1f);

		// Slots hold items 1, 2 and 4; using all three fills the bar and zeroes each count.
		Play.Do("UIManager.UseItem 0", "UIManager.UseItem 1", "UIManager.UseItem 2");
		Assert.Equal(1f, life.value);
		Assert.Equal(new[] { "0", "0", "0" }, Play.UI.itemTotal.Select(t => t.text));
		float x = policeman.transform.position.x;
		Play.Do("CFInput.SetAxis Horizontal 1", "wait 1", "CFInput.SetAxis Horizontal 0");
		// Under the speed item one second of walking covers 4.2 to 4.4 units, against about 2.85
		// without it.
		Assert.InRange(policeman.transform.position.x - x, 4.2f, 4.4f);

		Play.Do("wait 5");
		// Six seconds into a 15-second timer both timed overlays show 1 − 6/15 = 0.6 left.
		Assert.InRange(Play.UI.itemOverLay[1].fillAmount, 0.58f, 0.62f);
		Assert.InRange(Play.UI.itemOverLay[2].fillAmount, 0.58f, 0.62f);
		// At the end the used-up slots empty.
		Play.Do("wait 9.5");
		Assert.Equal(0, PlayerPrefs.GetInt("ItemEquip1"));
		Assert.Equal(0, PlayerPrefs.GetInt("ItemEquip2"));
		Assert.False(Play.UI.iconItem[2].gameObject.activeSelf);
		x = policeman.transform.position.x;
		Play.Do("CFInput.SetAxis Horizontal 1", "wait 1");
		// Speed is back to the normal 2.8 to 2.9 units a second.
		Assert.InRange(policeman.transform.position.x - x, 2.8f, 2.9f);
	}

	[Fact]
	public void HitsDrainLifeAndAVideoReviveRestoresItBehindAProtectedZone()
	{
		PoliceMan policeman = Play.Level("MapStreet1", "Gem", 5);
		// With a rewarded video ready, the video revive is offered rather than the gem one, even
		// with five gems.
		Play.Do("Supersonic.SetRewardedVideoAvailable true");
		Play.WaitFor(() => policeman.lifeProgressBar.value < 1f, 10f);
		Assert.InRange(policeman.lifeProgressBar.value, 0.1f, 0.9f);
		Play.DieWaiting();
		Assert.Equal(0f, policeman.lifeProgressBar.value);
		Assert.True(Play.UI.saveMeWithVideo.activeSelf);
		Assert.False(Play.UI.saveMeWithGem.activeSelf);
		// While he is dead the joystick object is removed and the zombies stand still.
		Assert.Null(Play.Obj("CF-Stick-And-4-Buttons"));
		Vector3 zombie = Play.Find<Zoombie>().transform.position;
		Play.Do("wait 1");
		Assert.Equal(zombie, Play.Find<Zoombie>().transform.position);

		// The revive plays the video, costs no gems, refills the bar and brings the joystick back.
		Assert.Contains("[video]", Play.Do("UIManager.StartReborn"));
		Assert.False(Play.UI.saveMe.activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("Gem"));
		Assert.Equal(1f, policeman.lifeProgressBar.value);
		Assert.NotNull(Play.Obj("CF-Stick-And-4-Buttons"));
		Play.Do("wait 0.4");
		// Right after, life reads 2 and no hit lands; by 0.7 seconds it has dropped, so the
		// protection has run out.
		Assert.Equal(2f, policeman.life);
		Play.Do("wait 0.3");
		Assert.True(policeman.life < 2f);
	}

	[Fact]
	public void CancellingTheReviveShowsTheFailScreenWithTheLevelsTotals()
	{
		Play.Level("MapStreet1", "ZombiesKilled", 7);
		// Shoots four times from a step up, steps back down and walks right, so that by his death
		// the level has earned two coins and one gem.
		Play.Do("CFInput.SetAxis Vertical 1", "wait 0.2", "CFInput.SetAxis Vertical 0");
		for (int i = 0; i < 4; i++)
			Play.Do("wait 0.5", "CFInput.Press Fire1");
		Play.Do("wait 0.3", "CFInput.SetAxis Vertical -1", "wait 0.2", "CFInput.SetAxis Vertical 0");
		Play.Do("CFInput.SetAxis Horizontal 1", "wait 2.6", "CFInput.SetAxis Horizontal 0");
		Play.DieWaiting();

		// Cancelling shows the fail screen with this level's totals and adds its kills to the
		// saved count: 7 + kills.
		Play.Do("UIManager.CancelReborn");
		Assert.False(Play.UI.saveMe.activeSelf);
		Assert.True(Play.UI.levelFail.activeSelf);
		Assert.Equal("2", Play.Text("coinEarnTextFail"));
		Assert.Equal("1", Play.Text("gemEarnTextFail"));
		int kills = UIManager.zoombieKilled;
		Assert.True(kills >= 1);
		Assert.Equal(kills.ToString(), Play.Text("zoombiesKilledTextFail"));
		Assert.Equal(7 + kills, PlayerPrefs.GetInt("ZombiesKilled"));
		// Time stays frozen behind the fail screen.
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void FireBossChasesFlinchesUnderFireAndAttacksWithItsFlameOnContact()
	{
		// StreetLevel 3 loads the fire boss; Equip1 8 is the gun fired after the swap.
		PoliceMan policeman = Play.Level("MapStreetBoss", "StreetLevel", 3, "Equip1", 8);
		FiringBoss boss = Play.Find<FiringBoss>();
		Spine.AnimationState animation = boss.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state;
		Play.Do("wait 1");
		// The boss closes in past x 5 within a second.
		Assert.True(boss.transform.position.x < 5f);

		Play.Do("CFInput.Press SwapWeapon", "CFInput.Press Fire1");
		// Polls the boss's Spine animation on track 0 for its hit reaction.
		Play.WaitFor(() => animation.GetCurrent(0).animation.name == "hit", 2f);
		Assert.Equal("hit", animation.GetCurrent(0).animation.name);
		Assert.True(boss.lifeBar.bar.fillAmount < 1f);

		// The flame attack is triggered 1 to 1.3 units ahead of him, and its contact takes 0.2 off
		// the bar.
		Play.WaitFor(() => boss.animatorFire.lastTrigger == "Fire", 4f);
		Assert.Equal("Fire", boss.animatorFire.lastTrigger);
		Assert.InRange(boss.transform.position.x - policeman.transform.position.x, 1f, 1.3f);
		Play.WaitFor(() => policeman.lifeProgressBar.value < 1f, 3f);
		Assert.Equal(0.8f, policeman.lifeProgressBar.value, 3);
	}

	[Fact]
	public void BulletsStopAtTheBossAndRocketsExplodeThere()
	{
		PoliceMan policeman = Play.Level("MapStreetBoss", "StreetLevel", 3, "Equip1", 6);
		FiringBoss boss = Play.Find<FiringBoss>();
		ItemLevel crateBehind = Play.Find<ItemLevel>();
		// The pistol bullet stops at the boss within half a second and never reaches the crate
		// behind it, whose life bar stays hidden.
		Play.Do("wait 1", "CFInput.Press Fire1", "CFInput.Release Fire1", "wait 0.5");
		Assert.Empty(Play.All("Bullet"));
		Assert.False(crateBehind.lifeBar.gameObject.activeSelf);
		float life = boss.life;
		Assert.True(life < 1f);

		Play.Do("CFInput.Press SwapWeapon", "wait 1", "CFInput.Press Fire1");
		Play.WaitFor(() => Play.All("bomb").Count > 0, 1f);
		GameObject bomb = Assert.Single(Play.All("bomb"));
		// The rocket's bomb goes off between the policeman and the boss and takes 0.05 off the
		// boss's life.
		Assert.InRange(bomb.transform.position.x, policeman.transform.position.x + 1f, boss.transform.position.x);
		Play.Do("wait 0.1");
		Assert.Equal(life - 0.05f, boss.life, 3);
	}

	// Steps until the boss's life bar falls to the mark; the zombies that came in that step.
	static List<GameObject> SummonedAt(Image bar, float mark)
	{
		List<GameObject> before = Play.All("Zoombie");
		// Takes a snapshot before each 0.1-second step while the bar is above the mark, so once it
		// falls the snapshot is from just before the crossing step; at most 100 steps, ten
		// seconds, and if the bar is already at or below the mark the list comes back empty.
		for (int i = 0; i < 100 && bar.fillAmount > mark; i++)
		{
			before = Play.All("Zoombie");
			Play.Do("wait 0.1");
		}
		// Sorted by x so the caller can compare positions in a fixed order.
		return Play.All("Zoombie").Where(z => !before.Contains(z)).OrderBy(z => z.transform.position.x).ToList();
	}

	[Fact]
	public void BossSummonsZombiesAt70And40PercentDiesOnceAndDropsAGiftAndDiamonds()
	{
		Play.Level(3, "MapStreetBoss", "StreetLevel", 3, "Equip1", 8, "ItemEquip0", 4, "ItemTotal3", 1);
		FiringBoss boss = Play.Find<FiringBoss>();
		Play.Do("UIManager.UseItem 0", "CFInput.Press SwapWeapon", "CFInput.Press Fire1");
		foreach (float mark in new[] { 0.7f, 0.4f })
		{
			// At 70% and again at 40% three zombies come in, at rounded x −8, 12 and 13.
			float[] x = SummonedAt(boss.lifeBar.bar, mark).Select(z => (float)Mathf.RoundToInt(z.transform.position.x)).ToArray();
			Assert.Equal(new[] { -8f, 12f, 13f }, x);
		}

		// The boss dies within ten seconds and is counted once.
		Play.WaitFor(() => boss == null, 10f);
		Assert.Equal(1, PlayerPrefs.GetInt("BossesKilled"));
		Assert.Single(Play.All("gift2"));
		// Three diamonds drop on the near side, below x 3.
		Assert.Equal(3, Play.All("BlueDiamond").Count(d => d.transform.position.x < 3f));
		Play.Do("wait 1");
		// A second later the pickups bring the gems to 5 and the third slot holds value 7.
		Assert.Equal(5, PlayerPrefs.GetInt("Gem"));
		Assert.Equal(7, PlayerPrefs.GetInt("ItemEquip2"));
		Play.WaitFor(() => Play.UI.levelClear.activeSelf, 3f);
		Assert.True(Play.UI.levelClear.activeSelf);
		// BossesKilled is still 1 after the clear, so the kill isn't counted twice; the clear pays
		// 80 coins and saves StreetLevel 4.
		Assert.Equal(1, PlayerPrefs.GetInt("BossesKilled"));
		Assert.Equal(80, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(4, PlayerPrefs.GetInt("StreetLevel"));
	}

	[Fact]
	public void TheCemeteryBossDropsItsGiftAndThreeOrFourDiamonds()
	{
		// The fight is capped at thirty seconds; the diamond count is a range because either three
		// or four are accepted.
		Play.Level(4, "MapCemeteryBoss", "CemeteryLevel", 2, "Equip1", 8);
		BladingBoss boss = Play.Find<BladingBoss>();
		Play.Do("CFInput.Press SwapWeapon", "CFInput.Press Fire1");
		Play.WaitFor(() => boss == null, 30f);
		Assert.Single(Play.All("gift0"));
		Assert.InRange(Play.All("BlueDiamond").Count, 3, 4);
	}

	[Fact]
	public void RedDiamondsMeetTheGoalAndTheClearScreenCountsUpTheBonusThenLoadsTheNextLevel()
	{
		Play.Level("MapHospital2", "HospitalLevel", 4);
		Play.Do("CFInput.SetAxis Horizontal 1", "wait 6.6", "CFInput.SetAxis Horizontal 0");
		// About seven seconds of walking collects three goal diamonds, and the clear screen isn't
		// up yet.
		Assert.Equal(3, GameManager.currentItemToDestroyOrCollect);
		Assert.False(Play.UI.levelClear.activeSelf);
		// It appears within 3.5 seconds, freezing time and removing the joystick.
		Play.WaitFor(() => Play.UI.levelClear.activeSelf, 3.5f);
		Assert.True(Play.UI.levelClear.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(Play.Obj("CF-Stick-And-4-Buttons"));

		int pickups = UIManager.earnCoin;
		Assert.Equal(5, pickups);
		Assert.Equal("2", Play.Text("gemEarnTextClear"));
		Assert.Equal(UIManager.zoombieKilled.ToString(), Play.Text("zoombiesKilledTextClear"));
		Assert.Equal("+20", Assert.Single(Play.All("Bonus Coin")).GetComponentInChildren<Text>().text);
		// The bonus is 20; just after the screen appears the shown count is still climbing,
		// between 6 and 8, while the saved wallet already includes the bonus.
		Assert.InRange(int.Parse(Play.Text("coinEarnTextClear")), pickups + 1, pickups + 3);
		Assert.InRange(PlayerPrefs.GetInt("Coin"), 5 * 4 + 20, 5 * 6 + 20);
		Assert.Equal(5, PlayerPrefs.GetInt("HospitalLevel"));
		Play.Do("wait 2.1");
		// After 2.1 more seconds the count reaches 5 + 20 = 25.
		Assert.Equal((pickups + 20).ToString(), Play.Text("coinEarnTextClear"));

		// The tap goes through the LoadingLevel scene and about five seconds later loads
		// MapHospital1 for the saved level 5.
		Play.Do("UIManager.TapToContinue", "wait 4.9");
		Assert.Equal("LoadingLevel", Application.loadedLevelName);
		Play.Do("wait 0.2");
		Assert.Equal("MapHospital1", Application.loadedLevelName);
	}

	[Fact]
	public void PauseFreezesTheLevelResumeGoesOnReplayRestartsAndGoMapLeaves()
	{
		PoliceMan policeman = Play.Level("MapStreet1");
		Transform zombie = Play.Find<Zoombie>().transform;
		Vector3 zombieAt = zombie.position;
		// While paused the held stick moves nothing: he stays at x 0 and the zombie stays put.
		Play.Do("UIManager.ShowPause", "CFInput.SetAxis Horizontal 1", "wait 1");
		Assert.True(Play.UI.pauseObj.activeSelf);
		Assert.Null(Play.Obj("CF-Stick-And-4-Buttons"));
		Assert.Equal(0f, policeman.transform.position.x);
		Assert.Equal(zombieAt, zombie.position);

		Play.Do("UIManager.Resume", "wait 1", "CFInput.SetAxis Horizontal 0");
		Assert.False(Play.UI.pauseObj.activeSelf);
		Assert.NotNull(Play.Obj("CF-Stick-And-4-Buttons"));
		Assert.True(policeman.transform.position.x > 2.5f);
		Assert.NotEqual(zombieAt, zombie.position);

		// Replay shows a full-screen ad and reloads the scene; the old policeman is destroyed and
		// a new one stands at x 0.
		Assert.Contains("[ads] full-screen ad shown", Play.Do("UIManager.RePlay"));
		Assert.Equal("MapStreet1", Application.loadedLevelName);
		Assert.True(policeman == null);
		Assert.Equal(0f, Play.Find<PoliceMan>().transform.position.x);

		// GoMap leaves the level for the Map scene.
		Play.Do("UIManager.GoMap");
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.NotNull(Play.Find<Map>());
	}

	[Fact]
	public void ReachingTheSectionsEndMovesTheSectionBehindAheadWithItsCratesBack()
	{
		PoliceMan policeman = Play.Level("MapStreet1", "ItemEquip0", 6, "ItemTotal5", 1, "ItemEquip1", 4, "ItemTotal3", 1);
		GameObject crate = Play.Obj("items0");
		// Four shots break the first crate, so the test can see it come back with its section.
		for (int i = 0; i < 4; i++)
			Play.Do("wait 0.5", "CFInput.Press Fire1");
		Play.Do("wait 0.2");
		Assert.False(crate.activeSelf);

		Transform section1 = Play.Obj("Section1").transform;
		// Uses both slot items, then walks right; past x 44 the section behind hasn't moved yet.
		Play.Do("UIManager.UseItem 0", "UIManager.UseItem 1", "CFInput.SetAxis Horizontal 1");
		Play.WaitFor(() => policeman.transform.position.x > 44f, 10f);
		Assert.Equal(0f, section1.position.x);
		// Within a second Section1 jumps to 94.4 while he is at 45.5 to 46.5.
		Play.WaitFor(() => section1.position.x > 0f, 1f);
		Assert.Equal(94.4f, section1.position.x, 3);
		Assert.InRange(policeman.transform.position.x, 45.5f, 46.5f);
		// The broken crate is active again, 4 units past the new section origin at 98.4, with its
		// life bar hidden, and Section2 stays at 31.47.
		Assert.True(crate.activeSelf);
		Assert.Equal(98.4f, crate.transform.position.x, 3);
		Assert.False(crate.GetComponent<ItemLevel>().lifeBar.gameObject.activeSelf);
		Assert.Equal(31.47f, Play.Obj("Section2").transform.position.x, 2);
	}
}
