/*
 * Each test loads a level with chosen saved keys, plays it through scripted commands and waits,
 * then checks the life bar, saved keys and on-screen texts. In the item keys, a slot value n is
 * always paired with the ItemTotal key of n − 1, so "ItemEquip0", 3 puts item 2 in the first slot
 * with that item's count. BreakTheCratesAhead is shared by the crate-goal test and fires whatever
 * gun comes after the pistol in the swap cycle, which the caller equips.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules a level rests on: shield damage, revive costs, item slots, reloads, the goals
/// and the clear bonus.
/// </summary>
public class LevelRuleTests
{
	[Fact]
	public void AZombiesHitIsHalvedByShieldOneAndBlockedByShieldTwo()
	{
		PoliceMan policeman = Play.Level("MapStreet1", "ItemEquip0", 3, "ItemTotal2", 1, "ItemEquip1", 4, "ItemTotal3", 1);
		GameObject zombie = Play.Find<ZoombieGenerate>().ZoombieList[0];
		Object.Instantiate(zombie, policeman.transform.position + new Vector3(0.5f, 0f, 0f), Quaternion.identity);
		Play.Do("wait 0.1");
		// One contact hit with no shield takes 0.1 off the bar, 1 to 0.9.
		Assert.Equal(0.9f, policeman.lifeProgressBar.value, 3);

		Play.Do("UIManager.UseItem 0", "wait 1");
		// Under the first shield the next hit costs half as much, 0.9 to 0.85.
		Assert.Equal(0.85f, policeman.lifeProgressBar.value, 3);
		Play.Do("UIManager.UseItem 1", "wait 1");
		// Under the second shield the hit is blocked and the bar stays at 0.85.
		Assert.Equal(0.85f, policeman.lifeProgressBar.value, 3);
	}

	[Fact]
	public void AReviveForGemsTakesFiveAndWithFewerNothingHappens()
	{
		PoliceMan policeman = Play.Level("MapStreet1", "Gem", 9);
		Play.DieWaiting();
		Assert.True(Play.UI.saveMeWithGem.activeSelf);
		// Nine gems cover one revive at five each: 9 − 5 = 4, saved and shown, with time running
		// again.
		Play.Do("UIManager.StartReborn");
		Assert.Equal(4, PlayerPrefs.GetInt("Gem"));
		Assert.Equal("4", Play.Text("gemsTotal"));
		Assert.False(Play.UI.saveMe.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Play.DieWaiting();
		// Four gems are below the cost, so the revive screen stays up, time stays frozen and the
		// policeman stays dead.
		Play.Do("UIManager.StartReborn", "wait 1");
		Assert.Equal(4, PlayerPrefs.GetInt("Gem"));
		Assert.True(Play.UI.saveMe.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(policeman.life <= 0f);
	}

	[Fact]
	public void InstantItemsAlwaysApplyTimedOnesWaitForTheirTimer()
	{
		Play.Level("MapStreet1", "ItemEquip0", 5, "ItemTotal4", 2, "ItemEquip1", 1, "ItemTotal0", 2);
		// The second use comes one second in, while the timed item's timer still runs, so only one
		// is spent.
		Play.Do("UIManager.UseItem 0", "wait 1", "UIManager.UseItem 0");
		Assert.Equal("1", Play.Text("itemTotal0"));
		Assert.Equal(1, PlayerPrefs.GetInt("ItemTotal4"));
		// By now 15.5 seconds have passed since the first use, so the timer is over and this use
		// spends the last one.
		Play.Do("wait 14.5", "UIManager.UseItem 0");
		Assert.Equal(0, PlayerPrefs.GetInt("ItemTotal4"));

		// The instant item in slot 1 takes both back-to-back uses.
		Play.Do("UIManager.UseItem 1", "UIManager.UseItem 1");
		Assert.Equal(0, PlayerPrefs.GetInt("ItemTotal0"));
		Assert.Equal("0", Play.Text("itemTotal1"));
	}

	[Fact]
	public void AZombieHitsAtMostOncePerCooldownEvenWhenContactBreaks()
	{
		PoliceMan policeman = Play.Level("MapStreet1");
		GameObject zombie = Play.Find<ZoombieGenerate>().ZoombieList[0];
		Object.Instantiate(zombie, policeman.transform.position + new Vector3(0.9f, 0f, 0f), Quaternion.identity);
		Play.Do("wait 0.1");
		Assert.Equal(0.9f, policeman.lifeProgressBar.value, 3);
		// Stepping out of reach and back into contact within 0.4 seconds must not start a fresh
		// hit, so the bar stays at 0.9.
		Play.Do("CFInput.SetAxis Horizontal -1", "wait 0.2", "CFInput.SetAxis Horizontal 1", "wait 0.2", "CFInput.SetAxis Horizontal 0");
		Assert.Equal(0.9f, policeman.lifeProgressBar.value, 3);
	}

	[Fact]
	public void ReloadingAddsEachEquippedGunsAmmunitionToItsOwnSlot()
	{
		Play.Level("MapStreet1", "Equip2", 2, "Equip3", 9, "ItemEquip0", 7, "ItemTotal6", 1);
		// One shot each from the pistol, gun 2 and gun 9, in swap order, leaves gun 9 at 40 − 1 =
		// 39.
		Play.Do("wait 0.5", "CFInput.Press Fire1", "CFInput.Release Fire1");
		Play.Do("CFInput.Press SwapWeapon", "wait 0.2", "CFInput.Press Fire1", "CFInput.Release Fire1");
		Play.Do("CFInput.Press SwapWeapon", "wait 0.5", "CFInput.Press Fire1");
		Assert.Equal("39", Play.Text("bulletTotal"));

		// The ammunition item adds 20 to the gun in hand, 39 to 59; the swaps show the others
		// gained too, gun 2 going from 149 to 224, a gain of 75.
		Play.Do("UIManager.UseItem 0");
		Assert.Equal("59", Play.Text("bulletTotal"));
		Play.Do("CFInput.Press SwapWeapon");
		Assert.True(int.Parse(Play.Text("bulletTotal")) > 59);
		Play.Do("CFInput.Press SwapWeapon");
		Assert.Equal("224", Play.Text("bulletTotal"));
	}

	[Fact]
	public void TenKillsClearLevelOneAfterTheDelayWithTheBonusOfItsLevel()
	{
		PoliceMan policeman = Play.Level("MapStreet1", "StreetLevel", 6, "Equip1", 8, "ItemEquip0", 4, "ItemTotal3", 1);
		Play.Do("UIManager.UseItem 0", "CFInput.Press SwapWeapon", "CFInput.Press Fire1");
		// Sixty seconds of play time bounds the loop if ten kills never come.
		while (UIManager.zoombieKilled < 10 && Time.time < 60f)
		{
			// Turns to the nearest zombie.
			GameObject zombie = Play.All("Zoombie").OrderBy(z => Mathf.Abs(z.transform.position.x - policeman.transform.position.x)).FirstOrDefault();
			// `<` binds before `==`, so this is true when "zombie on the left" equals "facing
			// right", meaning the zombie is behind him; a tap the other way turns him round.
			if (zombie != null && zombie.transform.position.x < policeman.transform.position.x == policeman.isFaceRight)
				Play.Do("CFInput.SetAxis Horizontal " + (policeman.isFaceRight ? -1 : 1), "CFInput.SetAxis Horizontal 0");
			Play.Do("wait 0.1");
		}
		// The clear screen must still be hidden 2.8 seconds after the tenth kill and shown by 3.1.
		Play.Do("wait 2.8");
		Assert.False(Play.UI.levelClear.activeSelf);
		Play.Do("wait 0.3");
		Assert.True(Play.UI.levelClear.activeSelf);
		Assert.Equal(UIManager.zoombieKilled.ToString(), Play.Text("zoombiesKilledTextClear"));
		// Clearing at StreetLevel 6 pays 60 coins and saves level 7.
		Assert.Equal(60, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(7, PlayerPrefs.GetInt("StreetLevel"));
	}

	// Fires the M134 ahead until the three crates in the line of fire are broken.
	static void BreakTheCratesAhead()
	{
		// The goal crates listed by the map's EndLevel plus the woodBox are every crate the shots
		// must break.
		GameObject[] crates = Play.Obj("map1").GetComponent<EndLevel>().items.Select(c => c.gameObject).Append(Play.Obj("woodBox")).ToArray();
		Play.Do("CFInput.Press SwapWeapon", "CFInput.Press Fire1");
		// Polls for up to ten seconds; the assert after the release catches a timeout.
		Play.WaitFor(() => !crates.Any(c => c.activeSelf), 10f);
		Play.Do("CFInput.Release Fire1");
		Assert.DoesNotContain(crates, c => c.activeSelf);
	}

	[Fact]
	public void BrokenCratesMeetTheGoalOnStreetTwo()
	{
		Play.Level("MapStreet2", "StreetLevel", 4, "Equip1", 8);
		BreakTheCratesAhead();
		// The clear follows after the same delay as a kill goal; StreetLevel 4 pays 20 coins and
		// saves 5.
		Play.Do("wait 3.1");
		Assert.True(Play.UI.levelClear.activeSelf);
		Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(5, PlayerPrefs.GetInt("StreetLevel"));
	}
}
