/*
 * Covers the shop's weapon and item tabs and the three spin reels. Each test starts Map fresh and
 * may overwrite the Coin and Gem PlayerPrefs. It drives Shop, Weapon, ItemShop and SpinManager
 * through Play.Do commands, then checks their UI and the saved keys. Ownership is stored under
 * GunN and ItemN, equipped slots under EquipN and ItemEquipN, and item counts under ItemTotalN.
 * The assertions compare against a starting wallet of 500 coins and record the prices and refunds
 * the shop applies.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Writes straight into PlayerPrefs. In GunsOneSixAndNineCostGemsTheRestCoins a call made after
	/// the shop is open still pays for the next purchase.
	/// </summary>
	static void Wallet(int coins, int gems)
	{
		PlayerPrefs.SetInt("Coin", coins);
		PlayerPrefs.SetInt("Gem", gems);
	}

	/// <summary>
	/// Returns the index of the reel object resting exactly at y == 2, or -1 if none is. The exact
	/// float match relies on the reel settling at that position.
	/// </summary>
	static int Centred(GameObject[] reel)
	{
		return Array.FindIndex(reel, o => o.transform.localPosition.y == 2f);
	}

	[Fact]
	public void TabsHighlightTheirButtonAndClosingRefreshesTheMap()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		Play.Do("Map.ShowShop");
		Shop shop = Play.Find<Shop>();
		Assert.True(shop.WeaponObj.activeSelf);
		Assert.Equal(Color.blue, shop.WeaponImage.color);
		Play.Do("Shop.OpenCharacter");
		Assert.True(shop.CharacterObj.activeSelf);
		Assert.False(shop.WeaponObj.activeSelf);
		Assert.Equal(Color.blue, shop.CharacterImage.color);
		Assert.Equal(Color.white, shop.WeaponImage.color);
		Play.Do("Shop.OpenBuyCoin");
		Assert.True(shop.BuyCoinObj.activeSelf);
		Assert.Equal(Color.blue, shop.BuyCoinImage.color);
		Play.Do("Shop.OpenItem");
		Assert.True(shop.ItemObj.activeSelf);
		Assert.False(shop.BuyCoinObj.activeSelf);
		Assert.Equal(Color.blue, shop.ItemImage.color);
		Play.Do("Shop.OpenWeapon", "Weapon.FocusGun 2", "Weapon.Buy");
		// Gun 2 takes the whole starting 500 coins, but the map's counter keeps showing 500 until
		// CloseShop refreshes it to 0.
		Assert.Equal("500", map.coinText.text);
		Assert.Contains("[ads] banner shown", Play.Do("Shop.CloseShop"));
		Assert.False(shop.ShopObj.activeSelf);
		Assert.Equal("0", map.coinText.text);
	}

	[Fact]
	public void WeaponShopBuysEquipsAndCarriesIntoLevel()
	{
		Play.Start("Map");
		Play.Do("Map.ShowShop", "Weapon.FocusGun 2");
		Weapon weapon = Play.Find<Weapon>();
		// Gun 2's power, fire rate and critical bars, and its bullet count, are shown before it is
		// bought.
		Assert.Equal(new[] { 0.35f, 0.6f, 0.3f }, new[] { weapon.power.bar.fillAmount, weapon.FRate.bar.fillAmount, weapon.CRit.bar.fillAmount });
		Assert.Equal("x 150", weapon.bulletTotal.text);
		Assert.True(weapon.buy.activeSelf);
		Assert.False(weapon.sell.activeSelf || weapon.equip.activeSelf || weapon.unEquip.activeSelf);
		Play.Do("Weapon.Buy");
		Assert.Equal("0", weapon.coinsTotal.text);
		Assert.Equal("purchased", weapon.status[2].text);
		Assert.False(weapon.lockGun[2].activeSelf);
		Assert.True(weapon.sell.activeSelf && weapon.equip.activeSelf);
		Play.Do("Weapon.Equip");
		Assert.Equal(2, PlayerPrefs.GetInt("Equip1"));
		Assert.True(weapon.gunIconEquip[1].gameObject.activeSelf);
		Assert.Equal("gunIcon2", weapon.gunIconEquip[1].sprite.name);
		Assert.True(weapon.unEquip.activeSelf);
		Play.Do("Weapon.UnEquip");
		Assert.Equal(0, PlayerPrefs.GetInt("Equip1"));
		Assert.False(weapon.gunIconEquip[1].gameObject.activeSelf);
		Play.Do("Weapon.Equip", "Shop.CloseShop", "Map.GoMapStreet", "wait 4.5");
		PoliceMan policeman = Play.Find<PoliceMan>();
		// The level starts with the pistol in the first slot and the equipped gun after it, with
		// 60 and 150 bullets.
		Assert.Equal(new[] { PoliceMan.PLAYER_WEAPON.SILVER_M1911, PoliceMan.PLAYER_WEAPON.HK461 }, policeman.weaponInventory);
		Assert.Equal(new[] { 60, 150 }, policeman.bulletInventory);
	}

	[Fact]
	public void GunSlotsFillFirstFreeOfThreeAndSellUnequips()
	{
		Play.Start("Map");
		Wallet(10000, 0);
		Play.Do("Map.ShowShop");
		// There are only three gun slots, Equip1 to Equip3, so guns 2, 3 and 4 fill them in order.
		// Gun 5 is bought but finds no free slot.
		foreach (int gun in new[] { 2, 3, 4, 5 })
			Play.Do("Weapon.FocusGun " + gun, "Weapon.Buy", "Weapon.Equip");
		Weapon weapon = Play.Find<Weapon>();
		Assert.Equal(new[] { 2, 3, 4 }, new[] { 1, 2, 3 }.Select(i => PlayerPrefs.GetInt("Equip" + i)));
		Assert.Equal(1, PlayerPrefs.GetInt("Gun5"));
		// Unequipping by index clears Equip2 and its icon, but gun 3 stays owned.
		Play.Do("Weapon.UnEquipByIndex 2");
		Assert.Equal(0, PlayerPrefs.GetInt("Equip2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Gun3"));
		Assert.False(weapon.gunIconEquip[2].gameObject.activeSelf);
		// The freed slot 2 is now the first free one, so gun 5 goes there and its icon appears at
		// gunIconEquip[2].
		Play.Do("Weapon.FocusGun 5", "Weapon.Equip");
		Assert.Equal(5, PlayerPrefs.GetInt("Equip2"));
		Assert.Equal("gunIcon5", weapon.gunIconEquip[2].sprite.name);
		int coins = PlayerPrefs.GetInt("Coin");
		// Selling gun 2 returns 250 coins, empties slot 1, drops ownership, and shows the buy
		// button and the lock again.
		Play.Do("Weapon.FocusGun 2", "Weapon.Sell");
		Assert.Equal(0, PlayerPrefs.GetInt("Equip1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Gun2"));
		Assert.Equal(coins + 250, PlayerPrefs.GetInt("Coin"));
		Assert.True(weapon.buy.activeSelf);
		Assert.True(weapon.lockGun[2].activeSelf);
	}

	[Fact]
	public void GunsOneSixAndNineCostGemsTheRestCoins()
	{
		Play.Start("Map");
		// Buying guns 9 and 6 uses all 100 gems and leaves the 40 coins untouched. Gun 1 then
		// fails for lack of gems, and gun 2 fails because 40 coins are too few.
		Wallet(40, 100);
		Play.Do("Map.ShowShop", "Weapon.FocusGun 9", "Weapon.Buy", "Weapon.FocusGun 6", "Weapon.Buy");
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("Gun9"), PlayerPrefs.GetInt("Gun6") });
		Assert.Equal(0, PlayerPrefs.GetInt("Gem"));
		Assert.Equal(40, PlayerPrefs.GetInt("Coin"));
		Play.Do("Weapon.FocusGun 1", "Weapon.Buy", "Weapon.FocusGun 2", "Weapon.Buy");
		Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("Gun1"), PlayerPrefs.GetInt("Gun2") });
		Assert.Equal("40", Play.Find<Weapon>().coinsTotal.text);
		// Gun 2 is still focused, so the first Buy takes it for 500 coins, and gun 1 then takes
		// all 20 gems, leaving both at zero.
		Wallet(500, 20);
		Play.Do("Weapon.Buy", "Weapon.FocusGun 1", "Weapon.Buy");
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("Gun1"), PlayerPrefs.GetInt("Gun2") });
		Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Gem") });
	}

	[Fact]
	public void ItemShopBuysEquipsAndFillsTheLevelSlots()
	{
		Play.Start("Map");
		// Item 1 costs all 10 gems. When equipped it is saved as 2 in ItemEquip0, its index plus
		// one.
		Wallet(500, 10);
		Play.Do("Map.ShowShop", "Shop.OpenItem", "ItemShop.FocusItem 1");
		ItemShop items = Play.Find<ItemShop>();
		Assert.Equal("500", items.coinText.text);
		Assert.Equal("10", items.gemText.text);
		Assert.Equal("power potition II", items.name.text);
		Assert.Contains("100%", items.detail.text);
		Assert.Equal("0", items.ownTotal.text);
		Assert.True(items.buy.activeSelf);
		Assert.False(items.sell.activeSelf || items.equip.activeSelf);
		Play.Do("ItemShop.BuyItem");
		Assert.Equal("1", items.ownTotal.text);
		Assert.Equal("0", items.gemText.text);
		Assert.True(items.check[1].activeSelf && items.sell.activeSelf && items.equip.activeSelf);
		Play.Do("ItemShop.Equip");
		Assert.Equal(2, PlayerPrefs.GetInt("ItemEquip0"));
		Assert.Equal("itemIcon1", items.itemIconEquip[0].sprite.name);
		Assert.Equal("1", items.totalText[0].text);
		Assert.True(items.unEquip.activeSelf);
		Play.Do("ItemShop.UnEquip");
		Assert.Equal(0, PlayerPrefs.GetInt("ItemEquip0"));
		Assert.False(items.itemIconEquip[0].gameObject.activeSelf);
		Play.Do("ItemShop.Equip", "Shop.CloseShop", "Map.GoMapPolice", "wait 4.5");
		UIManager ui = Play.Find<UIManager>();
		// The level's UI fills item slot 0 from ItemEquip0 with a count of 1, and hides slot 1
		// because nothing is equipped there.
		Assert.Equal("UI/item-icon1", ui.iconItem[0].sprite.name);
		Assert.Equal("1", ui.itemTotal[0].text);
		Assert.False(ui.iconItem[1].gameObject.activeSelf);
	}

	[Fact]
	public void ItemsOverHundredCostCoinsUnderCostGems()
	{
		Play.Start("Map");
		Wallet(800, 10);
		// The first BuyItem runs before any FocusItem, so it buys item 0, the default focus, for
		// the 800 coins. Item 1 then takes the 10 gems.
		Play.Do("Map.ShowShop", "Shop.OpenItem", "ItemShop.BuyItem", "ItemShop.FocusItem 1", "ItemShop.BuyItem");
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("ItemTotal0"), PlayerPrefs.GetInt("ItemTotal1") });
		Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Gem") });
		Wallet(999, 11);
		// With 999 coins and 11 gems neither item 2 nor item 3 is affordable, so the wallet and
		// the counts stay unchanged.
		Play.Do("ItemShop.FocusItem 2", "ItemShop.BuyItem", "ItemShop.FocusItem 3", "ItemShop.BuyItem");
		Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("ItemTotal2"), PlayerPrefs.GetInt("ItemTotal3") });
		Assert.Equal(new[] { 999, 11 }, new[] { PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Gem") });
		Assert.Equal("0", Play.Find<ItemShop>().ownTotal.text);
	}

	[Fact]
	public void ItemSlotsFillFirstFreeOfThreeAndSellingTheLastUnequips()
	{
		Play.Start("Map");
		// 43 gems pays for items 1, 3, 5 and 7. The slots take items 1, 3 and 5, saved as 2, 4 and
		// 6, and item 7 stays unequipped.
		Wallet(0, 43);
		Play.Do("Map.ShowShop", "Shop.OpenItem");
		foreach (int item in new[] { 1, 3, 5, 7 })
			Play.Do("ItemShop.FocusItem " + item, "ItemShop.BuyItem", "ItemShop.Equip");
		ItemShop items = Play.Find<ItemShop>();
		Assert.Equal(new[] { 2, 4, 6 }, new[] { 0, 1, 2 }.Select(i => PlayerPrefs.GetInt("ItemEquip" + i)));
		Assert.Equal(1, PlayerPrefs.GetInt("Item7"));
		Play.Do("ItemShop.UnEquipByIndex 1");
		Assert.Equal(0, PlayerPrefs.GetInt("ItemEquip1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Item3"));
		Assert.False(items.itemIconEquip[1].gameObject.activeSelf);
		// Slot 1 was freed, so item 7 fills it and is saved as 8.
		Play.Do("ItemShop.FocusItem 7", "ItemShop.Equip");
		Assert.Equal(8, PlayerPrefs.GetInt("ItemEquip1"));
		// Selling the only copy of item 1 clears its slot and its ownership, and refunds the gems
		// that leave 5.
		Play.Do("ItemShop.FocusItem 1", "ItemShop.SellItem");
		Assert.Equal(0, PlayerPrefs.GetInt("ItemEquip0"));
		Assert.Equal(0, PlayerPrefs.GetInt("Item1"));
		Assert.Equal(5, PlayerPrefs.GetInt("Gem"));
		Assert.False(items.check[1].activeSelf || items.sell.activeSelf);
	}

	[Fact]
	public void SpinIsFreeFirstPaysAfterFourSecondsAndBackWaits()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		Play.Do("Map.ShowSpin");
		SpinManager spin = Play.Find<SpinManager>();
		Assert.True(spin.freeSpin1.gameObject.activeSelf);
		Assert.False(spin.coinSpin1.gameObject.activeSelf);
		// After 2 s the free spin is still running, so Back leaves the spin panel open. The reel's
		// objects stay evenly spaced 33 units apart, the paid button has replaced the free one,
		// and no reward has been paid yet.
		Play.Do("SpinManager.RunSpin1 0", "wait 2", "SpinManager.Back");
		Assert.True(map.SpinObj.activeSelf);
		float[] y = spin.spinSlot1.Select(o => o.transform.localPosition.y).OrderBy(v => v).ToArray();
		Assert.All(y.Skip(1).Zip(y, (above, below) => above - below), gap => Assert.Equal(33f, gap, 2));
		Assert.False(spin.freeSpin1.gameObject.activeSelf);
		Assert.True(spin.coinSpin1.gameObject.activeSelf);
		Assert.Equal("500", spin.coinText.text);
		// By 4.5 s the spin has ended, so the coins change and a SpinEffect object exists. Back
		// then closes the panel, shows the banner and copies the coin count to the map.
		Play.Do("wait 2.5");
		Assert.NotEqual("500", spin.coinText.text);
		Assert.Contains(Host.Objects, o => o.name == "SpinEffect");
		Assert.Contains("[ads] banner shown", Play.Do("SpinManager.Back"));
		Assert.False(map.SpinObj.activeSelf);
		Assert.Equal(spin.coinText.text, map.coinText.text);
		Assert.Equal("2", map.spinNumber.text);
	}

	[Theory]
	[InlineData(86460, true)]
	[InlineData(86340, false)]
	public void FreeSpinComesBackOnceADay(int secondsAgo, bool free)
	{
		Play.Fresh();
		// Unix seconds now. Only reel 1 gets an older time: 86460 is a day plus a minute ago, and
		// 86340 is a minute short of a day. Reels 2 and 3 were spun just now and stay paid.
		int now = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		foreach (int reel in new[] { 1, 2, 3 })
		{
			PlayerPrefs.SetInt("FirstSpin" + reel, 1);
			PlayerPrefs.SetInt("TimeSpin" + reel, reel == 1 ? now - secondsAgo : now);
		}
		Play.Load("Map");
		Map map = Play.Find<Map>();
		Assert.Equal(free, map.spinNumberObj.activeSelf);
		Play.Do("Map.ShowSpin");
		SpinManager spin = Play.Find<SpinManager>();
		Assert.Equal(free, spin.freeSpin1.gameObject.activeSelf);
		Assert.NotEqual(free, spin.coinSpin1.gameObject.activeSelf);
		Assert.False(spin.freeSpin2.gameObject.activeSelf);
	}

	[Fact]
	public void FreeSpinsPayTheCentredSlot()
	{
		Play.Start("Map");
		Play.Do("Map.ShowSpin", "SpinManager.RunSpin1 0", "SpinManager.RunSpin2 0", "SpinManager.RunSpin3 0", "wait 4.5");
		SpinManager spin = Play.Find<SpinManager>();
		// Each reel pays for its centred index. A coin index of 1 gives 500 + 2 × 200 = 900 coins,
		// and a gem index of 0 gives 2 gems. The item reel saves item + 1 in ItemEquip0 and sets
		// ItemTotal to 1 and the Item key to 2.
		int coin = Centred(spin.spinSlot1), gem = Centred(spin.spinSlot2), item = Centred(spin.spinSlot3);
		Assert.InRange(coin, 0, 2);
		Assert.InRange(gem, 0, 1);
		Assert.Equal(500 + (coin + 1) * 200, PlayerPrefs.GetInt("Coin"));
		Assert.Equal((gem + 1) * 2, PlayerPrefs.GetInt("Gem"));
		Assert.Equal(item + 1, PlayerPrefs.GetInt("ItemEquip0"));
		Assert.Equal(1, PlayerPrefs.GetInt("ItemTotal" + item));
		Assert.Equal(2, PlayerPrefs.GetInt("Item" + item));
	}

	[Fact]
	public void PaidSpinNeedsAndTakesItsCostFirst()
	{
		Play.Start("Map");
		Play.Do("Map.ShowSpin", "SpinManager.RunSpin1 0", "wait 4.5");
		int coins = PlayerPrefs.GetInt("Coin");
		// A cost one coin above the wallet is refused, so even after waiting the balance is
		// unchanged.
		Play.Do("SpinManager.RunSpin1 " + (coins + 1), "wait 4.5");
		Assert.Equal(coins, PlayerPrefs.GetInt("Coin"));
		// The 300 coins leave the counter as soon as the spin starts, and the reel's reward is
		// added only after the wait.
		Play.Do("SpinManager.RunSpin1 300");
		SpinManager spin = Play.Find<SpinManager>();
		Assert.Equal((coins - 300).ToString(), spin.coinText.text);
		Play.Do("wait 4.5");
		Assert.Equal(coins - 300 + (Centred(spin.spinSlot1) + 1) * 200, PlayerPrefs.GetInt("Coin"));
	}
}
